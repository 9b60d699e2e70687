/*
 * Runs a pop-up target that rises out of a hole, stays, sinks back and reports how it ended. A
 * delegate state machine in StateMethod moves from Idle to Wait after Activate, then through
 * GoOut, Stay and GoIn back to Idle. Each Enter method does one-off setup and swaps in the
 * per-frame method, which starts on the next Update. Activate resets the timers and shows either
 * the bonus or the malus model, and may parent a generic bonus. The collider is live only from 40%
 * of the rise until the target is hit or sinks back. Results go to scrptTapeTaupe through
 * EnemyWon, and DispatchTaupe hands the hole index back.
 */
using UnityEngine;

public class AiTaupe : MonoBehaviour 
{
	//Inspector variables
	public GAME_TapeTaupe 	scrptTapeTaupe;
	public Transform 		trsfBonus;
	public Transform 		trsfMalus;
	
	//Local variables
	private float 			fSpeedApparition;
	private float  			fSpeedDisapear;
	private float 			fTimeStay;
	private float 			fYOffset;
	private int 			iCurHole;
	
	//State
	private delegate void 	FState();
	private FState   		StateMethod;
	
	//Local variables
	private Vector3 		vInitPos;
	private Vector3 		vDistPos;
	private float 			fTimerNextSpawn;
	private float 			fCurYOffSet;
	private float 			fCurTimeStay;
	public bool 			bMalus;
	private float 			fAnimationOpenLengh;
	public Collider			curCollider;
	
	//Generic Bonus
	public AiBonus 			scrptBonus;
	private Transform		trsfGenericBonus;
	
	//Materials to change
	private Renderer 			rdr;
	
	// Use this for initialization
	void Start () 
	{
		// This matches the default of bMalus being false, which Activate relies on to know which
		// model is currently shown.
		trsfMalus.gameObject.SetActiveRecursively(false);
		StateMethod = new FState(EnterIdle);
		
		// Stay starts the close animation once the open clip reaches 80% of its length.
		fAnimationOpenLengh = trsfBonus.animation["open"].length * 0.8f;
		
		curCollider = collider;
	}
	
	void Update () 
	{
		StateMethod();
	}
	
	public void Activate(Vector3 _vPos, float _fTimerNextSpawn, int _iCurHole, float _fSpeedApparition, float _fSpeedDisapear, float _fTimeStay, float _fYOffset, bool _bMalus, AiBonus _scrptBonus)
	{
		// The collider stays off until GoOut has raised the target past 40% of its height.
		curCollider.enabled = false;
		fSpeedApparition 		= _fSpeedApparition;
		fSpeedDisapear			= _fSpeedDisapear;
		fTimeStay 				= _fTimeStay;
		fYOffset 				= _fYOffset;
		iCurHole 				= _iCurHole;
		
		transform.position 		= _vPos;
	
		vInitPos 				= _vPos;
		vDistPos 				= _vPos;
		vDistPos.y				+= fYOffset;
		
		fCurYOffSet 			= 0f;
		fCurTimeStay 			= 0f;
		fTimerNextSpawn 		= _fTimerNextSpawn;
		
		
		// The models are toggled only when the kind changes, because bMalus records which one is
		// currently active.
		if(bMalus != _bMalus)
		{
			trsfBonus.gameObject.SetActiveRecursively(!_bMalus);
			trsfMalus.gameObject.SetActiveRecursively(_bMalus);
		}
		

		
		
		bMalus					= _bMalus;
		
		if(bMalus == false)
		{
			// Rewinds both clips so a reused target starts its animations from the beginning.
			trsfBonus.animation.clip		= trsfBonus.animation["jump"].clip;
			trsfBonus.animation["jump"].time = 0f;
			trsfBonus.animation["open"].time = 0f;
		}
		
		else if(_scrptBonus != null)
		{
			// A malus carrying a generic bonus hides its own mesh and shows the bonus at scale
			// 0.45, parented so it moves with the target.
			scrptBonus = _scrptBonus;
	
			trsfGenericBonus = scrptBonus.transform;
			trsfGenericBonus.position = transform.position;
			trsfGenericBonus.rotation = transform.rotation;
			MeshRenderer rdr = 	trsfMalus.GetComponentInChildren<MeshRenderer>();
			if(rdr != null)
			{
				rdr.enabled 				= false;
			}
			trsfGenericBonus.localScale	= new Vector3(0.45f, 0.45f, 0.45f);
			trsfGenericBonus.parent = transform;
		}
		else
		{
			// A plain malus shows its mesh again, since an earlier activation with a generic bonus
			// may have hidden it.
			MeshRenderer rdr = 	trsfMalus.GetComponentInChildren<MeshRenderer>();
			if(rdr != null)
			{
				rdr.enabled 				= true;
			}
		}
		
		
		// EnterWait is called right away, so Wait runs from the next Update.
		StateMethod = new FState(EnterWait);
		StateMethod();
		
	}
	
	public void Hit()
	{
		// Switching to Idle halts any rise, stay or sink in progress.
		StateMethod = new FState(Idle);
		StateMethod();
		if(bMalus == false)
		{
			trsfBonus.animation.Play("close");
		}
		
		
		
		
		// The target is moved far away rather than deactivated, so it stays ready for reuse.
		transform.position 				= new Vector3(-1000f, -1000f, -1000f);
		
		// A generic bonus is detached and sent to the camera without a score report. Otherwise the
		// hit is reported with the target's kind.
		if(scrptBonus != null)
		{
			trsfGenericBonus.parent = null;
			scrptBonus.GoToCamera();
			
			scrptBonus = null;
			trsfGenericBonus = null;
		}
		else
		{
			scrptTapeTaupe.EnemyWon(false, bMalus);
		}
		
		curCollider.enabled = false;
		
		scrptTapeTaupe.DispatchTaupe(GetComponent<AiTaupe>(), iCurHole);
	}
	
	
	public void HitExplode()
	{
		StateMethod = new FState(Idle);
		StateMethod();
		if(bMalus == false)
		{
			trsfBonus.animation.Play("close");
		}
		
		
		
		
		transform.position 				= new Vector3(-1000f, -1000f, -1000f);
		
		// Exploded targets are always reported as a non-malus hit, whatever their kind.
		scrptTapeTaupe.EnemyWon(false, false);
		
		curCollider.enabled = false;
		
		scrptTapeTaupe.DispatchTaupe(GetComponent<AiTaupe>(), iCurHole);
	}
	
	void EnterIdle()
	{
		StateMethod = new FState(Idle);
	}
	
	void Idle()
	{
	}
	
	void EnterWait()
	{
		StateMethod = new FState(Wait);
	}
	
	void Wait()
	{
		fTimerNextSpawn -= Time.deltaTime;
		
		if(fTimerNextSpawn <= 0f)
		{
			StateMethod = new FState(EnterGoOut);
		}
	}
	
	void EnterGoOut()
	{
		audio.Play();
		//Only for the bonus which has the default animation (game TapeTaupe)
		if(bMalus == false)
		{
			trsfBonus.animation["jump"].time = 0.0f;
			trsfBonus.animation.CrossFade("jump");
		}
		
		
		StateMethod = new FState(GoOut);
	}
	
	void GoOut()
	{
		// Rises by fSpeedApparition units per second, clamped to fYOffset. For example, with
		// fYOffset 1, speed 4 and 60 fps, the target climbs about 0.067 per frame. The collider
		// turns on past 0.4 after about 7 frames, and the top is reached after 15 frames.
		fCurYOffSet 			= Mathf.Clamp(fCurYOffSet + Time.deltaTime * fSpeedApparition, 0f, fYOffset);
		
		Vector3 vWantedPos 		= vInitPos;
		
		vWantedPos.y			+= fCurYOffSet;
		if(fCurYOffSet > fYOffset * 0.4f)
		{
			curCollider.enabled = true;
		}
		transform.position = vWantedPos;
	
		// Exact equality works because Clamp returns fYOffset itself once the rise overshoots.
		if(fCurYOffSet == fYOffset)
		{
			StateMethod = new FState(EnterStay);
		}
	}
	
	void EnterStay()
	{
		if(bMalus == false)
		{
				trsfBonus.animation.CrossFade("open");
		}
		
		fCurTimeStay 			= 0f;
		StateMethod = new FState(Stay);
	}
	
	void Stay()
	{
		//Only for the bonus that uses the default animation (game TapeTaupe)
		if(bMalus == false)
		{
			// Starts the close clip once the open clip passes 80% of its length, using the
			// threshold cached in Start.
			if(trsfBonus.animation["open"].time >= fAnimationOpenLengh)
			{
				trsfBonus.animation.CrossFade("close");
			}
		}
		
		fCurTimeStay += Time.deltaTime;
		
		// fTimeStay counts from the end of the rise, because EnterStay resets the timer.
		if(fCurTimeStay >= fTimeStay)
		{
			StateMethod = new FState(EnterGoIn);
		}
	}
	
	
	void EnterGoIn()
	{
		//Only for the bonus that uses the animation close which is the default animation (game TapeTaupe)
		if(bMalus == false && !trsfBonus.animation.IsPlaying("close"))
		{
			trsfBonus.animation.CrossFade("close");
		}
		
		StateMethod = new FState(GoIn);
	}
	
	void GoIn()
	{
		// The descent is skipped while the offset is already zero.
		if(fCurYOffSet != 0f)
		{
			fCurYOffSet 			= Mathf.Clamp(fCurYOffSet - Time.deltaTime * fSpeedDisapear, 0f, fYOffset);
			
			Vector3 vWantedPos 		= vInitPos;
			
			vWantedPos.y			+= fCurYOffSet;
			transform.position = vWantedPos;
			
			// Reaching the bottom ends the cycle. A bonus that was not hit is reported as a win
			// for the enemy, and a generic bonus is destroyed. A plain malus reports nothing.
			if(fCurYOffSet == 0f)
			{
				curCollider.enabled = false;
				StateMethod = new FState(EnterIdle);
				
				if(bMalus == false)
				{
					scrptTapeTaupe.EnemyWon(true, false);
				}
				else if(scrptBonus != null)
				{
					scrptBonus.DestroyGenericBonus();
					trsfGenericBonus.parent = null;
					scrptBonus = null;
					trsfGenericBonus = null;
				}
				
				
				scrptTapeTaupe.DispatchTaupe(GetComponent<AiTaupe>(), iCurHole);
			}
		}
	}
}
