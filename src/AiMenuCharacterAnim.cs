/*
 * Loops a menu character's animations. A special idle plays until a set fraction of its length,
 * then the plain idle runs for a random 2 to 4 seconds. Next, idle2 or idle3 (even odds) plays to
 * 90% of its length before returning to the plain idle. Show restarts the cycle at the special
 * idle.
 */
using System;
using UnityEngine;

public class AiMenuCharacterAnim : MonoBehaviour
{
	private delegate void FState ();
	private FState StateMethod = null;
	
	private float fAnimSpecialEnd; 
	
	private float fTimerIdle;
	private string sAnimIdleName;
	
	public float fBlendFactor;
	
	
	//================= MONO BEHAVIOUR ===================================================
	private void Start ()
	{
		// Skips setup if Show already started the cycle.
		if ( StateMethod == null )
		{
			StateMethod = EnterHappy;
			StateMethod ();
		}
	}
	
	private void LateUpdate ()
	{
		StateMethod();
	}
	
	//=================== PUBLIC =========================================================
	public void Show ()
	{
		StateMethod = EnterHappy;
		StateMethod ();
	}
	
	//------------------- HAPPY --------------------------------------------------------
	private void EnterHappy ()
	{
		// Zero means the default of 0.9: a 2-second clip ends at 1.8 s, or at 1.0 s with
		// fBlendFactor 0.5.
		if ( fBlendFactor == 0.0f)
		{
			fAnimSpecialEnd = animation ["idlespecial"].length * 0.9f;
		}
		else
		{
			fAnimSpecialEnd = animation ["idlespecial"].length * fBlendFactor;
		}
		
		animation.CrossFade ( "idlespecial");
		
		StateMethod = Happy;
	}
	private void Happy ()
	{
		if ( animation ["idlespecial"].time >= fAnimSpecialEnd)
		{
			StateMethod = EnterIdle;	
		}
	}
	
	//---------------------------------- IDLE 1  ------------------------------------------
	private void EnterIdle ()
	{
		fTimerIdle = UnityEngine.Random.Range ( 2.0f , 4.0f );
		
		animation.CrossFade ( "idle" );
		
		StateMethod = Idle;	
	}
	private void Idle ()
	{
		fTimerIdle -= Time.deltaTime;
		
		if (fTimerIdle < 0.0f)
		{
			StateMethod = EnterIdle2;	
		}
	}
	//----------------------------- IDLE 2 ----------------------------------------------
	private void EnterIdle2 ()
	{
		sAnimIdleName = "idle2";
		
		if (UnityEngine.Random.value < 0.5f)
			sAnimIdleName = "idle3";
		
		// Rewinds the clip so the time check in Idle2 starts from zero.
		animation [sAnimIdleName].time = 0.0f;
		fAnimSpecialEnd = animation [sAnimIdleName].length * 0.9f;
		
		animation.CrossFade ( sAnimIdleName );
		
		StateMethod = Idle2;	
	}
	private void Idle2 ()
	{
		if ( animation [sAnimIdleName].time >= fAnimSpecialEnd)
		{
			StateMethod = EnterIdle ;
		}
	}
}
