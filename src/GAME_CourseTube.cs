/*
 * A tube race minigame hooked into LANROREX_Game's state callbacks. EnterIntroGame shows the tube,
 * builds two spline copies and attaches AiCourseTube to the player and AiCameraCourseTube to the
 * exploration camera. EnterGame starts the spline animations and the race. After that, Game adds
 * distance score each frame, raises the speed once per phase, spawns bonuses or maluses on a timer
 * that shortens with speed, and moves to the end state when lives reach zero. Pickups report back
 * through HitBonus, and the alBonus and alMalus lists track the live objects. EnterEndGame tears
 * down everything the intro added and hides the tube one second later.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class GAME_CourseTube : LANROREX_Game
{
	// get from editor	
	public GameObject goTrailToInstantiate;
	public Transform trsfBonusToInstantiate;
	public Transform[] tTrsfMalus;
	
	// speed
	public float fMaxSpeed;
	public float fInitSpeed;
	public float fAddSpeedBonus;
	
	// timers
	public float fTimerPopBonus;
	public float fTimerLive;
	public float fTimerPhase;
	
	// modes
	public bool bPoutreMode;
	public bool bHoleMode;
	
	// get from scene 
	public Transform trsfTube;
	
	// local
	
	// splines
	private Transform trsfSpline;
	private Transform trsfSpline2;
	
	// components
	private AiCourseTube scrptCourseTube;
	private AiCameraCourseTube scrptCameraCourseTube;
	
	// bonus
	private float fCurTimerPopBonus;
	private float fCameraFov;
	private Transform trsfTrail;
	
	// speed
	private float fCurSpeed;
	private float fSpeed;
	
	// score
	private float fCurFScore;
	private float fCurTimerPhase;
	
	// bonuses
	private int iNbMalus;
	
	// anime name
	private string sAnimeName;
	
	protected override void Start ()
	{
		base.Start ();
		
	}
	
	protected override void Update ()
	{
		base.Update ();
		
	}
	
	protected override void SetupVariables()
	{
		base.SetupVariables();	
		
		sAnimeName = "slidetube";
		
		iNbMalus = tTrsfMalus.Length;
		
		// Lives reset on every call; EnterContact calls this each time contact begins.
		icurLives = iInitLives;
	}

	protected override void SetupHud()
	{
		base.SetupHud();
		
		scrptHUDIngame.CreateLives();
		
	}
	
	protected override void ActivateGame(bool _b)
	{
		base.ActivateGame(_b);
		
	}
	
	private void SetupPlayer()
	{
		trsfPlayer.gameObject.AddComponent<AiCourseTube>();
		scrptCourseTube = trsfPlayer.gameObject.GetComponent<AiCourseTube>();
			
		scrptCourseTube.Setup(trsfSpline, GetComponent<GAME_CourseTube>(), scrptVariables.bMobile);
		scrptCourseTube.Init();
	}
	
	private void SetupSplines()
	{
		fCurSpeed = fInitSpeed;
		
		// Both copies come from the same spline prefab. The player rides the first one, while the
		// trail and the spawned bonuses follow the second.
		trsfSpline = (Instantiate(scrptVariables.goSplineToInstantiateTube) as GameObject).transform;
		trsfSpline2 = (Instantiate(scrptVariables.goSplineToInstantiateTube) as GameObject).transform;
		
		trsfSpline.gameObject.active = true;
		trsfSpline2.gameObject.active = true;
		
		trsfSpline.animation.Stop("idle");
		trsfSpline2.animation.Stop("idle");
		
		trsfSpline.animation["idle"].time = 0;
		trsfSpline2.animation["idle"].time = 0;
		
		trsfSpline.animation["idle"].speed = fInitSpeed;
		trsfSpline2.animation["idle"].speed = fInitSpeed;
		
		// The run animation plays at four times the spline speed, so fInitSpeed 0.5 gives 2.0.
		trsfPlayer.animation["run"].speed = fInitSpeed * 4.0f; 
		fSpeed = fInitSpeed;
		
		trsfTrail = (Instantiate(goTrailToInstantiate, trsfSpline.position, trsfSpline.rotation) as GameObject).transform;
		trsfTrail.GetComponent<AiFollow>().trsfParent = trsfSpline2;
		// The trail stays hidden until EnterGame turns it on.
		trsfTrail.gameObject.SetActiveRecursively(false);
		
	}
	
	private void SetupCamera()
	{
		scrptVariables.scrptCamera.ChangeMode("idle");
		
		// add component
		trsfExplorationCam.gameObject.AddComponent<AiCameraCourseTube>();
		scrptCameraCourseTube = trsfExplorationCam.GetComponent<AiCameraCourseTube>();
		
		scrptCameraCourseTube.Setup(trsfPlayer, scrptCourseTube, gameObject.GetComponent<GAME_CourseTube>());
		scrptCameraCourseTube.Init();
	}
	
	private void UpdateHudLives()
	{
		scrptHUDIngame.SetLives(icurLives);
	}
	
	// //////////////////////////////////////////////////
	// EnemyWon
	// //////////////////////////////////////////////////
	public void EnemyWon(bool _b, AiBonusCourseTube _scrptBonus)
	{
		if(_b){
			
			scrptVariables.scrptSound.PlayMalus();
			
			// The clamp keeps lives within 0..iMaxLive, so a malus hit when lives are already at 0
			// leaves them at 0.
			icurLives = Mathf.Clamp(icurLives - 1, 0, iMaxLive);
		}
		else{
			
			scrptVariables.scrptSound.PlayBonus();
		}
		
		UpdateHudLives();
	}
	
	protected override void UpdateScoreLifeGiving()
	{
		base.UpdateScoreLifeGiving();
		
		UpdateHudLives();
	}
	
	// ......... 
	// HitBonus
	// .........
	public void HitBonus(Transform _trsf, AiBonusCourseTube _scrptBonus)
	{
		if(_scrptBonus.bMalus){
			
			// A malus hit clears the combo, shakes the camera, costs a life and removes the malus
			// from alMalus.
			iCombo = 0;
			
			iComboIndice = 0;
			
			scrptCameraCourseTube.Shake();
			
			EnemyWon(true, _scrptBonus);
			RemoveMalus(_scrptBonus);
		}
		else{
			
			// Only a bonus with no scrptBonus attached adds to the combo and gives 10 points here.
			if(_scrptBonus.scrptBonus == null){
				iCombo++;
				fCurFScore += 10.0f;
			}
			EnemyWon(false, _scrptBonus);
		}
		
		UpdateScore();
	}
	
	protected override void BonusDelegate(int _iBonus)
	{
		base.BonusDelegate(_iBonus);
		
		switch((LANROREX_Statics.eBonus)_iBonus){
		case LANROREX_Statics.eBonus.Slow	:	
			// Slow starts slow motion; Invincible and Choke add nothing in this class beyond the
			// base call.
			ActivateSlowMotion(0.5f, 5.0f);
			break;
		case LANROREX_Statics.eBonus.Invincible:	
			break;
		case LANROREX_Statics.eBonus.Explode	:	
			
			AiBonusCourseTube scrptCurBonus = null;
			
			// Both lists are emptied from the front. Entries whose objects are already gone count
			// as null and are simply dropped.
			while(alMalus.Count > 0){
				scrptCurBonus = (AiBonusCourseTube)alMalus[0];
				
				if(scrptCurBonus != null){
					Instantiate(scrptVariables.scrptParticles.trsfParticleLightningBig, scrptCurBonus.transform.position, Quaternion.identity);
					Destroy(scrptCurBonus.gameObject);	
				}
				
				alMalus.RemoveAt(0);
			}
			
			// Each live bonus is hit and scored like a normal pickup, so three bonuses give +30
			// points and +3 combo.
			while(alBonus.Count > 0){
				scrptCurBonus = (AiBonusCourseTube)alBonus[0];
				
				if(scrptCurBonus != null){
					scrptCurBonus.Hit(null);
					iCombo++;
					fCurFScore += 10.0f;
				}
				
				alBonus.RemoveAt(0);
			}
			
			UpdateScore();
			break;
		case LANROREX_Statics.eBonus.Choke	:	
			break;
		}
	}
	
	// ......... 
	// RemoveMalus
	// .........
	public void RemoveMalus(AiBonusCourseTube _scrpt)
	{
		alMalus.Remove(_scrpt);
	}
	
	// .........
	// RemoveBonus
	// .........
	public void RemoveBonus(AiBonusCourseTube _scrpt)
	{
		alBonus.Remove(_scrpt);
	}
	
	// .........
	// CreateBonus
	// .........
	private void CreateBonus()
	{
		// Random.value lies in 0..1, so about 70% of spawns are maluses.
		bool bMalus = Random.value < 0.7f;
		
		Transform trsfBonus;
		
		if(bMalus){
			int iIndice = Random.Range(0, iNbMalus);
			trsfBonus = Instantiate(tTrsfMalus[iIndice]) as Transform;
		}
		else{
			trsfBonus = Instantiate(trsfBonusToInstantiate) as Transform;
		}
		
		AiBonusCourseTube scrptBonus = trsfBonus.GetComponent<AiBonusCourseTube>();
		
		if(bMalus == false){
			scrptBonus.Setup(trsfSpline2, scrptVariables.scrptParticles.trsfParticleHitSmall, this, CreateGenericBonus());
			
			// Only plain bonuses go into alBonus, so the Explode bonus never triggers bonuses that
			// carry a generic bonus.
			if(scrptBonus.scrptBonus == null)
				alBonus.Add(scrptBonus);
		}
		else{
			scrptBonus.Setup(trsfSpline2, scrptVariables.scrptParticles.trsfParticleHitSmall, this, null);
			alMalus.Add(scrptBonus);
		}
		
		scrptBonus.Init();
	}
	
	// //////////////////////////////////////////////////
	// SetupContact
	// //////////////////////////////////////////////////
	protected override void SetupContact ()
	{
		base.SetupContact ();
		
		scrptVariables.GetScprtPlayer().SetMiniGameMode("CourseTube");
		
	}
	
	// //////////////////////////////////////////////////
	// EnterContact
	// //////////////////////////////////////////////////
	protected override void EnterContact ()
	{
		base.EnterContact ();
		
		SetupVariables();
	}
	
	// //////////////////////////////////////////////////
	// Contact
	// //////////////////////////////////////////////////
	protected override void Contact ()
	{
		base.Contact ();
	}
	
	// //////////////////////////////////////////////////
	// EnterExplaination
	// //////////////////////////////////////////////////
	protected override void EnterExplaination ()
	{
		base.EnterExplaination ();
		
	}
	
	// //////////////////////////////////////////////////
	// Explaination
	// //////////////////////////////////////////////////
	protected override void Explaination ()
	{
		base.Explaination ();
		
	}
	
	// //////////////////////////////////////////////////
	// EnterIntroGame
	// //////////////////////////////////////////////////
	protected override void EnterIntroGame ()
	{
		// The physics step is shortened to 0.011 s for the race and put back to 0.033 s in
		// EnterEndGame.
		Time.fixedDeltaTime = 0.011f;
		
		trsfTube.gameObject.active = true;
		
		SetupSplines();
		
		SetupPlayer();
		
		SetupCamera();
		
		// The base intro runs last, so the splines, player and camera already exist when it
		// starts.
		base.EnterIntroGame ();
	}
	
	// //////////////////////////////////////////////////
	// IntroGame
	// //////////////////////////////////////////////////
	protected override void IntroGame ()
	{
		base.IntroGame ();
		
	}
	
	// //////////////////////////////////////////////////
	// EnterTutorialPhase2
	// //////////////////////////////////////////////////
	protected override void EnterTutorialPhase2 ()
	{
		base.EnterTutorialPhase2 ();
		
		SetupHud();
		UpdateHudLives();
	}
	
	// //////////////////////////////////////////////////
	// EnterGame
	// //////////////////////////////////////////////////
	protected override void EnterGame ()
	{
		base.EnterGame ();
		
		scrptVariables.scrptSound.PlayMusic(5, 1.0f);
		
		fCurTimerPopBonus = fTimerPopBonus;
		
		fCurTimerPhase = fTimerPhase;
		
		fCurFScore = 0;
		
		trsfSpline.animation.Play("idle");
		trsfSpline2.animation.Play("idle");
		// The second spline starts half a second into its clip, so objects placed on it sit at a
		// different point of the path than the player.
		trsfSpline2.animation["idle"].time = 0.5f;
		
		trsfTrail.gameObject.SetActiveRecursively(true);
		
		scrptCourseTube = trsfPlayer.gameObject.GetComponent<AiCourseTube>();
		scrptCourseTube.StartRace(sAnimeName);
		
		scrptCameraCourseTube.StartRace();
	}
	
	// //////////////////////////////////////////////////
	// Game
	// //////////////////////////////////////////////////
	protected override void Game ()
	{
		base.Game ();
		
		// Score grows with fCurSpeed at 50 points per second per unit of speed. With fCurSpeed 1
		// at 60 fps that is about 0.83 points per frame, and iScore is the floored total.
		fCurFScore += fCurSpeed * Time.deltaTime * 50.0f;
		iScore = Mathf.FloorToInt(fCurFScore);
		
		fTimerLive -= Time.deltaTime;
		
		UpdateScore();
		
		fCurTimerPhase -= Time.deltaTime;
		
		UpdateScoreLifeGiving();
		
		if(fCurTimerPhase < 0){
			
			// Once fSpeed reaches fMaxSpeed exactly, no further phases apply.
			if(fSpeed != fMaxSpeed){
				
				// The current clip speed is multiplied by fAddSpeedBonus and capped. For example
				// 1.0 × 1.1 gives 1.1, and with a max of 1.5 it later lands on 1.5 and stops.
				fSpeed = Mathf.Clamp(trsfSpline.animation["idle"].speed * fAddSpeedBonus, 0, fMaxSpeed);
				
				fCurTimerPhase = fTimerPhase;
				
				// The run animation grows by 0.14% per phase, independent of the spline speed.
				trsfPlayer.animation[sAnimeName].speed *= 1.0014f;
				
				
				trsfSpline.animation["idle"].speed = fSpeed;
				trsfSpline2.animation["idle"].speed = fSpeed;
			}
		}
		
		if(icurLives > 0){
			
			// The spawn timer drains faster as speed rises. At twice the initial speed a 2 s timer
			// fires about once per second.
			fCurTimerPopBonus -= Time.deltaTime * (fSpeed / fInitSpeed);	
			if(fCurTimerPopBonus <= 0){
				
				fCurTimerPopBonus = fTimerPopBonus;
				
				CreateBonus();
			}
		}
		else{
			// The end state is entered immediately rather than on the next tick, and spawning
			// stops once lives are zero.
			StateMethod = EnterEndGame;
			StateMethod();
		}
	}
	
	// //////////////////////////////////////////////////
	// EnterEndGame
	// //////////////////////////////////////////////////
	protected override void EnterEndGame ()
	{
		Time.fixedDeltaTime = 0.033f;
		
		scrptHUDIngame.DestroyLives();
		
		// This removes the physics pieces and components added during setup. Kill runs before
		// AiCourseTube is destroyed.
		trsfExplorationCam.gameObject.layer = LayerMask.NameToLayer("Default");
		
		Destroy(trsfExplorationCam.gameObject.GetComponent<BoxCollider>());
		Destroy(trsfExplorationCam.gameObject.GetComponent<Rigidbody>());
		
		Destroy(trsfPlayer.gameObject.GetComponent<BoxCollider>());
		Destroy(trsfPlayer.gameObject.GetComponent<Rigidbody>());
		
		Destroy(trsfTrail.gameObject);
		
		Destroy(trsfSpline.gameObject);
		Destroy(trsfSpline2.gameObject);
		
		scrptCourseTube.Kill();
		
		Destroy(trsfPlayer.GetComponent<AiCourseTube>());
		
		Destroy(trsfExplorationCam.GetComponent<AiCameraCourseTube>());

		// The tube is hidden by a coroutine one scaled second later, because WaitForSeconds
		// follows Time.timeScale.
		StartCoroutine(DeactivateTube());
		
		base.EnterEndGame ();
	}
	
	IEnumerator DeactivateTube()
	{
		yield return new WaitForSeconds(1.0f);
		
		trsfTube.gameObject.active = false;
	}
	
	// //////////////////////////////////////////////////
	// EndGame
	// //////////////////////////////////////////////////
	protected override void EndGame ()
	{
		base.EndGame ();
	}
}
