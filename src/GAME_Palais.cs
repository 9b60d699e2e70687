/*
 * Runs the paddle-and-puck mini game by overriding LANROREX_Game's phase hooks. Entering the intro
 * places the camera, sets up the pieces and seats the character on the enemy paddle. During the
 * game, each frame ends the match at zero lives, shakes the camera after a conceded goal and
 * spawns a bonus every 5 to 8 seconds. EnemyWon updates lives or score, resets the pieces and
 * restarts play half a second later.
 */
using UnityEngine;
using System.Collections;

public class GAME_Palais : LANROREX_Game 
{	
	public AiGoal 				scrptGoal;
	
	public AiBonusPalaisSpawner scrptBonusPalaisSpawner;

	public AiPlayerPalais 		scrptPlayerPalais;
	public AiPalais				scrptPalais;
	public AiEnemyPalais 		scrptEnemyPalais;
	
	public Transform			trsfPoint1;
	public Transform			trsfPoint2;
	public Transform			trsfMiddle1;
	public Transform			trsfMiddle2;
	
	public Transform			trsfPalaisSpawner;
	public Transform			trsfEnemyPalaisSpawner;
	public Transform			trsfPlayerPalaisSpawner;
	
	private float 				fBonusApparitionTimer;
	private float 				fBonusApparitionTimerMax;
	
	private float				fShake;
	
	
	private Vector3				vMargarethNormalPos;
	private Quaternion			qMargarethNormalRot;
	private Transform			trsfMargarethNormalParent;
	
	// Use this for initialization
	protected override void Start () 
	{
		// The character's pose and parent are saved before base.Start, so EnterEndGame can restore
		// them after the game reparents and scales it.
		vMargarethNormalPos = trsfCharacter.position;
		qMargarethNormalRot = trsfCharacter.rotation;
		trsfMargarethNormalParent = trsfCharacter.parent;
		
		base.Start();
	}
	
	// Update is called once per frame
	protected override void Update () 
	{
		base.Update();
	}
	
	protected override void SetupVariables()
	{
		fBonusApparitionTimerMax = Random.Range(5f,8f);
		
		base.SetupVariables();
	}
	
	protected override void SetupHud()
	{
		base.SetupHud();
		scrptHUDIngame.CreateLives();
	}
	
	private void UpdateHudLives()
	{
		scrptHUDIngame.SetLives(icurLives);
	}
	
	private void UpdateBonusCreation()
	{
		fBonusApparitionTimer += Time.deltaTime;
		// Each interval draws a new random length of 5 to 8 seconds; the timer resets even when no
		// bonus is spawned.
		if(fBonusApparitionTimer > fBonusApparitionTimerMax)
		{
			fBonusApparitionTimer = 0;
			fBonusApparitionTimerMax = Random.Range(5f,8f);
			if(scrptBonusPalaisSpawner.IsDispatchBonusAvailable())
			{
				AiBonus scrptNewBonus = CreateGenericBonus();
				if(scrptNewBonus != null)
				{
					scrptBonusPalaisSpawner.DispatchBonus(scrptNewBonus,scrptVariables);
					Transform		trsfNewParticle = Instantiate(scrptVariables.scrptParticles.trsfParticleHit, scrptNewBonus.transform.position, Quaternion.identity) as Transform;
				}
			}
		}
	}
	
	protected override void BonusDelegate(int _iBonus)
	{
		base.BonusDelegate(_iBonus);
		// Slow chokes the enemy paddle for five seconds, Invincible blocks scrptGoal for ten, and
		// Explode boosts the player's paddle for ten.
		LANROREX_Statics.eBonus	eChoice = (LANROREX_Statics.eBonus)_iBonus;
		switch(eChoice)
		{
			case LANROREX_Statics.eBonus.Slow:
			{
				scrptVariables.scrptSound.PlayBonus();
				scrptEnemyPalais.Chocke();
				Transform		trsfNewParticle = Instantiate(scrptVariables.scrptParticles.trsfParticleLightningBig, scrptEnemyPalais.transform.position, Quaternion.identity) as Transform;
				trsfNewParticle.parent = scrptEnemyPalais.transform;
			}
			break;
			case LANROREX_Statics.eBonus.Invincible:
			{
				scrptGoal.Block();
			}
			break;
			case LANROREX_Statics.eBonus.Explode:
			{
				scrptPlayerPalais.Boost(true);
			}
			break;
			// choke pas utilisé
			case LANROREX_Statics.eBonus.Choke:
			{
			}
			break;
		}
	}
	
	public void EnemyWon(bool _b)
	{
		// _b = true si l'ennemi a marqué en JdF
		if(_b)
		{
			scrptVariables.scrptSound.PlayMalus();
			fShake = 0.6f;
			// Lives are clamped at 0; with one life left, a goal drops them to 0 and Game then
			// ends the match.
			icurLives = Mathf.Clamp(icurLives - 1,0,iMaxLive);
			iComboIndice = 0;
			iCombo = 0;
		}
		else
		{
			// On affiche le "Goal"
			scrptHUDIngame.ShowGoal();
			
			// On lui file une vie si elle a eu assez de combo
			UpdateScoreLifeGiving();
			// UpdateScoreLifeGiving runs before iScore and iCombo are incremented, so it sees
			// their values from before this goal.
			iScore++;
			iCombo++;
		}
		
		// On met a jour le score
		// On met à jour les vies
		UpdateHudLives();
		UpdateScore();
		
		// On relance le jeu
		Reinit();
	}
	
	private void Reinit()
	{
		// After this reset, the enemy goes straight back to play, while the player paddle waits
		// for DelayGameBegin half a second later.
		scrptPalais.transform.position = trsfPalaisSpawner.position;
		scrptPlayerPalais.transform.position = trsfPlayerPalaisSpawner.position;
		scrptEnemyPalais.transform.position = trsfEnemyPalaisSpawner.position;
		
		scrptPlayerPalais.ReInit();
		scrptEnemyPalais.ReInit();
		scrptPalais.ReInit();
		
		StartCoroutine(this.DelayGameBegin());
	}
	
	private void SetupPalais()
	{
		// Pieces are activated and positioned before their Setup calls, so the player paddle
		// records these spawn positions.
		ActivateElements(true);
		scrptPalais.transform.position = trsfPalaisSpawner.position;
		scrptPlayerPalais.transform.position = trsfPlayerPalaisSpawner.position;
		scrptEnemyPalais.transform.position = trsfEnemyPalaisSpawner.position;
		
		scrptPlayerPalais.Setup(scrptPalais,bMobile,trsfExplorationCam.camera,scrptVariables.scrptSound);
		scrptEnemyPalais.Setup(scrptPalais,trsfPoint1,trsfPoint2,scrptVariables.scrptSound);
		scrptGoal.Setup();
		scrptPalais.Setup(scrptVariables.scrptSound);
	}
	
	private void ActivateElements(bool _b)
	{
		scrptEnemyPalais.transform.gameObject.active = _b;
		scrptPlayerPalais.transform.gameObject.active = _b;
		scrptGoal.transform.gameObject.active = _b;
		scrptPalais.transform.gameObject.active = _b;
	}
	
	private IEnumerator DelayGameBegin()
	{
		yield return new WaitForSeconds(0.5f);
		scrptPlayerPalais.GameBegin();
		scrptEnemyPalais.GameBegin();
	}
	
	private void SetPlayerInGamePos()
	{
		trsfPlayer.position = trsfExplorationCam.position + trsfExplorationCam.forward * 0.8f - trsfExplorationCam.right * 0.45f;
		trsfPlayer.rotation = trsfExplorationCam.rotation;
		
		// The character rides the enemy paddle: raised 0.6 above it, facing the camera, parented
		// and scaled by 6.
		trsfCharacter.position = scrptEnemyPalais.transform.position + new Vector3(0,0.6f,0);
		trsfCharacter.LookAt(trsfExplorationCam.position);
		trsfCharacter.parent = scrptEnemyPalais.transform;
		trsfCharacter.localScale = new Vector3(6,6,6);
	}
	
	protected override void ActivateGame(bool _b)
	{
		base.ActivateGame(_b);
	}
	
	protected override void SetupContact()
	{
		base.SetupContact();
		scrptVariables.GetScprtPlayer().SetMiniGameMode("Palais");
	}
	
	protected override void EnterContact()
	{
		base.EnterContact();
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
		scrptVariables.scrptSound.CreateSoundsForPaletGame(true);
		
		fBonusApparitionTimer = 0;
		fShake = 0;
		trsfExplorationCam.position = trsfCameraGame.position;
		trsfExplorationCam.rotation = trsfCameraGame.rotation;
		
		SetupPalais();
		SetPlayerInGamePos();
		// Here GameBegin is immediate; after a goal it comes with the half-second delay.
		scrptPlayerPalais.GameBegin();
		scrptEnemyPalais.GameBegin();
			
		base.EnterIntroGame();
	}
	
	protected override void IntroGame()
	{
		base.IntroGame();
	}
	
	protected override void EnterTutorialPhase2()
	{
		base.EnterTutorialPhase2();
		
		SetupHud();
		UpdateHudLives();
	}
	
	protected override void EnterGame()
	{
		scrptVariables.scrptSound.PlayMusic(2,0.6f);
		
		base.EnterGame();
	}
	
	protected override void Game()
	{
		base.Game();
		
		if(icurLives == 0)
		{
			StateMethod = this.EnterEndGame;
			StateMethod();
		}
		
		// The 0.6 set by a conceded goal jitters the camera by up to half a degree per axis each
		// frame. When it runs out, the camera snaps back to the game rotation.
		if(fShake > 0)
		{
			fShake -= Time.deltaTime;
			trsfExplorationCam.Rotate(Random.Range(-0.5f,0.5f),Random.Range(-0.5f,0.5f),Random.Range(-0.5f,0.5f));
		}else{trsfExplorationCam.rotation = trsfCameraGame.rotation;}
		UpdateBonusCreation();
	}
	
	protected override void EnterEndGame()
	{
		// Hides the pieces, then restores the character's saved parent, scale, position and
		// rotation.
		ActivateElements(false);
		
		trsfCharacter.parent = trsfMargarethNormalParent;
		trsfCharacter.localScale = new Vector3(1.5f,1.5f,1.5f);
		trsfCharacter.position = vMargarethNormalPos;
		trsfCharacter.rotation = qMargarethNormalRot;
		
		scrptVariables.scrptSound.CreateSoundsForPaletGame(false);
		scrptHUDIngame.DestroyLives();
		
		base.EnterEndGame();
	}
	
	protected override void EndGame()
	{
		base.EndGame();
	}
}
