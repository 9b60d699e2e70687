/*
 * Text-only HUD element: SetActive does nothing and ActivateText toggles just the text object.
 */
using UnityEngine;

public class HUD_Label : HUD_Element
{
	protected override void Start() 
	{ 
		base.Start();
	}
	void Update() {}

	public override void SetActive(bool _b) {}
	public override void ActivateText(bool _b)
	{ 
		if(trsfText != null) trsfText.gameObject.active = _b; 
	}
}
