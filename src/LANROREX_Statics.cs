using UnityEngine;

public class LANROREX_Statics : MonoBehaviour 
{
	public enum GuiAnchor{
        LowerCenter,
        LowerLeft,
        LowerRight,
        MiddleCenter,
        MiddleLeft,
        MiddleRight,
        UpperCenter,
        UpperLeft,
        UpperRight,
    }

	public enum eBonus
	{
		Slow = 0,
		Invincible,
		Choke,
		Explode,
	}
	// Use this for initialization
	void Start () 
	{
	
	}
	
	// Update is called once per frame
	void Update () 
	{
	
	}
}
