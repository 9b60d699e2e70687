/*
 * Runs one mini-game station as a state machine, from the player walking into its trigger to the
 * results screen. Update calls the FState delegate StateMethod each frame. Each Enter* method does
 * one-time setup, sets iState and points StateMethod at its per-frame partner, and that partner
 * later swaps in the next Enter* method. The flow goes idle spin, contact window, fade, intro,
 * tutorial animation and countdown, game loop, end game, then results. Play, Replay, Quit and
 * LiteVersionWarningOk are called from outside to move the flow, and nearly every step is virtual
 * so a concrete game can extend it.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;


public class LANROREX_Game : MonoBehaviour
{
	/// <summary>
	/// Stored as an int in iState; OnTriggerEnter compares against Idle to decide whether a player
	/// may start this station.
	/// </summary>
	protected enum eState
	{
		Idle		= 0,
		Contact		= 1,
		Explaination= 2,
		IntroGame	= 3,
		Game		= 4,
		EndGame		= 5,
		Tutorial	= 6
	}
	
	/// <summary>
	/// Signature shared by every Enter* and per-frame state method so any of them can be stored in
	/// StateMethod.
	/// </summary>
	protected delegate void FState();
	
	public LANROREX_Variables	scrptVariables;
	
						
			public	Transform		trsfCameraContact;						//	Position camera during the contact
	public	Transform		trsfCameraIntro;						//	Position camera during intro and tutorial
	public	Transform		trsfCameraGame;							//	Position camera during the game
	public	Transform		trsfExitPosition;						//	Position of player when exiting mini game
	public	Transform		trsfCharacterPosInGame;
	public	Transform[]		trsfObjsToActivate;						//	Objets to activate to playing the game after contact
	public	Transform[]		trsfObjsToDeactivateBeforeParty;		//	Objets to deactivate during contact
	
			public	Transform		trsfCharacter;							//	Character use by the player during the game
 			public	Transform		trsfPlayerPositionContact;				//	Position player during the contact
			public	Transform		trsfShower;								//	Waffle
			public	Transform		trsfPosPLayerEndGame;
			public	Transform		trsfPosPLayerInGame;					//	PLayer pos during game for mini game
			public	Transform		trsfShowerParticle;						//	Particle of the waffle
 
	public	GameObject		goFaderToInstantiate;					//	Fader to instantiate in order to fade at the start of the part
	
	public	int				iMiniGameIndice;

			public	int				iInitLives;								//	Number of lives at the start of the game
			public	int				iMaxLive;								//	Max number of lives
			/// <summary>
			/// UpdateScore and CalculateTrophy read indexes 0 to 2, so this array needs at least
			/// three entries.
			/// </summary>
			public	int[]			tiTrophyValue;							//	The different value of trophies
	
			public	bool			bCharacterActiveDuringGame;

			public	int				iComboMax;								//	The number of item to catch in order to have a combo
			public	int				iComboPointValue;						//	The number of points that will be allocated to the player by combo
	
	/// <summary>
	/// Float that give the appareaance chance of generic bonus.
	/// </summary>
			#region BONUS

			public float fGenericBonusApparitionChance = 0.05f;
	
	/// <summary>
	/// Table of the existing bonus
	/// </summary>
			public	int[]			tiGenericBonusAvailable;

	/// <summary>
	/// Integer that give the score is necessary to give an extra life to the player.
	/// </summary>
			public	int				iScoreLifeGiving;

	
	#endregion
	
			/// <summary>
			/// Reset to 0 when the intro starts, then accumulated by LiteVersionEndGame during
			/// play.
			/// </summary>
			protected	float		fTimerLiteVersion;
			protected	bool		bLiteVersion;
	
	#region BONUS PROTECTED ATTRIBUTE


			/// <summary>
			/// Set through SetCurBonus; TapDetection only raycasts while it is non-null, and it is
			/// cleared on a successful hit and in EnterEndGame.
			/// </summary>
			protected	AiBonus			scprtCurBonus;					//	Indique le bonus actif ou s'apprête à être actif, null si non existant
			/// <summary>
			/// Next score that earns an extra life; EnterIntroGame sets it to iScoreLifeGiving and
			/// UpdateScoreLifeGiving moves it up by that step.
			/// </summary>
			protected	int				iNextScoreLifeGiving;
	

			protected	LANROREX_Bonus		scrptLanrorexBonus;
			protected	AiBonus			scrptBonus;
			/// <summary>
			/// Points at BonusDelegate (set in SetupBonus) and is handed to the bonus generator
			/// when a generic bonus is created.
			/// </summary>
			protected Statics.FunctionDelegateBonus	fBonusMethod;
			protected	Transform		trsfBonus;
	
	#endregion
	
			
	protected	int				icurLives;
	
			protected	string			sMiniGameName;
	
	/// <summary>
	/// time to fade out and to fade in.
	/// </summary>
			protected	float			fTimerFade;						//	Temps pour le fade
	
	protected	GameObject		goFader;						//	GameObject qui fade
	
		/// <summary>
		/// Reused countdown: one second before the tutorial animation, four seconds for the
		/// on-screen count.
		/// </summary>
		protected	float			fStartTimer;					//	Timer du débit du jeu
			/// <summary>
			/// Last whole second shown by UpdateCountDown; set to -1 at the fade so the first
			/// countdown value always plays its sound.
			/// </summary>
			protected	int				iPrevStartTimer;
	
			protected	Transform		trsfPlayer;						//	Player
	
			protected	FState			StateMethod;					//	Delegate de la state machine
			
			/// <summary>
			/// Mirrors the current phase as an eState value, because StateMethod alone cannot be
			/// compared.
			/// </summary>
			protected	int				iState;							// 	State machine des états de la classe
			protected	float			fTimerContact;					// 	Timer du contact
	
			protected	Transform		trsfCurCam;						//	Camera courrante
			protected	Transform		trsfExplorationCam;				//	Camera de l'exploration

			/// <summary>
			/// Emptied by ActivateGame(false), which destroys every entry.
			/// </summary>
			protected	ArrayList		lstObjectsToDestroy;			//	Objets à détruire à la fin du mini game
			/// <summary>
			/// Filled from trsfObjsToActivate by ActivateGame(true) and emptied again by
			/// ActivateGame(false).
			/// </summary>
			protected	ArrayList		lstObjectsToActivate;			//	Objets à activer pendant le jeu
	
	protected	int				iScore;
	
			protected	float			fEndGameTimer;				// 	Timer de la fin du jeu

	protected	int				iTrophy;

			protected	Quaternion 		qPlayerRotation;
	
			protected	bool			bNewRecord;
	
			protected	CharacterController		characterController;

			protected	AiCoupeSelector			scrptCoupeSelector;
	protected	HUD_InGame		scrptHUDIngame;
	 
			#region COMBO
			protected	int				iCombo;
			protected	int				iComboIndice;
	#endregion
	
	#region BONUS
			
			protected ArrayList			alBonus;
			protected ArrayList			alMalus;

	#endregion
	

			/// <summary>
			/// Target Time.timeScale that UpdateSlowMotion eases toward; 1 means normal speed.
			/// </summary>
			protected	float			fSlowMotionDst;
			/// <summary>
			/// Seconds left before the target returns to 1; zero or less means no timed slow
			/// motion.
			/// </summary>
			protected	float			fTimeSlowMotionStay;

	protected bool						bMobile;

	/// <summary>
	/// How many trophy thresholds the live score has passed, from 0 to 3; UpdateScore moves it one
	/// step per call.
	/// </summary>
	protected int						iCurrentTrophyReached;

	protected bool						bBonusIsTapped;
	
	//---------------------------------
	protected virtual void Start()
	{
		// SetupCoupes has to run before UpdateCoupe, which uses the selector it fetches.
		SetupCharacter();
		SetupSlowMotion();
		SetupBonus();
		SetupCoupes();
		
		// The first Update runs EnterIdle, which then switches to Idle.
		StateMethod = EnterIdle;
		UpdateCoupe();
	}
	
	//---------------------------------
	protected virtual void Update()
	{
		// A time scale of zero freezes the whole state machine, so nothing advances while the game
		// is paused.
		if(Time.timeScale != 0)
			StateMethod();
	}
	#region SETUP
	
	/// <summary>
	/// Setups the character.
	/// </summary>
	protected virtual void SetupCharacter()
	{
		
		// Turning the hierarchy off and back on leaves the character and all its children active.
		trsfCharacter.gameObject.SetActiveRecursively(false);
		trsfCharacter.gameObject.SetActiveRecursively(true);
		
	    // Only the first skinned mesh found in the children is changed.
	    SkinnedMeshRenderer renderer = trsfCharacter.GetComponentInChildren<SkinnedMeshRenderer>();
        if (renderer != null)
            renderer.updateWhenOffscreen = false;

	}
	
	//---------------------------------
	protected virtual void	SetupVariables()
	{
		iCurrentTrophyReached = 0;
		// Runs at every contact; the two lists are created once and then reused.
		bLiteVersion = scrptVariables.GetScriptSavedVariable().bLiteVersion;
		
		bMobile = scrptVariables.bMobile;
		iScore = 0;

		if(lstObjectsToDestroy == null)
			lstObjectsToDestroy = new ArrayList();

		if(lstObjectsToActivate == null)
			lstObjectsToActivate = new ArrayList();
	}
	
	//---------------------------------
	protected virtual void	SetupSlowMotion()
	{
		fSlowMotionDst 		= 1;
		fTimeSlowMotionStay 	= 0;
	}
	
	//---------------------------------
	protected virtual void	SetupCoupes()
	{	
		scrptCoupeSelector	= trsfShower.GetComponent<AiCoupeSelector>();
	}
	
	//---------------------------------
	protected virtual void	SetupContact()
	{
		SetupVariables();
		
		// Cached here and used later for the tutorial LookAt, the end-game camera move and the
		// trophy placement.
		trsfExplorationCam = scrptVariables.scrptCamera.transform;	
		
		// Keeps the trigger from firing again; DelayCollider turns it back on one second after
		// EnterIdle.
		collider.enabled = false;
		
		scrptVariables.scrptCamera.ChangeMode("idle");
		trsfExplorationCam.position = trsfCameraContact.position;
		trsfExplorationCam.rotation = trsfCameraContact.rotation;
		
		// The player is parked 100 units beneath the contact point; EndGame and Quit later move it
		// elsewhere.
		trsfPlayer.position = trsfPlayerPositionContact.position + new Vector3(0,-100,0);
		trsfPlayer.rotation = trsfPlayerPositionContact.rotation;
		scrptVariables.GetScprtPlayer().Contact(true);
		
		// Runs EnterContact in the same frame instead of waiting for the next Update.
		StateMethod = EnterContact;
		StateMethod();
	}
	
	//---------------------------------
	protected virtual void	SetupBonus()
	{
		alBonus = new ArrayList();
		alMalus = new ArrayList();
		
		fBonusMethod = BonusDelegate;
		// Needs an object tagged LANROREX_Bonus in the scene; if none exists,
		// FindGameObjectWithTag returns null and GetComponent throws.
		scrptLanrorexBonus = GameObject.FindGameObjectWithTag("LANROREX_Bonus").GetComponent<LANROREX_Bonus>();
		scrptBonus = scrptLanrorexBonus.GetScprtBonus();
		
	}
	#endregion
	#region SETUP
	protected virtual void SetupHud()
	{

	}
	#endregion

	#region UPDATE
	protected virtual void UpdateCountDown()
	{
		// Floors the remaining time: TutorialPhase2 starts at 4 and subtracts the frame time
		// before calling here, so the display shows 3, 2, 1 and 0.
		int iTimer = Mathf.FloorToInt(fStartTimer);
		scrptHUDIngame.SetCountDown(""+ iTimer);
		
		// The sound plays once per new whole second, not every frame.
		if(iPrevStartTimer != iTimer)
			scrptVariables.scrptSound.PlaySoundCountDown(iTimer);
		
		iPrevStartTimer = iTimer;
	}
	
	//---------------------------------
	protected virtual void	UpdateCombo()
	{	
		// Handles at most one combo per call and keeps the remainder. With iComboMax 10 and
		// iComboPointValue 50, iCombo 12 becomes 2 and pays 50; the next combo pays 100, because
		// the payout grows with iComboIndice.
		if(iCombo >= iComboMax)
		{
			iCombo -= iComboMax;
			iComboIndice++;
			
			scrptHUDIngame.ShowCombo(iComboPointValue * iComboIndice);
				
			iScore += iComboPointValue * iComboIndice;
			UpdateScore();
		}
	}
	#endregion
	
	#region UPDATE SCORE
	protected virtual void UpdateScore()
	{
		// Moves up or down by only one trophy per call. With thresholds 100, 200 and 300, a score
		// jumping from 0 to 250 shows trophy 0 now and trophy 1 on the next call.
		if(iCurrentTrophyReached < 3 && iScore >= tiTrophyValue[iCurrentTrophyReached])
		{
			scrptHUDIngame.ShowReachedTrophy(iCurrentTrophyReached);
			iCurrentTrophyReached ++;
		}
		else if(iCurrentTrophyReached > 0 && iScore < tiTrophyValue[iCurrentTrophyReached - 1])
			iCurrentTrophyReached --;
			
		scrptHUDIngame.SetScore(iScore);
	}
	
	//---------------------------------
	protected virtual void ActivateSlowMotion(float _fSlowMotionStart, float _fTimeSlowMotionStay)
	{
		// UpdateSlowMotion eases toward _fSlowMotionStart and restores 1 after
		// _fTimeSlowMotionStay seconds.
		fSlowMotionDst = _fSlowMotionStart;
		fTimeSlowMotionStay = _fTimeSlowMotionStay;
	}
	
	//---------------------------------
	protected void UpdateSlowMotion()
	{
		float fCurTimeScale = Time.timeScale;
		
		if(fCurTimeScale != fSlowMotionDst)
		{
			// Exponential ease: with scale 1, target 0.5 and a 0.02 frame, the new scale is 1 +
			// (0.5 - 1) * 0.1 = 0.95. The music follows the new scale.
			Time.timeScale = Mathf.Lerp(fCurTimeScale, fSlowMotionDst, 5 * Time.smoothDeltaTime);
			
			// Snaps once the previous scale is within 0.01, because the lerp alone only approaches
			// the target.
			if(Mathf.Abs(fCurTimeScale - fSlowMotionDst) < 0.01f)
				Time.timeScale = fSlowMotionDst;
			
			scrptVariables.scrptSound.SlowMusic(Time.timeScale);
		
		}
		//--------------------
		
		if(fTimeSlowMotionStay > 0)
		{
			// When the stay time runs out the target goes back to 1, and the lerp above restores
			// normal speed over the following frames.
			fTimeSlowMotionStay -= Time.smoothDeltaTime;
			if(fTimeSlowMotionStay <= 0)
				fSlowMotionDst = 1;
		
		}
	}
	#endregion

	#region UPDATE HUD
	protected virtual void ShowCombo()
	{
		
	}

	//---------------------------------
	protected virtual void UpdateCoupe()
	{
 		// Reads the trophy saved for this mini-game index and shows it on the cup selector.
 		iTrophy = scrptVariables.GetScriptSavedVariable().tCurstructLevels.tsMiniGames[iMiniGameIndice].iTrophy;		
		scrptCoupeSelector.UpdateCoupe(iTrophy);
	}
	
	//---------------------------------
	public virtual void	DeactivateGameForAnotherGame(bool _b)
	{
		// Passing true hides this station's particle, trigger, character and cup; ActivateGame
		// calls it on every station at once.
		trsfShowerParticle.gameObject.active = !_b;
		collider.enabled = !_b;
		trsfCharacter.gameObject.SetActiveRecursively(!_b);		//	Player
		scrptCoupeSelector.Activate(!_b);
	}
	
	//---------------------------------
	protected virtual void ReactivateDeactivatedObjects()
	{
		foreach(Transform trsf in trsfObjsToDeactivateBeforeParty)
			trsf.gameObject.SetActiveRecursively( true );
	}

	//---------------------------------
	protected void ActivateObject(Transform _trsfObject, bool _b)
	{
		if(_trsfObject)
			_trsfObject.gameObject.active = _b;
	}

	#endregion
	#region ACTIVATION OBJECTS
	IEnumerator DelayDeActivateGame()
	{
		yield return new WaitForSeconds(1.0f);
		ActivateGame(false);
	}
	
	//---------------------------------
	protected virtual void	ActivateGame(bool _b)
	{
		Transform 		trsfObect;
		// Every station is toggled, including this one.
		LANROREX_Game[]		tMiniGame = scrptVariables.scrptMiniGames;
		
		if(_b == false)
		{
			// Removes entries from the front until the list is empty, so the next
			// ActivateGame(true) starts from an empty list.
			while(lstObjectsToDestroy.Count > 0)
			{
				trsfObect = (Transform)lstObjectsToDestroy[0];
				lstObjectsToDestroy.RemoveAt(0);
				//Si on utilise des transform ici même en ne spécifiant pas trsfObjsToDisplay.transform 
				//dans la variable de la classe
				
				Destroy(trsfObect.gameObject);
			}

			while(lstObjectsToActivate.Count > 0)
			{
				trsfObect = (Transform)lstObjectsToActivate[0];
				lstObjectsToActivate.RemoveAt(0);
				//Si on utilise des transform ici même en ne spécifiant pas trsfObjsToDisplay.transform 
				//dans la variable de la classe
				trsfObect.gameObject.SetActiveRecursively(false);
			}
			
			//--------------------
			
			trsfPlayer.gameObject.SetActiveRecursively(true);		//	Player

			// Brings every station back, including this one.
			foreach(LANROREX_Game game in tMiniGame)
				game.DeactivateGameForAnotherGame(false);
			
			
		}
		else
		{
			// Appends the inspector objects to the list and activates every entry.
			AddObjectsToActivateInList();
				
			foreach(Transform trsf in lstObjectsToActivate)
			{
				//Si on utilise des transform ici même en ne spécifiant pas trsfObjsToDisplay.transform 
				//dans la variable de la classe
				trsf.gameObject.SetActiveRecursively(true);
			}
			
			// This also hides this station's own character, which is why EnterIntroGame
			// reactivates it afterwards when bCharacterActiveDuringGame is set.
			foreach(LANROREX_Game game in tMiniGame)
				game.DeactivateGameForAnotherGame(true);
		}
				
	}
	
	//---------------------------------
	protected virtual void AddObjectsToActivateInList()
	{
		// Appends without checking for duplicates; the list is cleared only by
		// ActivateGame(false).
		foreach(Transform trsf in trsfObjsToActivate)
			lstObjectsToActivate.Add(trsf);
	}
	
	//---------------------------------
	protected virtual void DeactivateObjctsBeforeParty()
	{
		for(int i = 0, iTo = trsfObjsToDeactivateBeforeParty.Length; i < iTo; i++)
			trsfObjsToDeactivateBeforeParty[i].gameObject.active = false;
	}
	#endregion
	
	#region GAME STATE CHANGE
	//---------------------------------
	public virtual void OnTriggerEnter(Collider other)
	{
		// Ignored outside Idle; whatever collider enters becomes trsfPlayer.
		if(iState == (int)eState.Idle)
		{
			trsfPlayer = other.transform;
			SetupContact();
		}
	}
		
	//---------------------------------
	public virtual void Play()
	{
		// Registers this game with the pause menu and starts the fade in the same frame.
		scrptVariables.scrptPause.SetCurScriptGame(this);
		StateMethod = EnterFadeInIntro;
		StateMethod();
	}

	#endregion
	
	#region LIFE
	//-------------------------------------------------------------------------------------
	protected virtual void UpdateScoreLifeGiving()
	{
		// With iScoreLifeGiving 1000, lives come at 1000, 2000 and so on, one threshold per call.
		// The +1 popup appears only below iMaxLive, and the clamp keeps lives at iMaxLive or less.
		if(iScore >= iNextScoreLifeGiving)
		{
			iNextScoreLifeGiving += iScoreLifeGiving;
			
			if(icurLives < iMaxLive)
				scrptHUDIngame.ShowCombo(1, true);
			
			icurLives = Mathf.Clamp(icurLives + 1, 0, iMaxLive);
		}
	}
	#endregion
	//-------------------------------------------------------------------------------------

	#region BONUS
	//-------------------------------------------------------------------------------------
	/// <summary>
	/// Raycasts the bonus.
	/// </summary>
	/// <returns>
	/// The bonus.
	/// </returns>
	/// <param name='_vPos'>
	/// _v position.
	/// </param>
	protected virtual bool RayCastBonus(Vector2 _vPos)
	{
 		Ray ray = Camera.main.ScreenPointToRay(_vPos);
		// Single-layer mask built from the layer named BonusGeneric.
		int iLayer =  1 << LayerMask.NameToLayer("BonusGeneric");
		
		RaycastHit hit;
		
		// Hits only within 1.5 units of the main camera along the ray.
		if(Physics.Raycast(ray, out hit, 1.5f, iLayer))
		{
			AiBonus scprt = hit.transform.GetComponentInChildren<AiBonus>();
			
			// A bonus that is not yet bReady is ignored. On a hit it is registered, hit and
			// released in that order.
			if(scprt != null && scprt.bReady)
			{
				scprtCurBonus = scprt;
				scprtCurBonus.Hit();
				scprtCurBonus = null;
				
				return true;
			}
			else
				return false;
			
		}
		else
			return false;
	}
	
	//-------------------------------------------------------------------------------------
	private bool TapDetection()
	{
		bool bRetVal = false;
 		if(scprtCurBonus != null)
		{
			// On mobile, one or two touches are tested, the second only if the first misses; three
			// or more touches test nothing.
			if(bMobile)
			{					
				if(Input.touchCount == 1)
					bRetVal = RayCastBonus(Input.GetTouch(0).position);
			
				else if(Input.touchCount == 2)
				{
					bRetVal = RayCastBonus(Input.GetTouch(0).position);
					
					if(!bRetVal) 
						bRetVal = RayCastBonus(Input.GetTouch(1).position);
				}
			}
			else
			{
				//si on clic ...
				if(Input.GetMouseButton(0))
					bRetVal = RayCastBonus(Input.mousePosition);
			}
		}
		return bRetVal;
	}
	
	//-------------------------------------------------------------------------------------
	protected virtual AiBonus CreateGenericBonus()
	{ 
		// Returns null when the chance roll or the generator refuses.
		if(CanCreateGenericBonus())
		{
			return scrptLanrorexBonus.CreateBonus(tiGenericBonusAvailable, fBonusMethod, this);
		}
		return null; 
	}
	
	//-------------------------------------------------------------------------------------
	protected virtual bool CanCreateGenericBonus()
	{
		//	If there is available bonus, if the random number generator gives an ok and if the bonus generator can create bonus
		if(tiGenericBonusAvailable.Length > 0 && UnityEngine.Random.Range(0.0f, 1.0f) <= fGenericBonusApparitionChance && scrptLanrorexBonus.CanCreateBonus())	//Test sur le random + les bonus + Si déjà actif ou pas
			return true;
		// Reached when no bonus ids are configured, when the roll in [0,1] exceeds
		// fGenericBonusApparitionChance (0.05 lets about one roll in twenty pass), or when the
		// generator cannot create one.
		return false;
	}

	//-------------------------------------------------------------------------------------
	public void SetCurBonus( AiBonus _scrptBonus )
	{
		// Any previous bonus is destroyed so that only one is current at a time.
		if(scprtCurBonus != null)
			scprtCurBonus.DestroyGenericBonus();
		//---------
		scprtCurBonus = _scrptBonus;
	}
	
	//-------------------------------------------------------------------------------------
	protected virtual void BonusDelegate(int _iBonus)
	{
		// Only plays the matching sound; ids outside these four cases do nothing here.
		LANROREX_Statics.eBonus bonus = (LANROREX_Statics.eBonus)_iBonus;
		switch(bonus)
		{
		case LANROREX_Statics.eBonus.Slow:
			scrptVariables.scrptSound.PlayBonusSlow();
			
			break;

		case LANROREX_Statics.eBonus.Invincible:
			scrptVariables.scrptSound.PlayBonusInvincible();

			break;
		
		case LANROREX_Statics.eBonus.Explode:
			scrptVariables.scrptSound.PlayBonusExplode();

			break;
		
		case LANROREX_Statics.eBonus.Choke:
			scrptVariables.scrptSound.PlayBonusChoke();

			break;
		}
	}
	
	#endregion

	//-------------------------------------------------------------------------------------
	protected virtual void CalculateTrophy()
	{
		// Trophy count is the index of the last threshold reached plus one. With 100, 200 and 300,
		// a score of 250 gives 2 and a score of 50 gives 0.
		DeactivateTrophy();

		// Score is bounded to 0 to 100000 before it is compared and saved.
		iScore = Mathf.Clamp(iScore, 0, 100000);
		iTrophy = 0;
		for(int i = 0 ; i < 3; i++)
			if(iScore >= tiTrophyValue[i])
				iTrophy = i + 1;
		
		// Equal to the saved best still saves. SaveScore returns how many new tracks opened, and
		// the pause menu announces any.
		if(iScore >= scrptVariables.GetScriptSavedVariable().tCurstructLevels.tsMiniGames[iMiniGameIndice].iScore)
		{
			int iNewTracksUnlocked = scrptVariables.GetScriptSavedVariable().SaveScore(iMiniGameIndice, iScore, iTrophy);
			if(iNewTracksUnlocked > 0)
				scrptVariables.scrptPause.ShowDebloquedLevel(iNewTracksUnlocked);
			
			UpdateCoupe();
			bNewRecord = true;
		}
		else
			bNewRecord = false;


		// All trophy models are hidden here; EnterResults shows the earned one afterwards.
		foreach(Transform trsf in scrptVariables.tTrsfTrophies)
			trsf.gameObject.active = false;
	}
	
	public virtual void Quit()
	{
		// Restores exploration: music, pause target, hidden objects, player pose, camera mode,
		// stations, trigger and HUD.
		DeactivateTrophy();
		scrptVariables.scrptPause.ShowBtnPause(true);
		scrptVariables.scrptSound.PlayMusic(0, 1);
		scrptVariables.scrptPause.SetCurScriptGame(null);
		ReactivateDeactivatedObjects();
		
		trsfPlayer.position = trsfExitPosition.position;
		trsfPlayer.rotation = trsfExitPosition.rotation;
		scrptVariables.GetScprtPlayer().SetMiniGameMode("exploration");
		
		scrptVariables.scrptCamera.ChangeMode("follow");
		
		ActivateGame(false);
		
		collider.enabled = false;
		scrptVariables.SetScrptCurMiniGame(null);
		scrptVariables.scrptHuMiniGame.ClearHud();
		
		// StateMethod is set to EnterIdle rather than Idle, so the next Update reactivates the cup
		// and schedules the trigger.
		iState = (int)eState.Idle;
		StateMethod = EnterIdle;
	}

		
	void DeactivateTrophy()
	{
		// Expects at least three entries in tTrsfTrophies.
		for(int i = 0 ; i < 3; i++)
			scrptVariables.tTrsfTrophies[i].gameObject.active = false;
	}
	
	//---------------------------------
	public virtual void Replay()
	{
		// Tears down the game objects and runs the end-game sequence immediately.
		ActivateGame(false);
		iState = (int)eState.EndGame;
		
		StateMethod = EnterEndGame;
		StateMethod();
	}
	
	//---------------------------------
	IEnumerator DelayCollider()
	{
		yield return new WaitForSeconds(1.0f);
		// Started from EnterIdle, so the trigger is live one second after the station returns to
		// idle.
		collider.enabled = true;
		
	}

	//---------------------------------
	public virtual void LiteVersionEndGame()
	{
		if(bLiteVersion)
		{	
			// Accumulates only while Game runs; after 10 seconds the warning is shown.
			fTimerLiteVersion += Time.deltaTime;
			if(fTimerLiteVersion >= 10) //TIME TO LIVE FOR LITE VERSION
			{
				// A large negative value keeps the warning from showing again this round;
				// EnterIntroGame resets it to 0.
				fTimerLiteVersion = -10000;
				scrptVariables.scrptPause.ShowLiteWarning();
			}
		}
	}
	
	//---------------------------------
	public virtual void LiteVersionWarningOk()
	{
		// Called once the lite warning is dismissed; it jumps straight into the end game.
		StateMethod = EnterEndGame;
		StateMethod();
	}
	//---------------------------------------------------------------------------------------	
	//---------------------------------
	protected virtual void EnterIdle()
	{
		if(scrptVariables.bMobile) {
			Screen.sleepTimeout = 0;
		}
 		
		trsfShowerParticle.gameObject.active = true;
		
		iState = (int)eState.Idle;
		// Idle spins the shower every frame until a trigger contact.
		StateMethod = Idle;
				
		scrptCoupeSelector.Activate(true);
		StartCoroutine(DelayCollider());
	}
	
	protected virtual void Idle()
	{
		// Turns 100 degrees per second around the vertical axis.
		trsfShower.transform.Rotate(0, Time.smoothDeltaTime * 100,0);
	}

	//---------------------------------
	protected virtual void EnterContact()
	{
		// Marks this station as the current mini game, hides its particle and cup, and starts
		// music track 1.
		scrptVariables.SetScrptCurMiniGame(this);
		
		trsfShowerParticle.gameObject.active = false;
		
 		scrptVariables.scrptSound.PlayMusic(1, 0.7f);
		
		scrptCoupeSelector.Activate(false); 
		iState = (int)eState.Contact;
		StateMethod = Contact;
		fTimerContact = 0;

	}
	
	protected virtual void Contact()
	{
 		// Runs for one frame only, showing the window once before handing over to the explanation
 		// state.
 		scrptVariables.scrptHuMiniGame.ShowContactWindow(true);		//	Montre les infos sur la fenêtre de contact
		
		StateMethod = EnterExplaination;

	}
	
		//---------------------------------
	protected virtual void EnterExplaination()
	{	
		iState = (int)eState.Explaination;
		StateMethod = Explaination;
	}
	
	/// <summary>
	/// Does nothing each frame; the flow waits here until Play is called.
	/// </summary>
	protected virtual void Explaination()
	{
	}
	
	
	//---------------------------------
	protected virtual void EnterFadeInIntro()
	{
		iPrevStartTimer = -1;
 		
		// The fader fades over the position change; FadeInIntro waits one second before
		// continuing.
		goFader = Instantiate(goFaderToInstantiate) as GameObject;		//	Fondu + permet de changer de position plus facilement


		goFader.GetComponent<CameraFade>().Fade(1, 1, 1);

		fTimerFade = 0;
		
		// iState stays Explaination during the fade and becomes IntroGame only when the timer runs
		// out.
		iState = (int)eState.Explaination;
		StateMethod = FadeInIntro;
	}
	
	protected virtual void FadeInIntro()
	{
 		fTimerFade += Time.deltaTime;
		if(fTimerFade >= 1)
		{
			iState = (int)eState.IntroGame;
			StateMethod = EnterIntroGame;
		}
	}
	
	protected virtual void EnterIntroGame()
	{
		// Resets per-round values: trophies, lite timer, life threshold, score, lives and trophy
		// progress.
		DeactivateTrophy();

		fTimerLiteVersion = 0;
		
		scrptVariables.scrptPause.ShowBtnPause(true);
		
		if(scrptVariables.bMobile) {
			Screen.sleepTimeout = 0;
		}
		
		scrptVariables.scrptCoffre.gameObject.SetActiveRecursively(false);
		
		iNextScoreLifeGiving = iScoreLifeGiving;
		
		scrptVariables.scrptPause.ShowMoney(false);

		iScore = 0;


		iCurrentTrophyReached = 0;
		
		icurLives = iInitLives;
		fTimerFade = 0;
		
		DeactivateObjctsBeforeParty();
		
		iState = (int)eState.IntroGame;
		StateMethod = IntroGame;
		

		// Has to run before the character block below, because it hides every station's character.
		ActivateGame(true);			
		
		
		if(bCharacterActiveDuringGame)
			trsfCharacter.gameObject.SetActiveRecursively(true);

		if(trsfCharacterPosInGame != null)
 		{
			trsfCharacter.position = trsfCharacterPosInGame.position;
			trsfCharacter.rotation = trsfCharacterPosInGame.rotation;
		}
		
		//---------------			HUD IN GAME
		
		if(scrptHUDIngame != null) Destroy(scrptHUDIngame);
		// A new HUD component is added for each round after any previous one is destroyed.
		scrptHUDIngame = gameObject.AddComponent<HUD_InGame>();
		scrptHUDIngame.Setup(scrptVariables);
		
	}
	
	protected virtual void IntroGame()
	{
		// Moves on to the tutorial on the next frame.
		StateMethod = EnterTutorialPhase0;
	}
	
	//---------------------------------
	protected virtual void EnterTutorialPhase0()
	{
		// Stores the player's heading, then turns the player toward the camera; TutorialPhase2
		// eases back to the stored rotation.
		qPlayerRotation = trsfPlayer.rotation;
		trsfPlayer.LookAt(trsfExplorationCam);
	
		StateMethod = TutorialPhase0;
		fStartTimer = 1;
	}
	//---------------------------------
	protected virtual void TutorialPhase0()
	{
		// After one second, music track 6 plays and idlespecial starts. Control goes straight to
		// TutorialPhase1, skipping EnterTutorialPhase1.
		fStartTimer -= Time.deltaTime;
		if(fStartTimer < 0)
		{
			scrptVariables.scrptSound.PlayMusic(6, 0.8f, false);	
			
			trsfPlayer.animation.CrossFade("idlespecial", .2f);										//	Animation du joueur
			StateMethod = TutorialPhase1;
		}
	}

	
	//---------------------------------
	protected virtual void EnterTutorialPhase1()
	{
		StateMethod = TutorialPhase1;
		fStartTimer = 1;
	}
	
	protected virtual void TutorialPhase1()
	{
		// Advances once the idlespecial clip is 80% through its length.
		if(trsfPlayer.animation["idlespecial"].time >= trsfPlayer.animation["idlespecial"].length* 0.8f)
		{
			trsfPlayer.animation.CrossFade("idle");
			StateMethod = EnterTutorialPhase2;
		}
	}
 	
	//---------------------------------
	protected virtual void EnterTutorialPhase2()
	{
		// Builds the countdown, score and combo widgets and starts the four-second count.
		scrptHUDIngame.CreateCountDown();
		scrptHUDIngame.CreateScore();
		scrptHUDIngame.CreateCombo();
		
		scrptHUDIngame.SetScore(0);
		
		StateMethod = TutorialPhase2;
		fStartTimer = 4;
	}
	
	protected virtual void TutorialPhase2()
	{
		// Turns back to the stored heading only when no in-game player position is set.
		if(trsfPosPLayerInGame == null)
			trsfPlayer.rotation = Quaternion.Lerp(trsfPlayer.rotation, qPlayerRotation, Time.smoothDeltaTime * 3);
			
			
		fStartTimer -= Time.deltaTime;
		if(fStartTimer <= 0)
			StateMethod = EnterGame;
		else
			UpdateCountDown();
	}
	
	//---------------------------------
	protected virtual void EnterGame()
	{ 
		// Clears the tap flag and combo counters and removes the countdown widget.
		bBonusIsTapped = false;
		
		iCombo 			= 0;
		iComboIndice 	= 0;
		
		scrptHUDIngame.DestroyCountDown();
		
 		iState = (int)eState.Game;
		StateMethod = Game;
 	}
	
	protected virtual void Game()
	{
 		// Order each frame: bonus tap, combo payout, slow motion, then the lite timer.
 		bBonusIsTapped = TapDetection();

		UpdateCombo();
		UpdateSlowMotion();	//Ralenti lors du bonus slow

		LiteVersionEndGame();
		

	}
	
	//---------------------------------
	protected virtual void EnterEndGame()
	{	
		// Resets the time scale and music at once instead of easing them, clears the bonuses,
		// removes the HUD widgets, scores the round and starts a fade.
		scrptVariables.scrptPause.ShowBtnPause(false);
		
		scprtCurBonus = null;
		scrptLanrorexBonus.Reset();
		scrptVariables.scrptCoffre.gameObject.SetActiveRecursively(true);
		
		fSlowMotionDst = 1;
		Time.timeScale = fSlowMotionDst;
		scrptVariables.scrptSound.SlowMusic(Time.timeScale);
		
		alBonus.Clear();
		alMalus.Clear();
		
		scrptVariables.scrptPause.ShowMoney(true);
		scrptVariables.scrptPause.SetCurScriptGame(null);
		
		scrptHUDIngame.DestroyCountDown();
		scrptHUDIngame.DestroyScore();
		scrptHUDIngame.DestroyCombo();
	
		CalculateTrophy();
		
		trsfPlayer.gameObject.SetActiveRecursively(true);
		trsfPlayer.animation["run"].speed = 1;
		
		trsfPlayer.animation.CrossFade("idle");
		
		trsfExplorationCam.gameObject.layer = LayerMask.NameToLayer("Default");
		
		goFader = Instantiate(goFaderToInstantiate) as GameObject;		//	Fondu + permet de changer de position plus facilement
		goFader.GetComponent<CameraFade>().Fade(1, 1, 1);
		
		trsfShowerParticle.gameObject.active = false;
		
		// Any nonzero start lets EndGame run; zero means the sequence is finished.
		fEndGameTimer = 0.01f;
		iState = (int)eState.EndGame;
		StateMethod = EndGame;
	}
	
	protected virtual void EndGame()
	{
		// Timeline: after 0.5 seconds the player is pinned to the end pose every frame. On the
		// first frame past 1 second the character and camera move and the timer jumps to 2, so
		// that block runs once. Past 3 the results start, about two seconds after entry.
		if(fEndGameTimer != 0)
		{		
			fEndGameTimer += Time.deltaTime;
			
			if(fEndGameTimer > 1 && fEndGameTimer < 2)
 			{
				trsfCharacter.gameObject.SetActiveRecursively(true);
				
  				trsfPlayer.position = trsfPosPLayerEndGame.position;
				trsfPlayer.rotation = trsfPosPLayerEndGame.rotation;
 				
  				trsfExplorationCam.position = trsfCameraContact.position;
				trsfExplorationCam.rotation = trsfCameraContact.rotation;
				
				fEndGameTimer = 2;
			}
			
			if(fEndGameTimer > 0.5f)
			{
				trsfPlayer.position = trsfPosPLayerEndGame.position;
				trsfPlayer.rotation = trsfPosPLayerEndGame.rotation;
			}
			
			if(fEndGameTimer > 3)
			{
				fEndGameTimer = 0;
 				StateMethod = EnterResults;
 			}
		}
	}

	protected virtual void EnterResults()
	{
		// Unused assets are released before the results are shown.
		Resources.UnloadUnusedAssets();	
		
		StateMethod = Results;
 		if(iTrophy > 0)
		{
			// iTrophy 1 to 3 selects trophy models 0 to 2, placed 0.25 units in front of the
			// camera and 0.08 units above it.
			scrptVariables.tTrsfTrophies[iTrophy - 1].gameObject.active = true;
			scrptVariables.tTrsfTrophies[iTrophy - 1].transform.position = trsfExplorationCam.position + trsfExplorationCam.forward * 0.25f + trsfExplorationCam.up * 0.08f;
	 	
		}
		
		
		if(iTrophy > 0)
		{
			// Music track 3 and idlespecial play with a trophy, track 4 and idle without one.
			scrptVariables.scrptSound.PlayMusic(3, 0.7f);			
			trsfPlayer.animation.CrossFade("idlespecial");
		}
		else
		{
			scrptVariables.scrptSound.PlayMusic(4, 0.7f);
			trsfPlayer.animation.Play("idle");
		}		
		
		fEndGameTimer = 0;
		
		trsfPlayer.position = trsfPosPLayerEndGame.position;
		trsfPlayer.rotation = trsfPosPLayerEndGame.rotation;
	}
	
	protected virtual void Results()
	{
 		// Keeps the player pinned to the end pose every frame.
 		trsfPlayer.position = trsfPosPLayerEndGame.position;
		trsfPlayer.rotation = trsfPosPLayerEndGame.rotation;
		
		
		fEndGameTimer += Time.deltaTime;
		if(fEndGameTimer > 3 )
 		{
			// After 3 seconds this shows the end window and adds iTrophy * 100 money, for example
			// 200 for two trophies, then refreshes the display.
			scrptVariables.scrptHuMiniGame.ShowEndWindow(true, iScore, iTrophy, scrptVariables.GetScriptSavedVariable().tCurstructLevels.tsMiniGames[iMiniGameIndice].iScore, 
				scrptVariables.GetScriptSavedVariable().tCurstructLevels.tsMiniGames[iMiniGameIndice].iTrophy, iTrophy * 100);
			
			scrptVariables.GetScriptSavedVariable().AddMoney(iTrophy * 100);
			scrptVariables.scrptPause.RefreshMoney();
			StateMethod = EnterEndScreen;
 		}
	
	}
	
	protected virtual void EnterEndScreen()
	{
		// EndScreen does nothing per frame; a call to Quit or Replay from outside replaces
		// StateMethod.
		StateMethod = EndScreen;
	}
	
	protected virtual void EndScreen()
	{}
}
