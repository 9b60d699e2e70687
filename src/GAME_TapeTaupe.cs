/*
 * Runs a tapping mini-game on top of the LANROREX_Game state overrides. EnterIntroGame places the
 * camera and character, resets the tuning values, fills the free-hole list and instantiates
 * iNbTaupes AiTaupe objects; EnterGame then sends all of them out through DispatchTaupes. Each
 * Game frame ramps up difficulty in UpdatePhase, turns new touches or clicks into raycasts against
 * the Bonus layer, ends the game when lives reach zero and plays any camera shake. The public
 * EnemyWon and DispatchTaupe take a taupe's outcome, and DispatchTaupe returns its hole to
 * lstFreeHoles before sending it out again. EnterEndGame restores the character and destroys the
 * taupes and the lives HUD.
 */
using UnityEngine;
using System;
using System.Collections;
using Object = UnityEngine.Object;

public class GAME_TapeTaupe : LANROREX_Game
{ 
	public GameObject goTaupeToInstantiate;
	public Transform[] trsfHoles;
	public int iNbTaupes;
	
	public float fMaxTimeBetweenRespawn;
	public float fMinTimeBetweenRespawn;
	
	public float fSpeedApparition;
	/// <summary>
	/// The fCur values are working copies of the public tuning values. SetupVariables resets them
	/// and UpdatePhase tightens them at each phase change.
	/// </summary>
	private float fCurSpeedApparition;
	
	public float fSpeedDisapear;
	private float fCurSpeedDisapear;
	
	public float fTimeStay;
	private float fCurTimeStay;
	
	public float fYOffset;
	private float fCurYOffset;
	
	
	/// <summary>
	/// Delay between spawns. SetupVariables starts it at 1, not at either public bound, and it is
	/// only clamped into fMinTimeBetweenRespawn..fMaxTimeBetweenRespawn at the first phase change.
	/// </summary>
	private float fCurSpawnTime;
	public float fMaxSpeedApparition;
	public float fMaxSpeedDisapear;
	public float fMinTimeStay;
	public float fMinYOffset;
	
	public float fPhaseDuration;
	
	public Transform trsfMargarethInGamePos;
	
	//Saved values for reset
	Vector3 vMargarethNormalPos;
	Quaternion qMargarethNormalRot;
	
	private Transform[] trsfTaupes;
	private AiTaupe[] scrptsTaupes;
	
	private float fTimerPhase;
	private int iPhase;
	
	/// <summary>
	/// Seconds of camera shake left. It is set to 0.6 when a life is lost and counted down in Game.
	/// </summary>
	private float fShake;
	
	/// <summary>
	/// Indices into trsfHoles that no taupe holds. A dispatch removes the chosen index and
	/// DispatchTaupe adds the returned one back.
	/// </summary>
	private ArrayList lstFreeHoles;
	
	
	//--------------------------- GAME STATES ---------------------------//
	
	protected override void Start()
	{
		base.Start();
	
		// Saved so EnterEndGame can put the character back after EnterIntroGame moves it to
		// trsfMargarethInGamePos.
		vMargarethNormalPos = trsfCharacter.position;
		qMargarethNormalRot = trsfCharacter.rotation;
	}

	protected override void Update ()
	{
		
		base.Update();
	}
	
	protected override void SetupVariables()
	{
		base.SetupVariables();
		
		//Variables for Tape taupe
		fCurSpawnTime = 1f;
		iPhase = 0;
		fTimerPhase = 0f;
		
		fCurSpeedApparition = fSpeedApparition;
		fCurSpeedDisapear = fSpeedDisapear;
		fCurTimeStay = fTimeStay;
		fCurYOffset = fYOffset;
	}
	
	protected override void SetupHud ()
	{
		base.SetupHud ();
		scrptHUDIngame.CreateLives();
	}
	
	private void UpdateRaycasts()
	{
		
		//Raycast
	    if (bMobile)
	    {
	        // Every touch that began this frame gets its own raycast, so several taupes can be
	        // tapped in one frame.
	        for (int i = 0; i < Input.touchCount; i++)
	        {
	            if (Input.GetTouch(i).phase == TouchPhase.Began)
	            {
        	        HitTaupe(Input.GetTouch(i).position);
	            }
		    }
	    }
		else
		{
			if ( Input.GetMouseButtonDown(0))
			{
	      		HitTaupe(Input.mousePosition);
			}
		}
	}
	
	private void UpdatePhase()
	{
		fTimerPhase += Time.deltaTime;
		
		//New phase, make faster and decrease spawn time
		if ( fTimerPhase >= fPhaseDuration)
		{
			fTimerPhase = 0f;
			iPhase++;
			
			// Each phase, speeds rise by 10% up to their caps, and stay time and spawn delay
			// shrink by 10% down to their floors. For example, a spawn delay of 1 becomes 0.9,
			// then 0.81, until fMinTimeBetweenRespawn stops it.
			fCurSpeedApparition = Mathf.Clamp(fCurSpeedApparition * 1.1f, 0f, fMaxSpeedApparition);
			fCurSpeedDisapear = Mathf.Clamp(fCurSpeedDisapear * 1.1f, 0f, fMaxSpeedDisapear);
			fCurTimeStay = Mathf.Clamp(fCurTimeStay * 0.9f, fMinTimeStay, fTimeStay);
			fCurSpawnTime = Mathf.Clamp(fCurSpawnTime * 0.9f, fMinTimeBetweenRespawn, fMaxTimeBetweenRespawn);
		}
	}
	
	private void UpdateHudLives()
	{
		scrptHUDIngame.SetLives(icurLives);
	}
	
	
	//--------------------------- GAME METHODS ---------------------------//
	
	private void HitTaupe(Vector2 _vPos)
	{
		// Casts from the exploration camera through the screen point, at most 20 units, against
		// the Bonus layer only.
		Ray ray = trsfExplorationCam.camera.ScreenPointToRay(_vPos);
        int layerMask =  1 << LayerMask.NameToLayer("Bonus");
        RaycastHit hit;

        if (Physics.Raycast(ray, out hit, 20.0f, layerMask))
        {
			AiTaupe scrptTaupe = hit.transform.GetComponent<AiTaupe>();
			if ( scrptTaupe != null)
			{
				Instantiate(scrptVariables.scrptParticles.trsfParticleHit, hit.transform.position, Quaternion.identity);
				
				// A malus taupe still gets particles, UpdateScore and Hit, but gives no points or
				// combo.
				if ( scrptTaupe.bMalus == false)
				{
					scrptVariables.scrptSound.PlayBonus();
					iScore += 10;
					iCombo++;
					// Reaching iComboMax plays idle3 on the character, and DelayAnimMaster
					// switches back to idle one second later.
					if ( iCombo >= iComboMax)
					{
						trsfCharacter.animation.CrossFade("idle3");	
						StartCoroutine("DelayAnimMaster");
					}
				}
				
				UpdateScore();
				scrptTaupe.Hit();
				
				// Casts again from the same screen point once this taupe is handled, so further
				// taupes under the same tap are processed in the same call.
				HitTaupe(_vPos);
			}
		}
	}
	
	IEnumerator DelayAnimMaster() 
	{
	    yield return new WaitForSeconds(1f);
		trsfCharacter.animation.CrossFade("idle");	
	}
	
	private void CreateTaupes()
	{
	  	trsfTaupes = new Transform[iNbTaupes];
		scrptsTaupes = new AiTaupe[iNbTaupes];
		
		for(int i = 0; i < iNbTaupes; i++)
		{
			// Spawned at Vector3.down; DispatchTaupes later passes each one its hole position
			// through Activate.
			trsfTaupes[i] = (Instantiate(goTaupeToInstantiate, Vector3.down, goTaupeToInstantiate.transform.rotation) as GameObject).transform;
			scrptsTaupes[i] = trsfTaupes[i].GetComponent<AiTaupe>();
		}
		
	}
	
	private void SetupHoles()
	{
		int iNbHoles = trsfHoles.Length;
		lstFreeHoles = new ArrayList();
		for(int i = 0; i < iNbHoles; i++)
		{
			lstFreeHoles.Add(i);
			lstObjectsToActivate.Add(trsfHoles[i]);
		}
	}
	
	private void DestroyTaupes()
	{
		int lenghtTaupes = trsfTaupes.Length;
		if ( lenghtTaupes > 0)
		{
			for(int i = 0; i < lenghtTaupes; i++)
			{
				// A bonus attached to a taupe is destroyed before the taupe itself.
				if ( scrptsTaupes[i].scrptBonus != null)
					scrptsTaupes[i].scrptBonus.DestroyGenericBonus();
				
				Destroy(trsfTaupes[i].gameObject);
			}
			
			scrptsTaupes = null;
		}
	}
	
	private void ActivateHoles(bool _b)
	{
		int iNbHoles = trsfHoles.Length;
		for(int i = 0; i < iNbHoles; i++)
		{
			trsfHoles[i].gameObject.active = _b;
		}
	}
	
	//--------------------------- DISPATCH METHODS ---------------------------//
	public void DispatchTaupes()
	{
		int lenghtTaupes = scrptsTaupes.Length;
		float fPosSpawnTimeLineTmp = 0f;
		
		for (int i = 0; i < lenghtTaupes ; i++)
		{
			
			// Spawn times accumulate, so taupe i starts at (i+1) times fCurSpawnTime. With a delay
			// of 1 and three taupes they come at 1, 2 and 3.
			fPosSpawnTimeLineTmp += fCurSpawnTime;
			
			//Random hole
			int iIndiceFreeHoles = UnityEngine.Random.Range(0, lstFreeHoles.Count);
			int iHole = (int)lstFreeHoles[iIndiceFreeHoles];
			lstFreeHoles.RemoveAt(iIndiceFreeHoles);
			
			// 10% of the first wave are malus, and none of them carries a bonus.
			bool bMalus = UnityEngine.Random.value < 0.1f;
			
			scrptsTaupes[i].Activate(trsfHoles[iHole].transform.position, fPosSpawnTimeLineTmp ,iHole, fCurSpeedApparition, fCurSpeedDisapear, fCurTimeStay, fCurYOffset, bMalus, null);
		}
	}
	
	public void EnemyWon(bool _b, bool _bMalus)
	{
		// For a non-malus taupe, _b true costs a life, shakes the camera and resets the combo,
		// while _b false calls UpdateScoreLifeGiving. A malus costs a life and resets the combo
		// whatever _b is. Lives clamp to 0..iMaxLive, and 0 sends Game to EnterEndGame.
		if ( _bMalus == false)
		{
			if ( _b == true)
			{
				scrptVariables.scrptSound.PlayMalus();
				
				fShake = 0.6f;
				
				icurLives = Mathf.Clamp(icurLives-1, 0, iMaxLive);
				iComboIndice = 0;
				iCombo = 0;	
			}
			else
			{
				UpdateScoreLifeGiving();
			}	
		}
		else
		{
			iCombo = 0;
			iComboIndice = 0;
			
			scrptVariables.scrptSound.PlayMalus();
			
			icurLives = Mathf.Clamp(icurLives-1, 0, iMaxLive);
			fShake = 0.6f;
		}
		 
		UpdateHudLives();
	}
	
	private void SetPlayerInGamePos()
	{
		// Places the player 0.8 units ahead of and 0.45 units left of the camera, facing the same
		// way.
		trsfPlayer.position = trsfExplorationCam.position + trsfExplorationCam.forward * 0.8f - trsfExplorationCam.right * 0.45f;
		trsfPlayer.rotation = trsfExplorationCam.rotation;
	}
	
	//--------------------------- BONUS METHODS ---------------------------//
	public void DispatchTaupe(AiTaupe _Taupe, int _iHole)
	{
		// The taupe's previous hole is freed before the draw, so it can be given the same hole
		// again.
		lstFreeHoles.Add(_iHole);
		
		int iIndiceFreeHoles = UnityEngine.Random.Range(0, lstFreeHoles.Count);
		int iHole = (int)lstFreeHoles[iIndiceFreeHoles];
		lstFreeHoles.RemoveAt(iIndiceFreeHoles);
		
		// A 30% chance of a malus, which carries a bonus from CreateGenericBonus; the rest carry
		// none.
		bool bMalus = UnityEngine.Random.value < 0.3f;
		if ( bMalus == true)
		{
			_Taupe.Activate(trsfHoles[iHole].transform.position, fCurSpawnTime, iHole, fCurSpeedApparition, fCurSpeedDisapear, fCurTimeStay, fCurYOffset, bMalus, CreateGenericBonus());
		}
		else
		{
			_Taupe.Activate(trsfHoles[iHole].transform.position, fCurSpawnTime, iHole, fCurSpeedApparition, fCurSpeedDisapear, fCurTimeStay, fCurYOffset, bMalus, null);
		}
	}
	
	protected override void BonusDelegate(int _iBonus)
	{
		base.BonusDelegate(_iBonus);
		
		LANROREX_Statics.eBonus eBonusTmp = (LANROREX_Statics.eBonus)_iBonus;
		switch(eBonusTmp)
		{
			//--------------------------- BONUS ---------------------------//
			
			//Slow
			case LANROREX_Statics.eBonus.Slow:					
				ActivateSlowMotion(0.5f, 5f);
 				break;
 				
 			//Invincible
			case LANROREX_Statics.eBonus.Invincible:				
				break;
			
			//  Explode
			case LANROREX_Statics.eBonus.Explode:				
			
				// Only taupes with an enabled collider and no bonus attached are exploded.
				// Non-malus ones score 10 and add to the combo, as a tap does.
				for ( int i = 0 ; i < iNbTaupes ; i++)
				{
					if ( scrptsTaupes[i].curCollider.enabled == true && scrptsTaupes[i].scrptBonus == null)
					{
						Instantiate(scrptVariables.scrptParticles.trsfParticleLightningBig, scrptsTaupes[i].trsfBonus.position, Quaternion.identity);
						scrptsTaupes[i].HitExplode();	
						
						if ( scrptsTaupes[i].bMalus == false)
						{
							iScore += 10;
							iCombo++;
						}
					}	
				}
				
				if ( iCombo >= iComboMax)
				{
					trsfCharacter.animation.CrossFade("idle3");	
					StartCoroutine("DelayAnimMaster");
				}
				
				UpdateScore();
				scrptVariables.scrptSound.PlayBonus();
				break;
			
			//	Getting Choke (malus)
			case LANROREX_Statics.eBonus.Choke:					
				break;
			
			//   Else
			default:
				
				break;
		}
	}
	
	protected override void ActivateGame(bool _b)
	{
		base.ActivateGame(_b);
	}
	
	//--------------------------- GAME PHASES ---------------------------//
	
	//--------------- CONTACT ------------------//
	
	private void SetupContactHUD()
	{}
	
	protected override void SetupContact()
	{
		base.SetupContact();
		
		scrptVariables.GetScprtPlayer().SetMiniGameMode("tapetaupe");
	}
	
	protected override void EnterContact ()
	{
		base.EnterContact ();
	}
	
	protected override void Contact ()
	{
		base.Contact ();
	}
	
	//--------------- EXPLAINATION ------------------//
	
	protected override void EnterExplaination ()
	{
		base.EnterExplaination ();
	}
	
	protected override void Explaination ()
	{
		base.Explaination();
	}
	
	//--------------- INTRO ------------------//
	
	protected override void EnterIntroGame ()
	{
		
		// Camera and character are placed first, then SetupVariables resets tuning, and SetupHoles
		// fills lstFreeHoles, which DispatchTaupes draws from in EnterGame. The base intro runs
		// last.
		fShake = 0f;
		
		trsfExplorationCam.position = trsfCameraGame.position;
		trsfExplorationCam.rotation = trsfCameraGame.rotation;
		
		trsfCharacter.position = trsfMargarethInGamePos.position;
		trsfCharacter.rotation = trsfMargarethInGamePos.rotation;
		
		SetPlayerInGamePos();
		
		SetupVariables();
		
		SetupHoles();
		
		CreateTaupes();
		
		ActivateHoles(true);
		
		base.EnterIntroGame ();

	}
	
	protected override void IntroGame ()
	{
		base.IntroGame ();
	}
	
	//-------------- GAME ---------------//
	
	protected override void EnterTutorialPhase2 ()
	{
		base.EnterTutorialPhase2 ();
		
		SetupHud();
		UpdateHudLives();
	}
	
	protected override void EnterGame ()
	{
		base.EnterGame ();
		scrptVariables.scrptSound.PlayMusic(2, 0.7f);
		// Sends the whole first wave out at once, with staggered spawn times.
		DispatchTaupes();
	}
	
	protected override void Game ()
	{
		base.Game ();
		
		UpdatePhase();
		UpdateRaycasts();
		
		//If all lives are lost, go to EndGame
		if ( icurLives == 0)
		{
			// EnterEndGame runs immediately, and the shake code below still runs this frame.
			StateMethod = new FState(EnterEndGame);
			StateMethod();
		}
		
		//Anim when we lose a life
		if ( fShake > 0f)
		{
			fShake -= Time.deltaTime;
			trsfExplorationCam.Rotate(UnityEngine.Random.Range(-0.5f,0.5f), UnityEngine.Random.Range(-0.5f,0.5f), UnityEngine.Random.Range(-0.5f,0.5f));
		}
		else
		{
			// Once the shake ends, the camera snaps back to the game camera's rotation, undoing
			// the accumulated random turns.
			trsfExplorationCam.rotation = trsfCameraGame.rotation;
		}
		
	}
	
	//-------------- END GAME ---------------//
	
	protected override void EnterEndGame ()
	{
		// Restores the pose saved in Start and clears the taupes and the lives HUD before the base
		// end-game logic runs.
		trsfCharacter.position = vMargarethNormalPos;
		trsfCharacter.rotation = qMargarethNormalRot;
		
		DestroyTaupes();
		scrptHUDIngame.DestroyLives();
		
		base.EnterEndGame ();
    }
	
	protected override void EndGame ()
	{
		base.EndGame();
	}
	
}
