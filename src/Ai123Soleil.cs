/*
 * Controls one runner with a per-frame state machine held in the StateMethod delegate: each Enter
 * method sets animation and sound, then swaps in the matching state method that Update calls while
 * the game is not paused. The human runner (bIsOnPlayer) moves forward only while the player keeps
 * tapping the lower part of the screen. AI runners set off by themselves after a short random
 * delay. Both read the shared AiCountMan fields bIsTurned, bFastStarted and FTimeBeforeTurn, and
 * any runner still walking once bIsTurned is set is sent back. Wins and losses are reported to
 * GAME_123Soleil. Start reads bIsOnPlayer, so SetupPlayer has to run before it, and GameBegin
 * starts play.
 */
using UnityEngine;
using System.Collections;

public class Ai123Soleil : MonoBehaviour {
	
	public GameObject goSoundWalk;
	/// <summary>
	/// Both sound objects are touched for the human runner, but goSoundGoBack is also used in
	/// EnterWait and GoBack for AI runners, so it must be assigned on every runner.
	/// </summary>
	public GameObject goSoundGoBack;
	
	/// <summary>
	/// Rises by 10 per second while the human runner walks and drains by 200 per second while it is
	/// pushed back. It is reset to 0 when the push-back ends within 0.1 of the start.
	/// </summary>
	public float fScore;
	
	public LANROREX_Variables scrptVariables;
	private Vector3 vOffSet;
	
	private bool bIsOnPlayer;
	private GAME_123Soleil scrpt123Soleil;
	private AiCountMan scrptCountMan;
	
	// DELEGATE
	private delegate void FState();
	
	private float fInitSpeed;
	private float fCurrentSpeed;
	
	private float fErrorRange;
	private float fTimerError;
	
	// FSM VAR.
	private FState StateMethod;
	
	// TIMERS
	private float fTimerGoBack;
	/// <summary>
	/// Grace time for the human runner: a tap in Walk sets it to 0.3 s, a tap in Stop sets it to
	/// 1.0 s, and Walk falls into EnterStop once it runs out.
	/// </summary>
	private float fTimerIsWalking;
	
	// POSITIONS 
	private Vector3 vInitPos;
	
	private float fDistance;
	
	private bool bMobile;
	private float fYTap;
	
	private Vector3 vDstPos;
	/// <summary>
	/// Set by Choke to cancel a pending DelayEnterWalk. It is cleared by GameBegin and when GoBack
	/// finishes.
	/// </summary>
	private bool bChoke;
	private float fTimerWait;
	
	void Start() {
		
		if(bIsOnPlayer)	{
			// The human runner is shifted by the AiPlayer placer offset; other runners are shifted
			// using their trsfPlacer child. Both get an extra 0.1 up.
			transform.Translate(transform.GetComponent<AiPlayer>().GetOffSetPlacer() + new Vector3(0, 0.1f,0), Space.World);
		}
		else {
			
			Transform trsfPlaceHolder = null;
			
			// If several children share this name, the last one found is used.
			foreach(Transform trsf in transform)	{
				if(trsf.name == "trsfPlacer")	{
					trsfPlaceHolder = trsf;
				}
			}
			transform.Translate(transform.position - trsfPlaceHolder.position + new Vector3(0, 0.1f,0), Space.World);
			animation.CrossFade("idlespecial");
		}
		
		// This is the position after the shift, and GoBackToInitPos eases back towards it.
		vDstPos = transform.position;
		
		bMobile = scrptVariables.bMobile;
		// Screen y grows upward, so only taps below the top third count. Example: a height of 900
		// gives 900 - 300 = 600, so a tap at y 599 counts and one at 600 does not.
		fYTap = (Screen.height) - (Screen.height / 3);
		
		// Runs after the shift, so vInitPos, and every distance measured from it, starts at the
		// placed position.
		SetupVariables();
		StateMethod = new FState(EnterIntro);
	}
	
	void Update () {
		
		if(Time.timeScale != 0)	{
			StateMethod();
		}
		
	}
	
	/// <summary>
	/// Computed fresh on each call, whereas fDistance is refreshed only by UpdateDistance in Walk
	/// and GoBack.
	/// </summary>
	public float GetDistance()	{
		return Vector3.Magnitude(transform.position - vInitPos);
	}
	
	// récupère la distance parcourue
	private void UpdateDistance()	{
		fDistance = Vector3.Magnitude(transform.position - vInitPos);
	}
	
	/* Utilisé afin de possitionner le joueur n'importe où sur le plateau en fonction
	 * de sa propre position
	 */ 
	public void Activate(Vector3 _vPos)	{
		transform.position = _vPos;
	}
	
	public void SetupPlayer(float _fInitSpeed, GAME_123Soleil _scrpt123Soleil, AiCountMan _scrptCountMan, bool _bIsOnPlayer)	{
		fInitSpeed = _fInitSpeed;
		scrpt123Soleil = _scrpt123Soleil;
		scrptCountMan = _scrptCountMan;
		bIsOnPlayer = _bIsOnPlayer;
	}

	public void GameBegin()	{
		bChoke = false;
		// le joueur attend que le countman lui dise de démaré
		StateMethod = new FState(EnterWait);
		// Invoked at once so that the animation and fErrorRange are set on this same frame.
		StateMethod();
	}
	
	public void GoToInitPos()	{
		StateMethod = new FState(EnterGoBackToInitPos);
	}
	
	// ACCESSOR
	public float FCurrentSpeed	{
		set {
			fCurrentSpeed = value;
		}
		get {
			return fCurrentSpeed;
		}
	}
	
	
	// récupère les noms des animations disponibles pour cet objet
	private string[] GetAnimationNames()	{
		ArrayList list = new ArrayList();
		foreach(AnimationState state in animation)
		{
		    list.Add(state.name);
		}
		string[] names = new string[list.Count];
		list.CopyTo(names);
		return names;
	}
	
	/* Cette méthode gere la détection des mouvements illégaliser durant la phase de redémarage
	 * des joueurs, elle est appelé par le joueur et appelera d'autre méthodes qui se chargeront de la suite
	 * des événements
	 */ 
	private void LooseDetection()	{
		
		// Only Walk calls this, so a runner that is still slowing down in Stop is not caught.
		if(scrptCountMan.bIsTurned && StateMethod != (FState)End)	{
			
			fCurrentSpeed = 0;
			StateMethod = new FState(EnterGoBack);
			// The count man switches to its caught state, and the game is told whom to look at.
			scrptCountMan.SomeoneMoved(transform);
			scrpt123Soleil.SwitchLooktAt(transform);
		}
				
	}
	
	public void Choke()	{
		bChoke = true;
		fCurrentSpeed = 0;
		StateMethod = new FState(EnterGoBack);
	}
	
	/* La distance ayant était calculé auparavant elle nous sert ici desite a vérifier
	 * si un joueur a attein son objectif
	 */ 
	private void WinDetection()	{
		
		// This is a straight-line distance of 1.1 world units from vInitPos.
		if(fDistance >= 1.1f)	{
			
			scrpt123Soleil.SomeOneWon(transform);
			
			StateMethod = new FState(EnterEnd);
			StateMethod();
		}
		
	}

	/// <summary>
	/// Returns true only on the frame a touch or click begins below fYTap, reads only the first
	/// touch, and always returns false once GetTapABonus is true.
	/// </summary>
	private bool TapDetection()	{
		bool bTapDetected = false;
			
		// if we never got a bonus
		if(!scrpt123Soleil.GetTapABonus())
		{
			if(bMobile)
			{
				if(Input.touchCount > 0)	{
					if(Input.GetTouch(0).phase == TouchPhase.Began)	{
						
						if(Input.GetTouch(0).position.y < fYTap)	{
							bTapDetected = true;
						}
						
					}
				}
			}
			else	{
	
				if(Input.GetMouseButtonDown(0))	{
				
					if(Input.mousePosition.y < fYTap)	{
						bTapDetected = true;
					}
					
				}
			}
			
			return bTapDetected;
		}
		
		return false;
	}
	
	public void GameEnded()	{
		
		animation.CrossFade("loose");
		StateMethod = new FState(EnterEnd);
		StateMethod();
		
	}
	
	private void SetupVariables()	{
		fDistance = 0.0f;
		vInitPos = transform.position;
	}
	
	// ENTRIES =================================================================================
	private void EnterIdle()	{
		StateMethod = new FState(Idle);
	}
	
	private void EnterEnd()	{
		if(bIsOnPlayer)	{
			goSoundGoBack.audio.Stop();
			goSoundWalk.audio.Stop();
		}
		
		StateMethod = new FState(End);
		StateMethod();
	}
	
	private void EnterIntro()	{
		
		StateMethod = new FState(Intro);
	}
	
	private void EnterGoBackToInitPos()	{
		animation.CrossFade("loose123");
		StateMethod = new FState(GoBackToInitPos);
	}
	
	private void EnterWait()	{
		animation.CrossFade("stop123");
		// Random.Range(-4, 2) clamped to 0..2 is 0 for two thirds of draws. Example: a draw of
		// -1.3 gives 0, so the AI stops on the first frame of the last half-second before the
		// turn; a draw of 1.5 lets it keep walking 1.5 s into that window.
		fErrorRange = Mathf.Clamp(Random.Range(-4f, 2f), 0, 2);
		goSoundGoBack.audio.Stop();
		
		StateMethod = new FState(Wait);
	}
	
	/// <summary>
	/// This is an empty marker state: while it is active nothing runs each frame, and
	/// DelayEnterWalk checks that the runner is still in it.
	/// </summary>
	private void EnterDelayEnterWalk()	{
		
	}
	
	private void EnterWalk()	{
		
		// The first runner to start walking while the count man faces away claims bFastStarted;
		// PlayerStarting records that runner only if none is recorded yet.
		if(!scrptCountMan.bFastStarted && !scrptCountMan.bIsTurned)	{
			scrptCountMan.bFastStarted = true;
			
			if (scrptCountMan.PlayerStarting(transform))	{
				if(bIsOnPlayer)	
				scrpt123Soleil.FastStart(true);	
			}
			else	
			{
				if(bIsOnPlayer)
				scrpt123Soleil.FastStart(false);		
			}
		}
		
		// désactivation du fast start si la condition n'est pas remplis
		if(bIsOnPlayer)	{
			// The human runner's fast start is withdrawn whenever the recorded first starter is
			// another runner.
			if(!scrptCountMan.PlayerIsFirstToStart(transform))	{
				scrpt123Soleil.FastStartCancel();	
			}
		}
				
		fTimerError = 0;
						
		if(!bIsOnPlayer)	{
			// The speed is reset because GoBack plays run123 backwards at -2.
			animation["run123"].speed = 1.0f ;
			animation.CrossFade("run123");
		}
		else	{
			
			animation["run123"].speed = 1.0f ;
			animation.CrossFade("run123");
			goSoundWalk.audio.Play();
		}
				
		StateMethod = new FState(Walk);
		StateMethod();
	}
	
	private void EnterStop()	{
		
		if(!bIsOnPlayer)	{
			animation.CrossFade("stop123");
		}
		else	{
			goSoundWalk.audio.Stop();
			animation.CrossFade("stop123");
		}
		
		StateMethod = new FState(Stop);
	}
	
	private void EnterGoBack()	{
		
		fTimerGoBack = 0;
		
		if(!bIsOnPlayer)	{
			animation.CrossFade("loose123");
		}
		else	{
			
			animation.CrossFade("loose123");
			goSoundWalk.audio.Stop();
			
		}
		
		StateMethod = new FState(GoBack);
	}
	
	// STATES ==================================================================================
	private void Idle()	{
		// auto idle relancement
		if(animation["idlespecial"].time > animation["idlespecial"].length * 0.9f)	{
			animation.CrossFade("stop123");
		}
	}
	
	private void End()	{
	}
	
	private void Intro()	{
		
		if(!bIsOnPlayer)	{
			if(animation["idlespecial"].time > animation["idlespecial"].length * 0.8f)	{
				animation.CrossFade("idle");
			}
		}
		
	}

	private void Wait()	{
		
		if(!bIsOnPlayer)	{
			// AI
			if(!scrptCountMan.bIsTurned && scrptCountMan.FTimeBeforeTurn > 0.5f)	{
				StateMethod = new FState(EnterDelayEnterWalk);
				StartCoroutine(DelayEnterWalk());
			}
		}
		else	{
			
			if(TapDetection())	{
				StateMethod = new FState(EnterWalk);
				StateMethod();
			}
			
		}
		
	}
	
	private IEnumerator DelayEnterWalk()	{
		
		yield return new WaitForSeconds(Random.Range(0,0.8f));
		
		// If the runner was choked or its state changed during the wait, the delayed start is
		// dropped.
		if(!bChoke && StateMethod == (FState)EnterDelayEnterWalk)	{
			StateMethod = new FState(EnterWalk);
		}
	}
	
	private void Walk()	{
		
		if(!bIsOnPlayer)	{
			// Speed grows by 1 unit per second each second up to fInitSpeed; for example, with
			// fInitSpeed 0.5 the runner reaches full speed after 0.5 s.
			fCurrentSpeed += (Time.deltaTime);
			fCurrentSpeed = Mathf.Clamp(fCurrentSpeed, 0, fInitSpeed);
			transform.Translate(0, 0, Time.smoothDeltaTime * fCurrentSpeed);
			
			// if countMan turn very quickly
			if(scrptCountMan.FTimeBeforeTurn <= 0.5f)	{
				fTimerError += Time.deltaTime;
				if(fTimerError >= fErrorRange)	{
					StateMethod = new FState(EnterStop);	
				}
			}
			
		}
		else	{
			
			fScore += Time.deltaTime * 10;
			
			if(TapDetection())	{
				fTimerIsWalking = 0.3f;
				// Each tap adds deltaTime * 10, so the gain depends on frame rate: about 0.17 per
				// tap at 60 fps.
				fCurrentSpeed += Time.deltaTime * 10;
				fCurrentSpeed = Mathf.Clamp(fCurrentSpeed, 0, fInitSpeed);
					
			}
			fTimerIsWalking -= Time.deltaTime;
			
			transform.Translate(0, 0, Time.smoothDeltaTime * fCurrentSpeed);
				
			if(fTimerIsWalking <= 0)	{
				StateMethod = new FState(EnterStop);
			}
				
		}
		
		// TEST DETECTION DE DISTANCE
		UpdateDistance();
		// TEST DE VICTOIRE
		WinDetection();
		// TEST DE MOUVEMENT ILLEGALE
		LooseDetection();
		
	}

	private void Stop()	{
		
		
		// Speed falls by 10 units per second each second, and the clamp makes it exactly 0.
		// Example: from 0.5 the runner stops after 0.05 s and returns to Wait.
		fCurrentSpeed -= (Time.deltaTime * 10);
		fCurrentSpeed = Mathf.Clamp(fCurrentSpeed, 0, fInitSpeed);
			
		transform.Translate(0, 0, Time.smoothDeltaTime * fCurrentSpeed);
		
		if(fCurrentSpeed == 0)	{
			StateMethod = new FState(EnterWait);
		}
		else if(bIsOnPlayer)	{
			if(TapDetection())	{
				
				fTimerIsWalking = 1.0F;
				fCurrentSpeed += (Time.deltaTime * 10);
				fCurrentSpeed = Mathf.Clamp(fCurrentSpeed, 0, fInitSpeed);
					
				transform.Translate(0, 0, Time.smoothDeltaTime * fCurrentSpeed);
				StateMethod = new FState(EnterWalk);
			}
			
		}
		
	}
	
	private void GoBack()	{
		
		// For the first second the runner stands still in loose123. Between 1.0 s and 1.7 s it
		// slides back at 0.5 units per second while more than 0.05 from the start, so it loses at
		// most about 0.35 units.
		if(fTimerGoBack > 1.0f)
		{
			if(fDistance > 0.05f)
			{
				if(!goSoundGoBack.audio.isPlaying)	{
					
					goSoundGoBack.audio.volume = 0.2f;
					goSoundGoBack.audio.Play();
				}
					
					
				// animation
				animation.CrossFade("run123");
				animation["run123"].speed = -2.0f;
			
				// faux backward
				if(bIsOnPlayer)	{
					fScore = Mathf.Clamp(fScore - (Time.deltaTime * 200), 0, fScore);
				}
					
				transform.Translate(0, 0, -Time.smoothDeltaTime * 0.5f);
			}
		}
		
		
		fTimerGoBack += Time.deltaTime;
		
		// fDistance here is the value from the previous UpdateDistance, so a runner already within
		// 0.05 of the start leaves on the first frame.
		if(fTimerGoBack >= 1.7f || fDistance <= 0.05f)	{
			
			if(fDistance <= 0.1f)	{
				fScore = 0;	
			}
			
			if(goSoundGoBack.audio.isPlaying)	{
				
				// The sound is muted rather than stopped; EnterWait, which comes next, stops it.
				goSoundGoBack.audio.volume = 0.0f;
				
			}
			
			bChoke = false;
			StateMethod = new FState(EnterWait);
		}
		
		UpdateDistance();
	}
	
	private void GoBackToInitPos()	{
		// Each frame covers the fraction smoothDeltaTime * 3 of the remaining gap, about 5% at 60
		// fps, so the runner approaches vDstPos without ever changing state.
		transform.position = Vector3.Lerp(transform.position, vDstPos, Time.smoothDeltaTime * 3);
	}
}
