/*
 * Runs the slingshot mini-game on LANROREX_Game's state flow. EnterIntroGame wires the camera
 * component, slingshot and stone in a fixed order. Game ends the round when lives reach zero, and
 * EnterEndGame tears the slingshot back down. Every shot costs a life, each broken plain box adds
 * 10 points and a combo step, and breaking them all forces lives to zero a second later. A
 * collected Invincible or Explode bonus becomes the next stone's star or bomb mode.
 */
using UnityEngine;
using System;

public class GAME_LancePierre : LANROREX_Game 
{
	public AiBonusSpawnerLancePierre scrptBonusSpawner;
	
	public Transform trsfVisee;
	public Transform trsfExplodedBoxToInstantiate;
	public Transform[] trsfDecor;
	
	public Transform trsfCameraTarget;
	public Transform trsfCameraTargetInit;
	
	public AiLancePierre scrptLancePierre;
	
	public Transform trsfBoxesParent;
	
	public AiPierre scrptPierre;
	
	private AiCameraLancePierre scrptCameraLancePierre;
	
	public Transform trsfCameraLooker;
	
	int iNbBoxes;
	
	bool bGameOver;
	float fGameOver;
	
	float fBonusApparitionTimer;
	float fBonusApparitionTimerMax;

	// Use this for initialization
	protected override void Start () 
	{
		base.Start();
	}
	
	// Update is called once per frame
	protected override void Update () 
	{
		base.Update();
	}
	
	protected override void SetupVariables()
	{
		base.SetupVariables();
		
		fBonusApparitionTimerMax = UnityEngine.Random.Range(5f, 8f);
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
		if(fBonusApparitionTimer > fBonusApparitionTimerMax)
		{
			fBonusApparitionTimer = 0;
			fBonusApparitionTimerMax = UnityEngine.Random.Range(5f, 8f);
			
			if(scrptBonusSpawner.IsDispatchBonusAvailable())
			{
				AiBonus scprtBonus = CreateGenericBonus();
				
				if(scprtBonus != null)
				{
					scrptBonusSpawner.DispatchBonus(scprtBonus, scrptVariables);
				}
			}
		}
	}
	
	// Delegate appelée lors de la collecte d'un bonus
	override protected void BonusDelegate(int _iBonus)
	{
		base.BonusDelegate(_iBonus);
		
		// Invincible queues star mode (1) and Explode queues bomb mode (2) for the next shot; Slow
		// and Choke do nothing here.
		LANROREX_Statics.eBonus eCurBonus = (LANROREX_Statics.eBonus) _iBonus;
		
		switch(eCurBonus)
		{
			case LANROREX_Statics.eBonus.Slow :
				
			break;
			
			case LANROREX_Statics.eBonus.Invincible :
				scrptLancePierre.NextBonus(1);
			break;
			
			case LANROREX_Statics.eBonus.Explode :
				scrptLancePierre.NextBonus(2);
			break;
			
			case LANROREX_Statics.eBonus.Choke :
				
			break;
		}
	}
	
	/// <summary>
	/// Puts the player 0.8 units in front of and 0.45 units left of the exploration camera, facing
	/// the same way.
	/// </summary>
	private void SetPlayerInGamePos()
	{
		trsfPlayer.position = trsfExplorationCam.position + trsfExplorationCam.forward * 0.8f - trsfExplorationCam.right * 0.45f;
		trsfPlayer.rotation = trsfExplorationCam.rotation;
	}
	

	/// <summary>
	/// true is a malus: a life is lost, clamped to 0..iMaxLive, and the combo resets. false is a
	/// broken box: iNbBoxes counts down from the plain-box total, and reaching zero starts the end
	/// delay in Game.
	/// </summary>
	public void EnemyWon(bool _b)
	{
		if(_b)
		{
			scrptVariables.scrptSound.PlayMalus();
			icurLives = Mathf.Clamp(icurLives - 1, 0, iMaxLive);
			iComboIndice = 0;
			iCombo = 0;
		}
		else
		{
			iNbBoxes--;
			iScore += 10;
			iCombo++;
		}
		
		if(iNbBoxes == 0)
		{
			bGameOver = true;
		}
		
		
		UpdateHudLives();
		UpdateScore();
	}
	
	/// <summary>
	/// Charged at the start of every shot from AiLancePierre.GameBegin, clamped so lives never drop
	/// below zero.
	/// </summary>
	public void Shoot()
	{
		icurLives = Mathf.Clamp(icurLives - 1, 0, iMaxLive);
		UpdateHudLives();
	}
	
	override protected void ActivateGame(bool _b)
	{
		base.ActivateGame(_b);
		
	}
	
	
	
	// overrides
	override protected void SetupContact()
	{
		base.SetupContact();
		
		
		scrptVariables.GetScprtPlayer().SetMiniGameMode("LancePierre");
	}
	
	
	override protected void EnterContact()
	{
		base.EnterContact();
	}
	
	
	override protected void Contact()
	{
		base.Contact();
	}
	
	override protected void EnterExplaination()
	{
		base.EnterExplaination();
	}
	
	
	override protected void Explaination()
	{
		base.Explaination();
	}
	
	
	/// <summary>
	/// Order matters. The camera component must exist before the slingshot's Setup and Init use it.
	/// Setup must precede Init and GetBoxCount. The stone's Setup reads the slingshot's axis after
	/// Init has re-parented it to the camera.
	/// </summary>
	override protected void EnterIntroGame()
	{
		fBonusApparitionTimer = 0;
		
		bGameOver = false;
		fGameOver = 0;
		
		// mise en place des cameras
		trsfExplorationCam.position = trsfCameraGame.position;
		trsfExplorationCam.rotation = trsfCameraGame.rotation;
		
		scrptCameraLancePierre = trsfExplorationCam.gameObject.AddComponent<AiCameraLancePierre>();
		scrptLancePierre.Setup(trsfExplorationCam.camera, bMobile, trsfExplodedBoxToInstantiate, this, trsfBoxesParent, trsfCameraLooker, scrptCameraLancePierre, BonusDelegate);
		scrptLancePierre.Init();
		iNbBoxes = scrptLancePierre.GetBoxCount();
		
		scrptPierre.Setup(scrptVariables, scrptLancePierre, bMobile);
		
		scrptCameraLancePierre.Setup(bMobile, trsfCameraTarget, trsfCameraTargetInit, trsfVisee, scrptPierre.transform);
		
		SetPlayerInGamePos();
		
		base.EnterIntroGame();
	}
	
	
	override protected void IntroGame()
	{
		base.IntroGame();
	}
	
	override protected void EnterTutorialPhase2()
	{
		base.EnterTutorialPhase2();
		
		SetupHud();
		UpdateHudLives();
	}
	
	
	override protected void EnterGame()
	{
		scrptVariables.scrptSound.PlayMusic(2, 0.6f);
		
		base.EnterGame();
	}
	
	/// <summary>
	/// Once every box is broken, fGameOver waits one second, then lives are forced to 0, so the
	/// check at the top enters EndGame on the next frame.
	/// </summary>
	override protected void Game()
	{
		base.Game();
		
		if(icurLives == 0)
		{
			StateMethod = EnterEndGame;
			StateMethod();
		}
		
		if(bGameOver)
		{
			fGameOver += Time.deltaTime;
			if(fGameOver > 1)
			{
				icurLives = 0;
			}
		}
	}
	
	/// <summary>
	/// Resets the slingshot before removing the camera component added in EnterIntroGame, so the
	/// next intro adds a fresh one.
	/// </summary>
	override protected void EnterEndGame()
	{
		scrptLancePierre.GameEnd();
		Destroy(trsfExplorationCam.gameObject.GetComponent<AiCameraLancePierre>());
		
		scrptHUDIngame.DestroyLives();
		
		base.EnterEndGame();
	}
	
	
	
	override protected void EndGame()
	{
		base.EndGame();
	}
}
