/*
 * Runs the roller-coaster minigame on top of the LANROREX_Game state hooks. EnterIntroGame creates
 * two copies of the coaster spline, adds AiRollerCoaster to the player and AiCameraRollerCoaster
 * to the exploration camera, and initializes both. EnterGame starts the trail, the rider, the
 * camera and both spline animations. Game then handles taps or clicks and spawns targets on a
 * random timer until the lives run out. Shooting plain targets speeds up the coaster and scores
 * points. Plain targets that reach the camera cost a life through EnemyWon. EnterEndGame removes
 * the added components, the trail and both splines.
 */
using UnityEngine;
using System.Collections.Generic;

public class GAME_RollerCoaster : LANROREX_Game 
{		
	
	//Inspector variables
	public Transform 		trsfSammyNeck;
	public Transform 		trsfSammyWagon;
	public GameObject 		goTrailToInstantiate;
	public GameObject 		goBonusToInstantiate;
	
	public float			fBonusTranslateSpeed;
	public float 			fAddSpeedBonus;
	public float 			fMaxSpeed;
	public float 			fInitSpeed;
	
	public float			fTimerLive;
	public float			fTimerPopBonus;
	
	public bool				bBonusInterpolation;

	
	//Local variables
	private Transform 			trsfTrail;
	private Transform 			trsfSpline;
	
	//new modif to avoid cast shadow bug
	private Transform 			trsfSpline2;
	
	private AiRollerCoaster 		scrptRollerCoaster;
	private AiCameraRollerCoaster 	scrptCameraRollerCoaster;
	private float					fCurTimerPopBonus;
	
	private Vector3 			vSammyPos;
	private Quaternion 			qSammyRot;
	
	protected override void Start ()
	{
		base.Start();
	}
	
	protected override void Update ()
	{
		base.Update();
	}
	
	#region SETUP
	protected override void SetupVariables()
	{
		base.SetupVariables();
		
		
		// EnterContact calls this again, so lives go back to iInitLives each time the game is
		// entered.
		icurLives 				= iInitLives;
		

	}
	
	protected override void SetupHud()
	{
		base.SetupHud();
		
		scrptHUDIngame.CreateLives();
	}
	
	protected override void ActivateGame(bool _b)
	{
		base.ActivateGame(_b);
		if(_b == true)
		{
			// Player sounds are muted while the minigame is active and restored when it is turned
			// off.
			trsfPlayer.GetComponent<AiPlayer>().bNoSound = true;
		}
		else
		{
			trsfPlayer.GetComponent<AiPlayer>().bNoSound = false;
		}
	}
	#endregion
	
	#region HUD
	void UpdateHudLives()
	{
		scrptHUDIngame.SetLives(icurLives);
	}
	#endregion
	
	#region RAYCASTS
	void UpdateRaycasts()
	{
		if(bMobile)
		{
			// Every touch that began this frame fires its own shot.
			for(int i=0; i<Input.touchCount; i++)
			{
				if(Input.GetTouch(i).phase == TouchPhase.Began)
				{
					HitBonus(Input.GetTouch(i).position, 0);
				}
			}
		}
		else
		{
			if(Input.GetMouseButtonDown(0))
			{
				HitBonus(Input.mousePosition, 0);
			}
		}
	}
	#endregion
	
	public void EnemyWon(bool _b, AiBonusRollerCoaster _scrptBonus)
	{
		if(_b == true)
		{
			scrptVariables.scrptSound.PlayMalus();
			// Lives are clamped to the range 0 to iMaxLive, and the combo resets.
			icurLives	= Mathf.Clamp(icurLives-1, 0, iMaxLive);
			iCombo		= 0;
			iComboIndice	= 0;
		}
		else
		{
			UpdateScoreLifeGiving();
		}
		
		// The target is dropped from alBonus in both branches. The Explode loop depends on this to
		// shrink the list.
		alBonus.Remove(_scrptBonus);
		
		UpdateHudLives();
	}
	
	void HitBonus(Vector2 _vPos, int _iNumShot)
	{
		int iNumShot  = _iNumShot;
		// The ray runs from the exploration camera through the screen point. It is 55 units long
		// and only hits the Bonus layer.
		Ray ray 		= trsfExplorationCam.camera.ScreenPointToRay (_vPos);
		int iBonusMask	= 1 << LayerMask.NameToLayer ("Bonus");
		
		RaycastHit	hit;
		
	
		if (Physics.Raycast(ray, out hit, 55f, iBonusMask))
		{
			Instantiate(scrptVariables.scrptParticles.trsfParticleHit, hit.transform.position, Quaternion.identity);
			
			AiBonusRollerCoaster scrptBonus = hit.transform.GetComponent<AiBonusRollerCoaster>();
		
			if(scrptBonus)
			{
				// Hit disables the target's collider, so the recursive cast below passes through
				// it and finds the next target along the same ray.
				scrptBonus.Hit();
				if(scrptBonus.scrptBonus == null)
				{
					// The speed is multiplied by fAddSpeedBonus and capped at fMaxSpeed. For
					// example, a speed of 1 with a factor of 1.05 and a cap of 2 gives 1.05.
					float fTempSpeed = Mathf.Clamp(trsfSpline.animation["idle"].speed * fAddSpeedBonus, 0f, fMaxSpeed);
					
										
					trsfPlayer.animation["run"].speed += .01f;
					trsfSammyWagon.animation["run"].speed += .01f;
					
					
					trsfSpline.animation["idle"].speed = fTempSpeed;
					// Both splines get the same speed so their 0.6 second gap along the clip is
					// kept.
					trsfSpline2.animation["idle"].speed = fTempSpeed;
					scrptVariables.scrptSound.PlayBonus();
					iNumShot++;
					iCombo++;
					iScore += 10;
					UpdateScore();
					EnemyWon(false, scrptBonus);
				}
			
				
				// Each plain target adds one to iNumShot for the next cast. For example, three in
				// a row give 3 × 10 points plus a combo of 30 once the ray misses.
				HitBonus(_vPos, iNumShot);
			}

		}
		else
		{
			// The chain ends when the ray misses. Chains of three or more plain targets earn 10
			// points per target on top.
			if(iNumShot >= 3)
			{
				iScore += 10 * iNumShot;
				scrptHUDIngame.ShowCombo(iNumShot * 10, 3);
				UpdateScore();
			}
			iNumShot = 0;
		}
	}
	void CreateBonus()
	{
		GameObject goBonus = Instantiate(goBonusToInstantiate) as GameObject;
		
		AiBonusRollerCoaster scrptBonusRollerCoaster = goBonus.GetComponent<AiBonusRollerCoaster>();
		
		// Targets are spawned on the second spline, which runs 0.6 seconds ahead of the one the
		// wagon follows.
		scrptBonusRollerCoaster.Init(Random.Range(1f, 2f), bBonusInterpolation, trsfSpline2, CreateGenericBonus(), fBonusTranslateSpeed);
		
		// Only targets without a generic bonus are tracked, so EnemyWon and Explode deal only with
		// plain targets.
		if(scrptBonusRollerCoaster.scrptBonus == null)
		{
			alBonus.Add(scrptBonusRollerCoaster);
		}
	}
	
	protected override void BonusDelegate(int _iBonus)
	{
		base.BonusDelegate(_iBonus);
		
		LANROREX_Statics.eBonus bonus = (LANROREX_Statics.eBonus)_iBonus;

		switch(bonus)
		{
			case LANROREX_Statics.eBonus.Slow:
				ActivateSlowMotion(0.5f, 5f);
				//Plays bonus slow motion
			break;
			
			case LANROREX_Statics.eBonus.Invincible:
				//Plays bonus invincible
			break;
			
			case LANROREX_Statics.eBonus.Explode:
				
				
				int iExplosions = 0;
				AiBonusRollerCoaster scrptBonus = null;
				
				
				// Each pass either calls EnemyWon, which removes alBonus[0], or removes a null
				// entry, so the loop always shrinks the list and ends.
				while(alBonus.Count > 0)
				{
					scrptBonus = (AiBonusRollerCoaster)alBonus[0];
			
					if(scrptBonus != null)
					{
						iExplosions++;
						iCombo++;
			
						Instantiate(scrptVariables.scrptParticles.trsfParticleLightningBig, scrptBonus.transform.position, Quaternion.identity);	
				
						scrptVariables.scrptSound.PlayBonus();
		
						iScore += 10;
			
						UpdateScore();	
			
						EnemyWon(false, scrptBonus);
						Destroy(scrptBonus.transform.gameObject);
					}
					else
					{
						alBonus.RemoveAt(0);
					}
				}
				
				
				// Destroying three or more targets at once adds 10 points per target on top.
				if(iExplosions >= 3)
				{
					iScore += 10 * iExplosions;
					scrptHUDIngame.ShowCombo(iExplosions * 10, 3);
					UpdateScore();
				}

				//Plays bonus explode
			break;

			case LANROREX_Statics.eBonus.Choke:
				//Plays bonus choke
			break;
		}
	}
	
				#region CONTACT HANDLING
		protected override void SetupContact()
		{
			base.SetupContact();
			scrptVariables.GetScprtPlayer().SetMiniGameMode("RollerCoaster");
		}
	
    	protected override void EnterContact()
    	{
    	    base.EnterContact();
    	
    	    SetupVariables();
    	    
    	
    	}
    
    	protected override void Contact()
    	{
    	   base.Contact(); 
    	}
   		#endregion
   		
		#region EXPLAINATION HANDLING
	
		protected override void EnterExplaination()
		{
		    base.EnterExplaination();
		    
		    
		}
	
		protected override void Explaination()
		{
		    base.Explaination();
		    
		    
		}
		#endregion
		
		#region INTRO HANDLING
		protected override void EnterIntroGame()
		{
			// The first copy is passed to AiRollerCoaster as the wagon path. The second carries
			// the spawned targets and is followed by the trail.
			trsfSpline = (Instantiate(scrptVariables.goSplineToInstantiateCoaster) as GameObject).transform;
			trsfSpline2 = (Instantiate(scrptVariables.goSplineToInstantiateCoaster) as GameObject).transform;
			trsfSpline.gameObject.active = true;
			trsfSpline2.gameObject.active = true;
			
			// Both splines are held still until EnterGame plays and synchronizes them.
			trsfSpline.animation.Stop("idle");
			trsfSpline2.animation.Stop("idle");
			
			
			scrptVariables.scrptCamera.ChangeMode("idle");
		
			trsfExplorationCam.gameObject.AddComponent<AiCameraRollerCoaster>();
			scrptCameraRollerCoaster = trsfExplorationCam.GetComponent<AiCameraRollerCoaster>();
			scrptCameraRollerCoaster.trsfPlayer 				= trsfPlayer;
			scrptCameraRollerCoaster.scrptGameRollerCoaster 		= GetComponent<GAME_RollerCoaster>();
			
			trsfSammyWagon.gameObject.SetActiveRecursively(true);
			
			trsfPlayer.gameObject.AddComponent<AiRollerCoaster>();
			scrptRollerCoaster = trsfPlayer.gameObject.GetComponent<AiRollerCoaster>();
			scrptCameraRollerCoaster.scrptRollerCoaster 		= scrptRollerCoaster;
			
			// AiRollerCoaster.Init runs before the camera's Init, which places the camera from the
			// wagon transform.
			scrptRollerCoaster.Init(trsfSpline, trsfSammyWagon, trsfSammyNeck);
			scrptCameraRollerCoaster.Init(trsfSammyWagon);
			
			base.EnterIntroGame();
		}
		
		protected override void IntroGame()
	    {
	        base.IntroGame();
	    }
		
		#endregion
		
		#region TUTORIAL PHASE2 HANDLING
		protected override void EnterTutorialPhase2()
		{
		    base.EnterTutorialPhase2();
			
			SetupHud();
			UpdateHudLives();
		}
		#endregion
		
		
				#region GAME HANDLING
		protected override void EnterGame()
		{
			base.EnterGame();
			
			scrptVariables.scrptSound.PlayMusic(5, 1f);
			
			trsfTrail = (Instantiate(goTrailToInstantiate, trsfSpline.position, trsfSpline.rotation) as GameObject).transform;
			trsfTrail.GetComponent<AiFollow>().trsfParent = trsfSpline2;
			scrptRollerCoaster.StartRace();
			scrptCameraRollerCoaster.StartRace();
			
			//New,, this simulates the jump of clips
			trsfSpline.animation.Play("idle");
			trsfSpline2.animation.Play("idle");
			
			trsfSpline.animation["idle"].time = 0f;
			// Starting the second copy 0.6 seconds into the same clip puts it ahead of the wagon
			// along the track.
			trsfSpline2.animation["idle"].time = 0.6f;
				
			trsfSpline.animation["idle"].speed = fInitSpeed;
			trsfSpline2.animation["idle"].speed = fInitSpeed;
		}
		
		protected override void Game()
		{		
			base.Game();
			
			fTimerLive -= Time.deltaTime;
			
			if(icurLives > 0)
			{
				UpdateRaycasts();
				
				fCurTimerPopBonus -= Time.deltaTime;
				
				if(fCurTimerPopBonus <= 0)
				{
					// The next target comes after a random delay within one second either side of
					// fTimerPopBonus. For example, a setting of 2 gives a delay between 1 and 3
					// seconds. Because the timer starts at zero, the first target appears on the
					// first Game frame.
					fCurTimerPopBonus 	= Random.Range(fTimerPopBonus - 1f, fTimerPopBonus + 1f);
					CreateBonus();
				}
			}
			else
			{
				// At zero lives, the end-game setup runs in the same frame.
				StateMethod = new FState(EnterEndGame);
				StateMethod();
			}
			

		}
		#endregion
		
				#region END GAME HANDLING
		protected override void EnterEndGame()
		{
		    base.EnterEndGame();
		    
		    
		
			trsfSammyWagon.animation.CrossFade("idle");
		
			if(trsfTrail != null)
			{
				Destroy(trsfTrail.gameObject);
			}
		
	
			
			scrptHUDIngame.DestroyLives();
			
			// These calls undo what EnterIntroGame and AiCameraRollerCoaster.Init added to the
			// camera and the player.
			Destroy(trsfExplorationCam.GetComponent<AiCameraRollerCoaster>());
			Destroy(trsfPlayer.GetComponent<AiRollerCoaster>());
			
			Destroy(trsfPlayer.GetComponent<AiCameraRollerCoaster>());
			
			
			Destroy(trsfExplorationCam.gameObject.GetComponent<BoxCollider>());
			Destroy(trsfExplorationCam.gameObject.GetComponent<Rigidbody>());
			
			Destroy(trsfSpline.gameObject);
			Destroy(trsfSpline2.gameObject);
		}
	
		protected override void EndGame()
		{
			base.EndGame();
	    
	    }
		#endregion
}
