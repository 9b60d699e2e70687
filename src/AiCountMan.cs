/*
 * Runs the watcher that runners must not be caught moving in front of, as a delegate state
 * machine: TurnOut, Count, Turn, Search, then back to TurnOut, with SomeoneMoved as a detour when
 * LooseDetection reports a runner. It publishes bIsTurned, bFastStarted and FTimeBeforeTurn for
 * the runners to read, and sets the AiFeu lights to match. InitCountMan must run before GameBegin,
 * because the states use scrptFeu and the sound objects.
 */
using UnityEngine;

public class AiCountMan : MonoBehaviour {
	
	// SOUND
	public GameObject goSoundDetect;
	public GameObject goSoundUTurn;
	
	// SCRIPT
	public GAME_123Soleil scrpt123Soleil;
	public Transform trsfTransform;
	// SEARCH
	public float fTimeSearch;
	
	/// <summary>
	/// Runners treat true as "moving now is caught". It starts true and is cleared only late in
	/// TurnOut.
	/// </summary>
	public bool bIsTurned;
	public bool bIsTurning;
	private Ai123Soleil[] scrptPlayers;
	
	public AiFeu scrptFeu;

	// start perfect well timed
	private float fFastStart;
	/// <summary>
	/// Stays false until TurnOut first passes 0.7 s, and that first pass clears the recorded first
	/// starter.
	/// </summary>
	public bool bFastStart;
	public bool bFastStarted;
	
	// Si il arrive qu'un joueur soit touché par une bruit fort venant du countman (pendant la phase de démarrage)
	// celui-ci ne se retourne pas au premier coup de sifflet (symbolisé par fTimerSomeoneMoved)
	// prend 2 seconde de plus pour recommancer
	private float fTimerSomeoneMoved;
	private float fTimeBeforeTurn;
	
	// DELEGATE
	private delegate void FState();
	
	// FSM VAR.
	private FState StateMethod;
	
	// TIMERS ( DON'T MODIF. )
	private float fTimerSearch;
	
	// Initialization
	private Quaternion qInitAngle;
	private Vector3 vInitPos;
	
	// TIMER
	private float fTimerShake;
	
	// ANIMATIONS
	private Animation animCountMan;
	
	// ANIM LENGHT
	private float fUTurnAnimLengh;
	
	private float fTimerTurn;	
	
	/// <summary>
	/// This is the lower bound of the first count, and it drops to 3 after that.
	/// </summary>
	private int iFirstStartTime;
	
	private Transform trsfFirstStarterPlayer;	
	
	private bool bCountDownIsOver;
	
	void Start () {
		
		SetupVariables();
		StateMethod = new FState(EnterIdle);
	}
	
	void Update () {
		if(Time.timeScale != 0)	{
			StateMethod();
		}
	}
	
	private void SetupVariables()	{
		
		animCountMan = gameObject.GetComponentInChildren<Animation>();
		// The turn counts as done at 90% of the uturn clip's length.
		fUTurnAnimLengh = animCountMan["uturn"].length * 0.9f;
		
		animCountMan.CrossFade("look");
		
		bIsTurned = true;
		bIsTurning = true;
		
		vInitPos = transform.position;
		qInitAngle = transform.rotation;	
		
		trsfTransform = transform;
	}
	
	public void SetupPlayers(Ai123Soleil[] _tabPlayers)	{
		
	}
	
	public void CountDownIsOver(bool _bCountDownIsOver)	{
		bCountDownIsOver = _bCountDownIsOver;
		
		if(bCountDownIsOver)	{
			scrptFeu.LightFeu(2);
		}
	}
	
	public void InitCountMan(GAME_123Soleil _scrpt123, GameObject _goSoundUTurn, GameObject _goSoundDetect, AiFeu _scrptFeu)	{
		bCountDownIsOver = false;
		fTimeSearch = 2.0f;
		scrpt123Soleil = _scrpt123;
		scrptFeu = _scrptFeu;
		
		scrptFeu.gameObject.active = true;
		scrptFeu.InitFeu();
		
		goSoundUTurn = _goSoundUTurn;
		goSoundDetect = _goSoundDetect;
	}
	
	public void ReInit()	{
		scrptFeu.gameObject.SetActiveRecursively(false);
		bFastStart = false;
		bIsTurned = true;
		bIsTurning = true;
		transform.rotation = qInitAngle;
		transform.position = vInitPos;
		
		StateMethod = new FState(Idle);
		
		StateMethod();
	}
			
	public void GameBegin()	{
		iFirstStartTime = 5;
		
		StateMethod = new FState(EnterTurnOut);
	}
		
	public float FTimeBeforeTurn	{
		set {
			fTimeBeforeTurn = value; 	
		}
		get {
			return fTimeBeforeTurn;	
		}
	}
	
	// si un joueur a bougé durant la phase d'immobilité
	public void SomeoneMoved(Transform _trsf)	{
		StateMethod = new FState(EnterSomeoneMoved);
	}
	
	public void SomeOneWon()	{
		StateMethod = new FState(Idle);
		StateMethod();
	}
	
	/// <summary>
	/// Only the first caller after a reset is recorded and gets true; EnterCount and TurnOut reset
	/// it to null.
	/// </summary>
	public bool PlayerStarting(Transform _trsfPlayer)	{
		
		if(trsfFirstStarterPlayer == null)	{
			trsfFirstStarterPlayer = _trsfPlayer;
			return true;
		}
		
		return false;
	}
	
	public bool PlayerIsFirstToStart(Transform _trsfPlayer)	{
		
		if(trsfFirstStarterPlayer != null)	{
			if(trsfFirstStarterPlayer.Equals(_trsfPlayer))	{
				return true;
			}
			else	{
				return false;	
			}
			
		}
		else	{
			return false;	
		}
	}

	// shake countman
	private void UpdateShake()	{
		Vector3 vTempPos = vInitPos;
		
		fTimerShake += Time.smoothDeltaTime * 30;
		
		vTempPos.y += Mathf.Sin(fTimerShake) / 30;
		transform.position = vTempPos;
	}
	
	private void EnterIdle()	{
		StateMethod = new FState(Idle);
	}
	
	private void EnterCount()	{
		
		trsfFirstStarterPlayer = null;
		
		fFastStart = 0.3f;
		bIsTurning = false;
		
		fTimerShake = 0;
		
		// Both arguments are int, so the integer overload is used and 7 is never returned: the
		// first count lasts 5 or 6 s, later ones 3 to 6 s.
		fTimeBeforeTurn = Random.Range(iFirstStartTime, 7);
		iFirstStartTime = 3;
		
		animCountMan.CrossFade("count");
		
		StateMethod = new FState(Count);
		
		bFastStart = false;
	}
	
	private void EnterTurn()	{
		
		scrptFeu.LightFeu(0);
		fTimeBeforeTurn = 1.0f;
		bIsTurned = true;
		
		StateMethod = new FState(Turn);
		
		fTimerTurn = 0;
	}
	
	private void EnterSearch()	{
		
		bFastStarted = false;
		
		animCountMan.CrossFade("look");
		// The value stays at 1.0 through TurnOut, so once bIsTurned clears there, waiting AI
		// runners see more than 0.5 s left and may start before Count draws a new time.
		fTimeBeforeTurn = 1.0f;
		fTimerSearch = 0;
		
		StateMethod = new FState(Search);
	}
	
	private void EnterTurnOut()	{
		
		animCountMan.CrossFade("uturnback");
		
		StateMethod = new FState(TurnOut);
	}
	
	private void EnterSomeoneMoved()	{
		
		bFastStarted = false;
		
		scrptFeu.LightFeu(0);
		animCountMan.CrossFade("catch");
		bIsTurned = true;
		bIsTurning = true;
		
		fTimerSomeoneMoved = 0;
		
		fTimerShake = 0;
		
		goSoundDetect.audio.Play();
		
		StateMethod = new FState(SomeoneMoved);
	}
	
	
	// STATES
	private void Idle()	{
		
	}
	
	private void Count()	{
		
		fFastStart -= Time.deltaTime;
		
		fTimeBeforeTurn -= Time.deltaTime;
		
		// At 0.9 s left the uturn animation, the orange light and the sound start, once each
		// through bIsTurning; below 0.2 s runners are already caught.
		if(fTimeBeforeTurn <= 0.9f)	{
			
			if(fTimeBeforeTurn < 0.2f)	{
				bIsTurned = true;
			}
			
			if(!bIsTurning)	{
				
				scrptFeu.LightFeu(1);
				animCountMan.CrossFade("uturn");
				bIsTurning = true;
				goSoundUTurn.audio.Play();
			}
		}
		
		if(fTimeBeforeTurn <= 0)	{
			StateMethod = new FState(EnterTurn);
			StateMethod();
		}
	}
	
	private void Turn()	{
		fTimerTurn += Time.deltaTime;
		
		// bIsTurned is set again after 0.1 s, in case something cleared it.
		if(fTimerTurn > 0.1f)	{
			bIsTurned = true;
		}
		
		if(animCountMan["uturn"].time >= fUTurnAnimLengh)	{
			StateMethod = new FState(EnterSearch);
			StateMethod();
		}
	}
	
	private void Search()	{
		
		fTimerSearch += Time.deltaTime;
		
		if(fTimerSearch >= fTimeSearch)	{
			
			StateMethod = new FState(EnterTurnOut);
			StateMethod();
			
		}
	}
	
	private void TurnOut()	{
		
		// From 0.7 s into uturnback runners may move and the light turns green if the countdown is
		// over; Count takes over from 0.8 s, on the next frame.
		if(animCountMan["uturnback"].time >= 0.7f)	{
				
			if(!bFastStart)	{
				trsfFirstStarterPlayer = null;
			}
				
			if(bCountDownIsOver)	{
				scrptFeu.LightFeu(2);
			}
			
			bFastStart = true;
			
			bIsTurned = false;
		}
		
		if(animCountMan["uturnback"].time >= 0.8f)	{
			StateMethod = new FState(EnterCount);
		}
	}
	
	private void SomeoneMoved()	{
		
		fTimerSomeoneMoved += Time.deltaTime;
		
		// défini le temps d'attente pour recommancer la partie
		if(fTimerSomeoneMoved >= 2.0f)	{
			// After 2 s the game's look-at target is cleared and the count man turns away again.
			scrpt123Soleil.SwitchLooktAt(null);
			StateMethod = new FState(EnterTurnOut);
		}
		
	}
}
