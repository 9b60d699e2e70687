/*
 * Controls the 123Soleil minigame on top of the LANROREX_Game state machine, whose Enter and
 * per-frame methods it overrides. Entering the intro sets up the camera and moves the main
 * character to the count-man spot as an AiCountMan. It also chooses two competitors, adds
 * Ai123Soleil to them and to the player, registers pausable sounds, and places everyone. EnterGame
 * starts the count man and all racers, and Game copies the player's score into the HUD each frame.
 * SomeOneWon stops the racers, plays the win animation and music, and two seconds later enters the
 * end state unless Replay was called. EnterEndGame unregisters the sounds, deactivates the
 * objects, removes the added components and restores the main character.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class GAME_123Soleil : LANROREX_Game
{
	public GameObject goSoundWalk;
	public GameObject goSoundUTurn;
	public GameObject goSoundDetect;
	public GameObject goSoundGoBack;
	
    public Transform[] trsfInitPos;
    public Transform trsfPlayerInitPos;
    public Transform trsfCountMan;
    public Transform[] trsfConcurrents;
    public float fPlayersSpeed;
    public float fConcurrentSpeed;
	public AiFeu scrptFeu;
    private AiCountMan scrptCountMan;
    private Ai123Soleil[] scrpts123Soleil;
    private Transform[] trsfPlayers;
    private AiCamera123Soleil scrptCamera;
    private Ai123Soleil scrptAi123Soleil;
    private Vector3 vInitPostLulu;
    private Quaternion qInitRotLulu;
    private Transform[] trsfCurConcurrents;
	
	private Transform trsf123Go;
	private Transform trsf123Stop;
	
	
	
	/// <summary>
	/// Set by Replay and cleared on each intro, so the delayed win coroutine does not enter the end
	/// state after a replay.
	/// </summary>
	private bool bGameQuit;
	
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
	
	
	
    private void CreatePlayers()
    {
        // By default the first two entries of trsfConcurrents compete, and the third entry is a
        // spare.
        trsfCurConcurrents = new Transform[2];
        trsfCurConcurrents[0] = trsfConcurrents[0];
        trsfCurConcurrents[1] = trsfConcurrents[1];
		
        int iIndex = scrptVariables.GetScriptSavedVariable().tCurstructCharacters.iIndice;
        // The selected character index is compared as text with the competitor object names. For
        // example, with index 4 and trsfConcurrents[1] named "4", slot 1 is swapped for
        // trsfConcurrents[2], so the player's own character never appears as a competitor.
        if (iIndex.ToString() == trsfConcurrents[0].name)
        {
            trsfCurConcurrents[0] = trsfConcurrents[2];

        }
        else
			if (iIndex.ToString() == trsfConcurrents[1].name)
            {
                trsfCurConcurrents[1] = trsfConcurrents[2];
            }
		
		
		
        // The character's original pose is saved here; EnterEndGame puts it back after the
        // character has served as the count man.
        vInitPostLulu = trsfCharacter.position;
        qInitRotLulu = trsfCharacter.rotation;
		
        trsfCharacter.position = trsfCountMan.position;
        trsfCharacter.rotation = trsfCountMan.rotation;
        scrptCountMan = trsfCharacter.gameObject.AddComponent<AiCountMan>();
        scrptCountMan.InitCountMan(this,goSoundUTurn,goSoundDetect,scrptFeu);
        scrptVariables.scrptSound.AddSoundPausable("countmanuturn",goSoundUTurn.audio);
        scrptVariables.scrptSound.AddSoundPausable("countmandetect",goSoundDetect.audio);
		
		
        // The spare is excluded from the count. With three entries there are two competitors, and
        // trsfPlayers holds three transforms with the player last.
        int iNumConcurrents = trsfConcurrents.Length - 1;
        this.trsfPlayers = new Transform[iNumConcurrents + 1];
        this.scrpts123Soleil = new Ai123Soleil[iNumConcurrents];
		
        for (int iIndice = 0; iIndice < iNumConcurrents; iIndice++)
        {
            trsfCurConcurrents[iIndice].position = trsfInitPos[iIndice].position;
            trsfCurConcurrents[iIndice].rotation = trsfInitPos[iIndice].rotation;
            trsfCurConcurrents[iIndice].gameObject.SetActiveRecursively(true);
			
			
			
            trsfCurConcurrents[iIndice].gameObject.AddComponent<Ai123Soleil>();

            trsfPlayers[iIndice] = trsfCurConcurrents[iIndice];
			
            scrpts123Soleil[iIndice] = trsfPlayers[iIndice].gameObject.GetComponent<Ai123Soleil>();
            scrpts123Soleil[iIndice].scrptVariables = scrptVariables;
            // The last argument is false for competitors and true for the player's own setup
            // below.
            scrpts123Soleil[iIndice].SetupPlayer(fConcurrentSpeed, GetComponent<GAME_123Soleil>(), scrptCountMan, false);
			
			
			//////
			scrpts123Soleil[iIndice].goSoundGoBack = goSoundGoBack;
			
			/////
			scrptVariables.scrptSound.AddSoundPausable("playergoback"+iIndice,goSoundGoBack.audio);
			
        }
        trsfPlayers[iNumConcurrents] = trsfPlayer;
        trsfPlayer.gameObject.AddComponent<Ai123Soleil>();
        scrptAi123Soleil = trsfPlayer.GetComponent<Ai123Soleil>();
        scrptAi123Soleil.SetupPlayer(fPlayersSpeed, GetComponent<GAME_123Soleil>(), scrptCountMan, true);
        scrptAi123Soleil.scrptVariables = scrptVariables;
		
		//////
        scrptAi123Soleil.goSoundWalk = goSoundWalk;
        scrptAi123Soleil.goSoundGoBack = goSoundGoBack;
		///////
		
		scrptVariables.scrptSound.AddSoundPausable("playerwalk",goSoundWalk.audio);
    }
	
	
	private void DeleteSoundsFromPause()
	{
		// The loop uses the same count and key suffixes as CreatePlayers, so each per-competitor
		// sound key is removed.
		for(int i=0;i<trsfConcurrents.Length-1;i++)
		{
			scrptVariables.scrptSound.DeleteSoundPausable("playergoback"+i);
		}
		
		
		scrptVariables.scrptSound.DeleteSoundPausable("playerwalk");
		scrptVariables.scrptSound.DeleteSoundPausable("countmandetect");
		scrptVariables.scrptSound.DeleteSoundPausable("countmanuturn");
	}
	
    protected override void UpdateCombo()
    {
        // When the combo counter reaches iComboMax, it restarts and the multiplier grows. The
        // award is iComboPointValue times the multiplier, so with a value of 10 the third
        // completed combo adds 30 to the player's score.
        if (iCombo== iComboMax)
        {
            iCombo = 0;
            iComboIndice++;
            scrptHUDIngame.ShowCombo(iComboPointValue * iComboIndice, 2);
            this.scrptAi123Soleil.fScore += iComboPointValue * iComboIndice;
        }
    }
	
	
	
	public void FastStartCancel()
	{
		// Resets only the multiplier; iCombo is left as it is.
		iComboIndice = 0;
	}
	
    public void FastStart(bool _b)
    {
        if (_b)
        {

            // A fast start creates a generic bonus, marks it ready, attaches AiBonus123 aimed at
            // the exploration camera, spawns a small hit effect at it, and starts the combo at 1.
            // Without a fast start, the multiplier resets.
            AiBonus scrptTmpBonus = CreateGenericBonus();
            if (scrptTmpBonus != null)
            {
                SetCurBonus(scprtCurBonus);
                scprtCurBonus = scrptTmpBonus;
                scprtCurBonus.bReady = true;
                AiBonus123 scrptBonus123 = scrptTmpBonus.transform.gameObject.AddComponent<AiBonus123>();
                scrptBonus123.Init(scrptTmpBonus, trsfExplorationCam);

                Instantiate(scrptVariables.scrptParticles.trsfParticleHitSmall, scrptTmpBonus.transform.position, Quaternion.identity);
            }
			
            iCombo = 1;

        }
        else
        {
            iComboIndice = 0;
        }
    }

    protected override bool RayCastBonus(Vector2 _vPos)
    {
		
        Ray ray = Camera.main.ScreenPointToRay(_vPos);
        // The mask selects only the "BonusGeneric" layer, and the ray reaches just 1.5 units from
        // the camera.
        int iLayer = 1 << LayerMask.NameToLayer("BonusGeneric");
        RaycastHit hit;
        if (Physics.Raycast(ray, out hit, 1.5f, iLayer))
        {
            AiBonus scrptBonus = hit.transform.GetComponentInChildren<AiBonus>();
            if (scrptBonus!= null)
            {
                // The bonus is current only while Hit runs and is cleared right after.
                scprtCurBonus = scrptBonus;
                scprtCurBonus.Hit();
                scprtCurBonus = null;
                return true;
            }
            else
            {
                return false;
			}
		}
		else
		{
			return false;
		}
	}

	
    protected override void BonusDelegate(int _iBonus)
    {
        base.BonusDelegate(_iBonus);
		
        switch ((LANROREX_Statics.eBonus)_iBonus)
        {
            case LANROREX_Statics.eBonus.Slow:
                break;
            case LANROREX_Statics.eBonus.Invincible:
                break;
            case LANROREX_Statics.eBonus.Explode:
                break;
            case LANROREX_Statics.eBonus.Choke:

                // The Choke bonus strikes the first two competitors with a lightning effect and
                // chokes them.
                Instantiate(scrptVariables.scrptParticles.trsfParticleLightning, scrpts123Soleil[0].transform.position, Quaternion.identity);
                Instantiate(scrptVariables.scrptParticles.trsfParticleLightning, scrpts123Soleil[1].transform.position, Quaternion.identity);

                scrpts123Soleil[0].Choke();
                scrpts123Soleil[1].Choke();
                break;

        }
    }
	
    public void SomeOneWon(Transform _trsfWinner)
    {
        Ai123Soleil scrpt123Soleil = null;
        ArrayList lstDistances = new ArrayList();
        float fPlayerDistance = 0.0f;
        // GameEnded runs for every racer, the player included, before each racer's distance is
        // read. The player's own distance is kept separately.
        foreach (Transform t in trsfPlayers)
        {
            scrpt123Soleil = t.GetComponent<Ai123Soleil>();
            scrpt123Soleil.GameEnded();
            float fDist = scrpt123Soleil.GetDistance();
            lstDistances.Add(fDist);
            if (t == trsfPlayer)
            {
                fPlayerDistance = fDist;
            }
        }
		
		
        lstDistances.Sort();
		
		
        _trsfWinner.animation.CrossFade("idlespecial");
        scrptVariables.scrptSound.PlayMusic(7, 1f,false);
        scrptCountMan.SomeOneWon();
		

        StartCoroutine(WinAnimBeforeEnd());
    }
	
    IEnumerator WinAnimBeforeEnd()
    {
        yield return new WaitForSeconds(2.0f);
		// Replay sets bGameQuit during the two-second wait, which stops the switch to the end
		// state.
		if(!bGameQuit)
		{
			// The state method is swapped and called right away, so EnterEndGame runs in this
			// frame.
			StateMethod = this.EnterEndGame;
			StateMethod();
		}
    }

    public void SwitchLooktAt(Transform _trsfMoved)
    {
        // Unity's Transform-to-bool check is false for null or destroyed objects. A live transform
        // turns the camera to that racer; otherwise the camera goes back to following the player.
        if (_trsfMoved)
        {
            scrptCamera.SetModeLookAtLooser(_trsfMoved);
        }
        else
        {
            scrptCamera.SetModeFollow(trsfPlayer);
        }

    }

    void SetupCamera()
    {
        trsfExplorationCam.gameObject.AddComponent<AiCamera123Soleil>();
		
        scrptCamera = trsfExplorationCam.GetComponent<AiCamera123Soleil>();
        scrptCamera.Init(trsfPlayer, trsfCameraIntro, trsfCameraGame);
    }
	
	public override void Replay()
	{
		bGameQuit = true;
		base.Replay();
	}
    private void DispatchPlayers()
    {
		
        int iNumConcurrent = this.scrpts123Soleil.Length;
        for (int iIndice = 0; iIndice < iNumConcurrent; iIndice++)
        {
            // Each competitor is activated at the start point with its own index, matching the
            // order used in CreatePlayers.
            this.scrpts123Soleil[iIndice].Activate(trsfInitPos[iIndice].transform.position);
        }
		
        trsfPlayer.gameObject.SetActiveRecursively(true);
        trsfPlayer.collider.enabled = false;
        trsfPlayer.position = trsfPlayerInitPos.position;
        trsfPlayer.rotation = trsfPlayerInitPos.rotation;
		
		
    }
	
	protected override void ActivateGame(bool _b)
	{
		base.ActivateGame(_b);
		///// cancel song during contact 
		if(_b == false)
		{
			// bNoSound on the player always ends up equal to _b.
			trsfPlayer.GetComponent<AiPlayer>().bNoSound = false;
		}
		else
		{
			trsfPlayer.GetComponent<AiPlayer>().bNoSound = true;
		}
	}
	
	
	public bool GetTapABonus()
	{
		return bBonusIsTapped;
	}
	
	protected override void SetupContact()
	{
		base.SetupContact();
		
		
		scrptVariables.GetScprtPlayer().SetMiniGameMode("123Soleil");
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
		// CreatePlayers must run before DispatchPlayers, which reads the scrpts123Soleil array it
		// fills.
		bGameQuit = false;
        SetupCamera();
        CreatePlayers();
        DispatchPlayers();
		base.EnterIntroGame();
    }

    protected override void IntroGame()
    {
	
    base.IntroGame();
    }
	
    protected override void EnterTutorialPhase2()
    {
        base.EnterTutorialPhase2();
		
        // The count man and the camera start at tutorial phase 2; the racers start later in
        // EnterGame.
        scrptCountMan.GameBegin();
        scrptCamera.GameBegin();
    }

	

    protected override void EnterGame()
    {
		base.EnterGame();
	
        scrptCountMan.CountDownIsOver(true);
		
        scrptVariables.scrptSound.PlayMusic(2, 1.0f);

		// activate hud stuff
		SetupHud();

		// activate game stuff
		scrptAi123Soleil.GameBegin();

		for (int iIndice = 0; iIndice < scrpts123Soleil.Length; iIndice++)
		{
			scrpts123Soleil[iIndice].GameBegin();
		}
    }

    protected override void Game()
    {
		base.Game();
        // The fractional score is floored for display.
        iScore = Mathf.FloorToInt(scrptAi123Soleil.fScore);
		UpdateScore();
    }

	
    protected override void EnterEndGame()
    {
		DeleteSoundsFromPause();
        Destroy(trsfExplorationCam.GetComponent<AiCamera123Soleil>());

        // Drains lstObjectsToActivate from the front, deactivating each object as it is removed.
        while (lstObjectsToActivate.Count > 0)
        {
            Transform t = (Transform)lstObjectsToActivate[0];
            lstObjectsToActivate.RemoveAt(0);
            t.gameObject.SetActiveRecursively(false);
        }

        for (int iIndice = 0; iIndice < 2; iIndice++)
        {
            trsfCurConcurrents[iIndice].gameObject.SetActiveRecursively(false);
        }
        if (scrpts123Soleil != null)
        {
            foreach (Ai123Soleil scrpt123Soleil in scrpts123Soleil)
            {
                Destroy(scrpt123Soleil);
            }
        }
        scrpts123Soleil = null;

        // ReInit runs before the AiCountMan component is destroyed; then the main character gets
        // its saved pose and standing animation back.
        scrptCountMan.ReInit();
        Destroy(scrptCountMan);
        trsfCharacter.position = this.vInitPostLulu;
        trsfCharacter.rotation = this.qInitRotLulu;
        trsfCharacter.animation.CrossFade("stand");
        Destroy(trsfPlayer.GetComponent<Ai123Soleil>());
		
		base.EnterEndGame();
    }
	
    protected override void EndGame()
    {
		base.EndGame();
    }
}
