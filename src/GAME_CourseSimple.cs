/*
 * Runs the "simple course" minigame through the phase callbacks of its base class. EnterIntroGame
 * builds two copies of an animated spline, a trail that follows the second copy, and the camera
 * and player controllers. EnterGame starts both animations with the second copy 0.7 s ahead.
 * During Game, a timer scaled by the speed ratio spawns pickups on the second spline, about a
 * fifth of them maluses. HitBonus either raises speed and score, or shakes the camera and costs a
 * life. When lives reach zero, the state switches to EnterEndGame, which tears down the components
 * and objects built earlier.
 */
using UnityEngine;

public class GAME_CourseSimple : LANROREX_Game 
{
	public GameObject goTrailToInstantiate;
	public GameObject goBonusToInstantiate;
	public GameObject goMalusToInstantiate;
	public float fMaxSpeed;
	public float fInitSpeed;
	public float fAddSpeedBonus;
	public float fTimerPopBonus;
	public float fTimerLive;
	public bool bButtonMode;
	public bool bTranslatorMalus;
	public float fBonusTranslateSpeed;
	
	private Transform trsfSpline;
	private Transform trsfSpline2;
	private AiCourseSimple scrptCourseSimple;
	private AiCameraCourseSimple scrptCameraCourseSimple;
	private float fCurTimerPopBonus;
	private float fCameraFov;
	private Transform trsfTrail;
	private float fSpeed;
	
	protected override void Start()
	{
		base.Start();
	}
	
	protected override void Update()
	{
		base.Update();
	}
	
	protected override void SetupVariables()
	{
		base.SetupVariables();
	}
	protected override void SetupHud()
	{
		base.SetupHud();
		// The arrow HUD and the button delegate are used only in button mode on mobile.
		// scrptCourseSimple must already exist, which EnterIntroGame guarantees before
		// EnterTutorialPhase2 calls this.
		if(bButtonMode && scrptVariables.bMobile)
		{
			scrptHUDIngame.FunctionBtn1 = new Statics.FunctionDelegateBtn(scrptCourseSimple.UpdateBtnState);
			scrptHUDIngame.CreateArrowHud();
		}
		scrptHUDIngame.CreateLives();
	}
	
	protected override void ActivateGame(bool _b)
	{
		base.ActivateGame(_b);
		if(!_b)
		{
			Destroy(trsfExplorationCam.GetComponent<AiCameraCourseSimple>());
		}
	}
	
	//Lives
	void UpdateHudLives()
	{
		scrptHUDIngame.SetLives(icurLives);
	}
	
	//BONUS
	public void EnemyWon(bool _b, AiBonusCourseSimple _scrptBonus)
	{
		if(_b)
		{
			scrptVariables.scrptSound.PlayMalus();
			// Losing a life also resets the combo. Lives are clamped to the range 0 to iMaxLive.
			icurLives = Mathf.Clamp(icurLives - 1, 0, iMaxLive);
			iCombo = 0;
			iComboIndice = 0;
		}
		else
		{
			UpdateScoreLifeGiving();
		}
		
		// Only pickups without a generic bonus were listed by CreateBonus, so only those are
		// removed here. Non-malus removal is what lets the Explode loop drain alBonus.
		if(!_scrptBonus.bMalus)
		{
			alBonus.Remove(_scrptBonus);
		}
		else if(_scrptBonus.scrptBonus == null)
		{
			alMalus.Remove(_scrptBonus);
		}
		
		UpdateHudLives();
	}
	
	
	public void HitBonus(AiBonusCourseSimple _scrptBonus)
	{
		if(_scrptBonus.bMalus)
		{
			scrptCameraCourseSimple.Shake();
			// The score drops by 10 but never below zero: a score of 5 becomes 0.
			iScore = Mathf.Clamp(iScore - 10, 0, iScore);
			EnemyWon(true, _scrptBonus);
			
		}
		else
		{
			iCombo ++;
			scrptVariables.scrptSound.PlayBonus();
			// Speed grows by the factor fAddSpeedBonus and is capped at fMaxSpeed. For example,
			// 1.0 × 1.05 gives 1.05. Both splines get the same speed so they stay the same time
			// apart, and the run animation speeds up 0.4% per bonus.
			fSpeed = Mathf.Clamp(trsfSpline.animation["idle"].speed * fAddSpeedBonus, 0, fMaxSpeed);
			trsfPlayer.animation["run"].speed *= 1.004f;
			trsfSpline.animation["idle"].speed = fSpeed;
			trsfSpline2.animation["idle"].speed = fSpeed;
			iScore += 10;
			EnemyWon(false, _scrptBonus);
			
		}
		UpdateScore();
	}
	
	void CreateBonus()
	{
		// Random.value is in [0,1], so each spawn has about a 20% chance of being a malus.
		bool bMalus = Random.value < 0.2f;
		GameObject go;
		
		if(bMalus)
			go = Instantiate(goMalusToInstantiate) as GameObject;
		else
			go = Instantiate(goBonusToInstantiate) as GameObject;
		AiBonusCourseSimple scrptBonusCourseSimple = go.GetComponent<AiBonusCourseSimple>();
		
		if(!bMalus)
		{
			// Only non-malus pickups receive a generic bonus. One that does get a generic bonus is
			// left out of alBonus, and the generic bonus handles its own removal.
			scrptBonusCourseSimple.Init(trsfSpline2, scrptVariables.scrptParticles.trsfParticleHitSmall, scrptVariables.scrptParticles.trsfParticleLightningBig, bTranslatorMalus, CreateGenericBonus(), fBonusTranslateSpeed);
			if(scrptBonusCourseSimple.scrptBonus == null)
			{
				alBonus.Add(scrptBonusCourseSimple);
			}
		}
		else
		{
			scrptBonusCourseSimple.Init(trsfSpline2, scrptVariables.scrptParticles.trsfParticleHitSmall, scrptVariables.scrptParticles.trsfParticleLightningBig, bTranslatorMalus, null, fBonusTranslateSpeed);
			if(scrptBonusCourseSimple.scrptBonus == null)
			{
				alMalus.Add(scrptBonusCourseSimple);
			}
		}
	}
	
	protected override void BonusDelegate(int _iBonus)
	{
		base.BonusDelegate(_iBonus);
		switch((LANROREX_Statics.eBonus)_iBonus)
		{	
			case LANROREX_Statics.eBonus.Slow:
				ActivateSlowMotion(0.5f, 5.0f);
			break;
				
			case LANROREX_Statics.eBonus.Invincible:
			break;
				
			// HitBonus removes each non-malus entry from alBonus through EnemyWon, so the loop
			// shrinks the list. Entries whose object is gone compare equal to null and are dropped
			// directly.
			case LANROREX_Statics.eBonus.Explode:
				AiBonusCourseSimple scrptCurBonus = null;
				while(alBonus.Count > 0)
				{
					scrptCurBonus = (AiBonusCourseSimple)alBonus[0];
					if(scrptCurBonus != null)
					{
						HitBonus(scrptCurBonus);
						scrptCurBonus.Hit(null);
					}
					else
					{
						alBonus.RemoveAt(0);	
					}
				}
				
				// Maluses are hit without HitBonus, so clearing them costs no life or score. They
				// are removed explicitly.
				while(alMalus.Count > 0)
				{
					scrptCurBonus = (AiBonusCourseSimple)alMalus[0];
					if(scrptCurBonus != null)
					{
						scrptCurBonus.Hit(null);
					}
					alMalus.RemoveAt(0);
				}
			break;
				
			case LANROREX_Statics.eBonus.Choke:
			break;
		}
	}
	
	//SPLINE
	void SetupSplines()
	{
		// Both splines are copies of one prefab, stopped, rewound and set to the start speed. The
		// trail follows the second copy and stays hidden until EnterGame.
		trsfSpline = (Instantiate(scrptVariables.goSplineToInstantiateCourseSimple) as GameObject).transform;
		trsfSpline2 = (Instantiate(scrptVariables.goSplineToInstantiateCourseSimple) as GameObject).transform;
		trsfSpline.gameObject.active = true;
		trsfSpline2.gameObject.active = true;
		trsfSpline.animation.Stop("idle");
		trsfSpline2.animation.Stop("idle");
		trsfSpline.animation["idle"].time = 0;
		trsfSpline2.animation["idle"].time = 0;
		trsfSpline.animation["idle"].speed = fInitSpeed;
		trsfSpline2.animation["idle"].speed = fInitSpeed;
		
		trsfTrail = (Instantiate(goTrailToInstantiate, trsfSpline.position, trsfSpline.rotation) as GameObject).transform;
		trsfTrail.GetComponent<AiFollow>().trsfParent = trsfSpline2;
		trsfTrail.gameObject.SetActiveRecursively(false);
	}
	
	public float GetSpeedPercent()
	{
		// For example, a speed of 1.5 with a maximum of 3 gives 0.5.
		return fSpeed / fMaxSpeed;	
	}
	
	//PHASE
	protected override void SetupContact()
	{
		base.SetupContact();
		
		scrptVariables.GetScprtPlayer().SetMiniGameMode("CourseSimple");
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
	
	protected override void EnterExplaination()
	{
		base.EnterExplaination();
	}
	
	protected override void Explaination()
	{
		base.Explaination();
	}
	
	protected override void EnterIntroGame()
	{
		// The splines are built before the camera and player controllers, which receive
		// trsfSpline. Each controller's Setup runs before its Init, and the base call comes last.
		fSpeed = fInitSpeed;
		scrptVariables.scrptCamera.ChangeMode("idle");
		SetupSplines();
		trsfExplorationCam.gameObject.AddComponent<AiCameraCourseSimple>();
		scrptCameraCourseSimple = trsfExplorationCam.GetComponent<AiCameraCourseSimple>();
		scrptCameraCourseSimple.trsfWagon = trsfSpline;
		scrptCameraCourseSimple.trsfPlayer = trsfPlayer;
		scrptCameraCourseSimple.scrptGameCourseSimple = gameObject.GetComponent<GAME_CourseSimple>();
		trsfPlayer.gameObject.AddComponent<AiCourseSimple>();
		scrptCourseSimple = trsfPlayer.gameObject.GetComponent<AiCourseSimple>();
		scrptCameraCourseSimple.scrptCourseSimple = scrptCourseSimple;
		scrptCourseSimple.Setup(scrptVariables.bMobile, bButtonMode, trsfSpline, GetComponent<GAME_CourseSimple>(), scrptCameraCourseSimple);
		scrptCourseSimple.Init();
		scrptCameraCourseSimple.Init();
		base.EnterIntroGame();
	}
	
	protected override void IntroGame()
	{
		base.IntroGame();
	}
	
	protected override void EnterTutorialPhase0()
	{
		base.EnterTutorialPhase0();
	}
	
	protected override void TutorialPhase0()
	{
		base.TutorialPhase0();		
	}
	
	protected override void EnterTutorialPhase2()
	{
		base.EnterTutorialPhase2();
		SetupHud();
		UpdateHudLives();
	}
	
	//GAME
	protected override void EnterGame()
	{
		base.EnterGame();
		scrptVariables.scrptSound.PlayMusic(5, 1f);
		fCurTimerPopBonus = fTimerPopBonus;
		scrptCourseSimple = trsfPlayer.gameObject.GetComponent<AiCourseSimple>();
		scrptCourseSimple.bButtonMode = bButtonMode;
		scrptCourseSimple.StartRace();
		scrptCameraCourseSimple.StartRace();
		trsfSpline.animation.Play("idle");
		trsfSpline2.animation.Play("idle");
		// The second spline plays 0.7 s further into the same animation. The trail and new pickups
		// therefore follow a point ahead of the player's spline.
		trsfSpline2.animation["idle"].time = 0.7f;
		trsfTrail.gameObject.SetActiveRecursively(true);
	}
	
	protected override void Game()
	{
		base.Game();
		fTimerLive -= Time.deltaTime;
		if(icurLives > 0)
		{
			// The spawn timer drains faster as speed rises. With fTimerPopBonus 2 and speed at
			// twice fInitSpeed, a pickup spawns every second.
			fCurTimerPopBonus -= Time.deltaTime * (fSpeed / fInitSpeed);
			if(fCurTimerPopBonus <= 0)
			{
				fCurTimerPopBonus = fTimerPopBonus;
				CreateBonus();
			}
		}
		else
		{
			// The state switches and EnterEndGame runs immediately, within this same frame.
			StateMethod = new FState(EnterEndGame);
			StateMethod();
		}
	}
	
	protected override void TutorialPhase2()
	{
		base.TutorialPhase2();		
	}
	
	protected override void EnterEndGame()
	{
		base.EnterEndGame();
		// This mirrors the condition in SetupHud, so the arrow HUD is destroyed only where it was
		// created.
		if(bButtonMode && scrptVariables.bMobile)
		{
			scrptHUDIngame.DestroyHud();
		}
		scrptHUDIngame.DestroyLives();
		Destroy(gameObject.GetComponent<HUD_InGame>());
		// The physics components on the camera and player are removed before the controllers,
		// trail and splines built in EnterIntroGame are destroyed.
		Destroy(trsfExplorationCam.gameObject.GetComponent<BoxCollider>());
		Destroy(trsfPlayer.gameObject.GetComponent<SphereCollider>());
		Destroy(trsfPlayer.gameObject.GetComponent<Rigidbody>());
		Destroy(trsfExplorationCam.gameObject.GetComponent<Rigidbody>());
		Destroy(trsfTrail.gameObject);
		scrptCourseSimple.Kill();
		Destroy(trsfPlayer.GetComponent<AiCourseSimple>());
		Destroy(trsfSpline.gameObject);
		Destroy(trsfSpline2.gameObject);
		Destroy(scrptCameraCourseSimple);
	}
	
	//ENDGAME
	protected override void EndGame()
	{
		base.EndGame();
	}
}
