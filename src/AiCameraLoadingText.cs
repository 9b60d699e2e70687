/*
 * Animates a localized loading label by cycling one, two and three trailing dots, each shown for
 * just over a second, through a delegate state machine driven from Update.
 */
using UnityEngine;

public class AiCameraLoadingText : MonoBehaviour
{
	private delegate void FState ();
	private FState StateMethod = null ;
	
	private float fCurTimer;
	
	
	private void Start ()
	{
		fCurTimer = 0.0f;
		
		// EnterOne overwrites this on the first Update.
		guiText.text = ( Language.Get("LOADING") );
		
		
		StateMethod = EnterOne;
	}
	
	private void Update ()
	{
		StateMethod ();
	}
	
	
	private void EnterOne ()
	{
		guiText.text = Language.Get("LOADING") + ".";
		StateMethod = One;
		fCurTimer = 0.0f;
	}
	/// <summary>
	/// Each phase waits until its timer passes 1 second; Three loops back to EnterOne.
	/// </summary>
	private void One ()
	{
		fCurTimer += Time.deltaTime;
		
		if (fCurTimer > 1.0f)
		{
			StateMethod = EnterTwo;
		}
	}
	
	private void EnterTwo ()
	{
		guiText.text = Language.Get("LOADING") + "..";
		StateMethod = Two;
		fCurTimer = 0.0f;
	}
	private void Two ()
	{
		fCurTimer += Time.deltaTime;
		
		if (fCurTimer > 1.0f)
		{
			StateMethod = EnterThree;
		}
	}
	
	private void EnterThree ()
	{
		guiText.text = Language.Get("LOADING") + "...";
		StateMethod = Three;
		fCurTimer = 0.0f;
	}
	private void Three ()
	{
		fCurTimer += Time.deltaTime;
		
		if (fCurTimer > 1.0f)
		{
			StateMethod = EnterOne;
		}
	}
	
	
	
	
}
