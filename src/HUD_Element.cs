/*
 * Abstract base for on-screen HUD pieces: it holds a GUITexture, an optional extra transform and a
 * text transform, and shares hide, hit-test, text and teardown logic while subclasses decide
 * activation. Start caches the texture, so Hide and GetMaxBound depend on Start having run.
 */
using UnityEngine;
using System;

public abstract class HUD_Element : MonoBehaviour
{
	void Awake() { bClick = false; }
	protected virtual void Start() 
	{ 
		curGuiTexture = guiTexture; 
	}
	void Update() {}

	public bool bActive;
	public bool bClick;
	public int  iState;
	public int  iArgument0;
	public string sArguement0;
	public Transform trsf;
	public Transform trsfText;
	public bool bHidden;
	protected GUITexture curGuiTexture;

	public abstract void SetActive(bool _b);
	public abstract void ActivateText(bool _b);

	public void Hide(bool _b)
	{
		if(curGuiTexture != null) curGuiTexture.enabled = !_b;
		if(trsfText != null) trsfText.gameObject.active = !_b;
	}

	public virtual void DestroyElement()
	{
		if(guiTexture != null) Destroy(guiTexture);
		if(trsf != null) 
		{
			if(trsf.guiTexture != null) Destroy(trsf.guiTexture);
			Destroy(trsf.gameObject);
		}
		if(trsfText != null) Destroy(trsfText.gameObject);
		Destroy(gameObject);
	}

	public bool IsOverElement(Vector2 vPos)
	{
		if(guiTexture != null)
		{
			return guiTexture.HitTest(vPos);
		}
		return false;
	}

	public Vector2 GetMaxBound()
	{
		// If Start has not run or the object has no GUITexture, curGuiTexture is null and this
		// throws.
		return new Vector2(curGuiTexture.pixelInset.xMax, curGuiTexture.pixelInset.yMax);
	}

	public virtual void SetText(string _sText)
	{
		if(trsfText != null)
		{
			// A double dash becomes a line break, so "A--B" shows on two lines.
			_sText = _sText.Replace("--", "\n");
			trsfText.guiText.text = _sText;
		}
	}
}
