/*
 * Builds and drives the in-game overlay: a coin counter, mute and pause buttons, an opening
 * tutorial, the pause panel and the screens reached from it (level selection, mini-game selection,
 * confirmation dialogs, lite-version prompts and quit). Each screen is created on demand through
 * scrptVariable.scrptHud and destroyed when left. Navigation callbacks therefore hide the current
 * screen and then build the next, and a screen's hide path needs the fields its show path filled.
 * PauseGame saves Time.timeScale and sets it to 0, and ResumeGame restores it, while replay,
 * mini-game jumps and quitting set it directly. Whether scrptGame is null decides if the pause
 * panel offers the mini-game list or leaving the running mini-game.
 */
using UnityEngine;
using System.Collections;

public class HUD_Pause : MonoBehaviour {
	/// <summary>
	/// Start dereferences this at once, so it must be assigned before Start runs; all element
	/// creation, saved data, sound and player calls go through it.
	/// </summary>
	public LANROREX_Variables scrptVariable;
	
	//HUD général
	private HUD_Element scrptBtnMute;
	private HUD_Element scrptBtnPause;
	
	//Pause HUD
	private HUD_Element scrptBtnResume;
	private HUD_Element scrptBtnMenu;
	private HUD_Element scrptBtnQuit;
	private HUD_Element scrptBtnChangeLevel;
	/// <summary>
	/// Pause frame; Start creates one as the tutorial backdrop, and ShowPauseGame creates a new one
	/// each time the pause panel opens.
	/// </summary>
	private HUD_Element scrptLblCadre;
	
	//Pause HUD Array
	private HUD_Element[] scrptPauseElements;
	
	//Pause in game HUD
	private HUD_Element scrptBtnReplay;
	
	
	//Confirmation HUD
	private HUD_Element scrptBtnGoBackOK;
	private HUD_Element scrptBtnGoBackCancel;
	private HUD_Element scrptLblGoBackTitle;
	
	//Confirmation in game HUD
	private HUD_Element scrptBtnReplayOK;
	private HUD_Element scrptBtnReplayCancel;
	private HUD_Element scrptLblReplayTitle;
	
	
	//Level Selection HUD
	private HUD_Element[] scrptBtnLevels;
	private HUD_Element scrptBtnPrevLevelSelection;
	private HUD_Element[] scrptLblLockersLevel;
	private HUD_Element scrptLblWorld;
	
	
	
	//Confirmation level selection HUD
	private HUD_Element scrptLblLevelSelectionTitleCadre;
	private HUD_Element scrptBtnLevelSelectionOk;
	
	//Confirmation level selection HUD
	private HUD_Element scrptBtnGoBackOKLevel;
	private HUD_Element scrptBtnGoBackCancelLevel;
	private HUD_Element scrptLblGoBackTitleLevel;
	
	/// <summary>
	/// Level index taken from the tapped level button's iArgument0 and kept until ChangeLevel runs
	/// on confirmation.
	/// </summary>
	private int iLevelToLaunch;
	
	//Tutoriel Explo
	private HUD_Element scprtBtnTutorialOK;
	private HUD_Element scprtLblTutorial;
	
	
	private HUD_Element scprtLblTutoExplo;
	private HUD_Element scprtLblTutoExploTxt;
	private HUD_Element scprtBtnTutoExplo;
	
	/// <summary>
	/// Null while exploring and set through SetCurScriptGame otherwise; it picks the pause panel's
	/// fifth button, whether ResumeGame shows the money, and receives the Replay and lite-warning
	/// calls.
	/// </summary>
	private LANROREX_Game scrptGame;
	
	//HUD Mini game
	private HUD_Element scrptBtnMiniGame;
	private HUD_Element[] scrptBtnMiniGames;
	private HUD_Element scrptBtnMiniGameBack;
	private HUD_Element scrptBtnMiniGameOK;
	private HUD_Element scrptBtnMiniGameNO;
	private HUD_Element scrptLblMiniGameTitle;
	private HUD_Element[] scrptlblTrophyTrophies;
	/// <summary>
	/// Mini-game index 0 to 9 taken from the tapped grid button, later compared with the running
	/// mini-game's iMiniGameIndice.
	/// </summary>
	private int iCurMiniToGo;
	
	
	//HUD Debloqued level
	private HUD_Element scrptLblCadreDebloquedLevel;
	private HUD_Element scrptLblDebloquedLevel;
	
	//HUD money
	private HUD_Element scrptLblPieceAmount;
	private HUD_Element scrptLblPieceLogo;
	/// <summary>
	/// Amount currently shown by the counter; it trails the saved iMoney while WaitAndRefreshMoney
	/// counts up to it.
	/// </summary>
	private int iCurMoney;
	
	// HUD Warning lite version
	private HUD_Element scrptLblCadreLiteWarning;
	private HUD_Element scrptBtnLiteWarning;
	private HUD_Element scrptBtnLiteBuyWarning;
	/// <summary>
	/// Cached from saved data in Start; ShowConfirmationGoBackLevelCallBack reads the saved flag
	/// directly instead.
	/// </summary>
	private bool bLiteVersion;
	
	
	//HUD Quit
	private HUD_Element scrptLblQuitTitle;
    private HUD_Element scrptBtnQuitOK;
    private HUD_Element scrptBtnQuitCancel;
	private HUD_Element scrptBtnQuitOKLite;
    private HUD_Element scrptBtnQuitBuy;
	private HUD_Element scrptBtnLevelSelectionBuy;
	private HUD_Element scrptBtnLevelSelectionBack;
	private HUD_Element scrptLblBlack;
	private HUD_Element scrptLblQuitTxt;
	
	/// <summary>
	/// Time scale in force when PauseGame or ShowLiteWarning ran, restored by ResumeGame.
	/// </summary>
	private float fTimeScaleBeforePause;
	
	
	// Use this for initialization
	void Start () {
		// Saved data is read once here, so the lite flag and starting counter value reflect the
		// save at scene start.
		bLiteVersion = scrptVariable.GetScriptSavedVariable().bLiteVersion;
		iCurMoney = scrptVariable.GetScriptSavedVariable().iMoney;
		scrptGame = null;
		
		//Piece
		scrptLblPieceAmount = scrptVariable.scrptHud.CreateGuiLabel(string.Empty, 950f, 730f, 10, LANROREX_Statics.GuiAnchor.MiddleRight, scrptVariable.GetScriptSavedVariable().iMoney+string.Empty, TextAnchor.MiddleRight , null);
		scrptLblPieceLogo = scrptVariable.scrptHud.CreateGuiLabel("Piece", 960f, 730f, 10, LANROREX_Statics.GuiAnchor.MiddleLeft, string.Empty, TextAnchor.MiddleLeft , null);
		
		//Pause & mute button
		scrptBtnPause = scrptVariable.scrptHud.CreateGuiButton("btnPause", 105f, 708f, 10, LANROREX_Statics.GuiAnchor.MiddleLeft, string.Empty, TextAnchor.MiddleCenter , PauseGame, true);
		
		// AudioListener.pause is global, so the mute button is built to match whatever state it
		// already holds: a paused listener gets the "btnSound2" sprite wired to unmute, otherwise
		// "btnSound1" wired to mute.
		if (AudioListener.pause == true)
		{
			scrptBtnMute = scrptVariable.scrptHud.CreateGuiButton("btnSound2", 10f, 708f, 10, LANROREX_Statics.GuiAnchor.MiddleLeft, string.Empty, TextAnchor.MiddleCenter , UnmuteSoundCallBack, true);
		}
		else
		{
			scrptBtnMute = scrptVariable.scrptHud.CreateGuiButton("btnSound1", 10f, 708f, 10, LANROREX_Statics.GuiAnchor.MiddleLeft, string.Empty, TextAnchor.MiddleCenter , MuteSoundCallBack, true);
		}
		
		// Seven slots: ShowPauseGame fills 0 to 5 and hiding the panel destroys every non-null
		// slot; slot 6 holds the tutorial frame built here.
		scrptPauseElements = new HUD_Element[7];
		
		//Pause HUD
		scrptLblCadre = scrptVariable.scrptHud.CreateGuiLabel("Cadre", 512, 384, 9, LANROREX_Statics.GuiAnchor.MiddleCenter, string.Empty, TextAnchor.MiddleCenter , null);
		scrptPauseElements[6] = scrptLblCadre;
		
		// Money and pause stay hidden while the tutorial shows; TutorialOkGameBeginCallBack turns
		// them back on.
		ActivateGuiElement(scrptLblPieceAmount, false);	
		ActivateGuiElement(scrptLblPieceLogo, false);
		ActivateGuiElement(scrptBtnPause, false);
		ActivateGuiElement(scrptLblCadre, true);
		
		// First tutorial page; its button leads to TutorialOkCallBack, which builds the second
		// page.
		scprtLblTutoExploTxt = scrptVariable.scrptHud.CreateGuiLabel(string.Empty, 512f, 384f, 15, LANROREX_Statics.GuiAnchor.MiddleCenter, Language.Get("TUTORIAL_EXPLAINATION2"), TextAnchor.MiddleCenter , null);
		scprtBtnTutoExplo = scrptVariable.scrptHud.CreateGuiButton("BtnGreySmall", 512f, 125f, 15, LANROREX_Statics.GuiAnchor.MiddleCenter, Language.Get("PAUSE_TUTO_EXPLORATION"), TextAnchor.MiddleCenter , TutorialOkCallBack, true);
	}
	
	
	// Mute & Unmute
	private void MuteSoundCallBack (HUD_Element _scrptHUDElement)
	{
		// Pause alone keeps already playing sources quiet and volume 0 covers the rest; the button
		// is then destroyed and rebuilt with the other sprite and the unmute callback, so the next
		// tap does the reverse.
		AudioListener.pause = true;
		AudioListener.volume = 0;
		scrptBtnMute.DestroyElement();
		scrptBtnMute = scrptVariable.scrptHud.CreateGuiButton("btnSound2", 10f, 708f, 10, LANROREX_Statics.GuiAnchor.MiddleLeft, string.Empty, TextAnchor.MiddleCenter , UnmuteSoundCallBack, true);
	}
	
	private void UnmuteSoundCallBack (HUD_Element _scrptHUDElement)
	{
		// Mirror of MuteSoundCallBack: resumes audio at full volume and rebuilds the button wired
		// back to muting.
		AudioListener.pause = false;
		AudioListener.volume = 1f;
		scrptBtnMute.DestroyElement();
		scrptBtnMute = scrptVariable.scrptHud.CreateGuiButton("btnSound1", 10f, 708f, 10, LANROREX_Statics.GuiAnchor.MiddleLeft, string.Empty, TextAnchor.MiddleCenter , MuteSoundCallBack, true);
	}
	
	//Base HUD
	public void ShowBtnPause(bool _b)
	{
		ActivateGuiElement(scrptBtnPause, _b);
	}
	
	
	public void ShowDebloquedLevel(int _iLevel)
	{
		// The icon sprite name is built from the level index, for example level 2 gives
		// "BtnLevelArea_2", the same sprite as its level-selection button.
		scrptLblDebloquedLevel = scrptVariable.scrptHud.CreateGuiLabel("BtnLevelArea_"+_iLevel, 600f, 80f, 16, LANROREX_Statics.GuiAnchor.MiddleCenter, string.Empty, TextAnchor.MiddleCenter , null);
		scrptLblCadreDebloquedLevel = scrptVariable.scrptHud.CreateGuiLabel("bloc_texte_unlock", 800f, 80f, 15, LANROREX_Statics.GuiAnchor.MiddleCenter, Language.Get("IN_GAME_DEBLOQUED_LEVEL"), TextAnchor.MiddleCenter , null);
		// Only the icon is hidden here; DelayShowDebloquedLevel turns both on after its delay.
		ActivateGuiElement(scrptLblDebloquedLevel, false);
		// Started by name, so renaming the coroutine method breaks this call silently.
		StartCoroutine("DelayShowDebloquedLevel");
	}
	
	IEnumerator DelayShowDebloquedLevel()
	{
		// WaitForSeconds runs on scaled time, so with timeScale at 0 this two-second delay does
		// not elapse until play resumes.
		yield return new WaitForSeconds(2f);	
		
		scrptVariable.scrptSound.PlayCombo();
		ActivateGuiElement(scrptLblDebloquedLevel, true);
		ActivateGuiElement(scrptLblCadreDebloquedLevel, true);	
		
		// Chains the removal step: the notice stays up three seconds after appearing, about five
		// seconds after ShowDebloquedLevel.
		StartCoroutine("DelayDebloquedLevel");
	}
	
	IEnumerator DelayDebloquedLevel()
	{
		yield return new WaitForSeconds(3f);	
		
		// The fields are destroyed without being replaced; a second ShowDebloquedLevel before this
		// runs overwrites them first.
		scrptLblDebloquedLevel.DestroyElement();
		scrptLblCadreDebloquedLevel.DestroyElement();
	}
		
	
	//Tutorial HUD
	public void TutorialOkCallBack(HUD_Element _scrptHUDElement)
	{
		// Removes the first page before building the second; its button chains to
		// TutorialOkGameBeginCallBack.
		scprtBtnTutoExplo.DestroyElement();
		scprtLblTutoExploTxt.DestroyElement();
		
		scprtLblTutoExplo = scrptVariable.scrptHud.CreateGuiLabel("TutoExplo", 512f, 444f, 15, LANROREX_Statics.GuiAnchor.MiddleCenter, string.Empty, TextAnchor.MiddleCenter, null);
		scprtBtnTutoExplo = scrptVariable.scrptHud.CreateGuiButton("BtnGreySmall", 512f, 180f, 15, LANROREX_Statics.GuiAnchor.MiddleCenter, Language.Get("PAUSE_TUTO_EXPLORATION"), TextAnchor.MiddleCenter , TutorialOkGameBeginCallBack, true);
		scprtLblTutoExploTxt = scrptVariable.scrptHud.CreateGuiLabel(string.Empty, 512f, 320f, 15, LANROREX_Statics.GuiAnchor.MiddleCenter, Language.Get("TUTORIAL_EXPLAINATION"), TextAnchor.MiddleCenter , null);
		
		
	}
	
	public void TutorialOkGameBeginCallBack(HUD_Element _elmt)
	{
		// Ends the tutorial: restores the HUD hidden in Start, destroys the second page and the
		// frame, then starts exploration on the player.
		ActivateGuiElement(scrptBtnPause, true);
		ActivateGuiElement(scrptLblPieceLogo, true);
		ActivateGuiElement(scrptLblPieceAmount, true);
		
		scprtBtnTutoExplo.DestroyElement();
		scprtLblTutoExplo.DestroyElement();
		scprtLblTutoExploTxt.DestroyElement();
		scrptLblCadre.DestroyElement();
		
		scrptVariable.GetScprtPlayer().ExplorationBegin();
	}
		
	
	//Mini game HUD
	public void MiniGameBackCallBack(HUD_Element _elmt)
	{
		// Grid first, then the pause panel is rebuilt, matching the order ShowMiniGamesCallBack
		// used to leave it.
		ShowMiniGames(false);
		ShowPauseGame(true);
	}
		
	
	public void ShowMiniGames(bool _b)
	{
		if(_b)
		{
			scrptBtnMiniGameBack = scrptVariable.scrptHud.CreateGuiButton("BtnGrey", 512f, 120f, 10, LANROREX_Statics.GuiAnchor.MiddleCenter, Language.Get("PAUSE_MINI_GAME_BACK"), TextAnchor.MiddleCenter , MiniGameBackCallBack, true);
			scrptPauseElements[6] = scrptBtnMiniGame;
			
			// Both arrays are reallocated on every show; the hide branch assumes a show has run
			// and all ten entries exist.
			scrptlblTrophyTrophies = new HUD_Element[10];
			scrptBtnMiniGames = new HUD_Element[10];
			
			// Ten icons in two rows of five: x = 170 + 170 * (i % 5), y = 600 - 220 * (i / 5),
			// trophy 70 units below. For i = 7, x = 510, icon y = 380 and trophy y = 310.
			for(int i = 0; i < 10; i ++)
			{
				// Trophies come from the current level's mini-game entries, so the grid reflects
				// tCurstructLevels, not every level.
				int iTrophy = scrptVariable.GetScriptSavedVariable().tCurstructLevels.tsMiniGames[i].iTrophy;
				
				// The trailing i is stored on the button and read back as iArgument0 in
				// ShowConfirmationMiniGamesLevelCallBack; the trophy sprite name pads the value,
				// so iTrophy 2 gives "trophy_02".
				scrptBtnMiniGames[i] = scrptVariable.scrptHud.CreateGuiButton("IcoMiniGameTrophy_"+(i+1), 170f + (170 * (i %5)), 600 - ((i / 5) * 220), 2, LANROREX_Statics.GuiAnchor.MiddleCenter, string.Empty, TextAnchor.MiddleCenter , ShowConfirmationMiniGamesLevelCallBack, true,i);
				scrptlblTrophyTrophies[i] = scrptVariable.scrptHud.CreateGuiLabel("trophy_0"+iTrophy, 170f + (170 * (i %5)), 530 - ((i / 5) * 220), 5, LANROREX_Statics.GuiAnchor.MiddleCenter, string.Empty, TextAnchor.MiddleCenter , null, true);
				
			}
			
		}
		else
		{
			// Destroys the ten icon and trophy pairs created by the show branch plus the back
			// button.
			for(int i = 0; i < 10; i ++)
			{
				scrptlblTrophyTrophies[i].DestroyElement();
				scrptBtnMiniGames[i].DestroyElement();		
			}
				
			scrptBtnMiniGameBack.DestroyElement();
		}
		
	}
	
	
	
	
	public void ShowMiniGamesCallBack(HUD_Element _elmt)
	{
		// Pause panel first, then the grid, reversed by MiniGameBackCallBack.
		ShowPauseGame(false);
		ShowMiniGames(true);
	}
	
	
	
	
	public void HideConfirmationGoBackLevelCallBack(HUD_Element _scrptHUDElement)
	{
		// Returns from the level-change dialog to the level grid.
		ShowConfirmationGoBackLevel(false);
		ShowLevelSelection(true);
	}
	
	public void ShowConfirmationMiniGamesLevelCallBack(HUD_Element _scrptHUDElement)
	{
		// The grid is destroyed before the dialog is built; the cancel button always exists, the
		// yes button only in some branches.
		iCurMiniToGo = _scrptHUDElement.iArgument0;
		ShowMiniGames(false);
		
		scrptLblMiniGameTitle = scrptVariable.scrptHud.CreateGuiLabel("cadreSmall", 512, 404, 9, LANROREX_Statics.GuiAnchor.LowerCenter, Language.Get("PAUSE_GO_MINIGAME_CONFIRMATION"), TextAnchor.UpperCenter, null);
    	scrptBtnMiniGameNO = scrptVariable.scrptHud.CreateGuiButton("BtnGreySmall", 382, 254, 11, LANROREX_Statics.GuiAnchor.MiddleCenter, Language.Get("PAUSE_MINI_GAME_BACK"), TextAnchor.MiddleCenter, HideConfirmationMiniGameCallBack, true);
		
		// Indices 5 to 9, the second grid row, never get a yes button; only the message differs
		// between lite and full.
		if(iCurMiniToGo > 4)	
		{
			if(bLiteVersion)
			{
				scrptLblMiniGameTitle.SetText(Language.Get("PAUSE_MINIGAME_NOT_AVAILABLE_LITE"));
			}
			else
			{
				scrptLblMiniGameTitle.SetText(Language.Get("PAUSE_MINIGAME_NOT_AVAILABLE"));	
			}
			
		}
		else
		{
			scrptLblMiniGameTitle.SetText(Language.Get("PAUSE_GO_MINIGAME_CONFIRMATION"));		
			// With a mini-game running, tapping the same one only shows a notice; a different one,
			// or none running, gets the yes button.
			if(scrptVariable.GetScprtCurMiniGame() != null)
			{
				if(scrptVariable.GetScprtCurMiniGame().iMiniGameIndice == iCurMiniToGo)
				{
					scrptLblMiniGameTitle.SetText(Language.Get("PAUSE_GO_MINIGAME_SAME_MINIGAME"));		
				}
				else
				{
					scrptBtnMiniGameOK = scrptVariable.scrptHud.CreateGuiButton("BtnGreySmall", 642, 254, 11, LANROREX_Statics.GuiAnchor.MiddleCenter, Language.Get("MAIN_YES"), TextAnchor.MiddleCenter, GoToMiniGame, true);
				}
			}
			else
			{
				scrptBtnMiniGameOK = scrptVariable.scrptHud.CreateGuiButton("BtnGreySmall", 642, 254, 11, LANROREX_Statics.GuiAnchor.MiddleCenter, Language.Get("MAIN_YES"), TextAnchor.MiddleCenter, GoToMiniGame, true);
			}
			
			
		}
		
	}
	
	
	
	public void GoToMiniGame(HUD_Element _scrptHUDElement)
	{
		
		// A different running mini-game is quit before switching; picking the one already running
		// just closes the dialog and returns to the grid.
		if(scrptVariable.GetScprtCurMiniGame() != null)
		{
			if(scrptVariable.GetScprtCurMiniGame().iMiniGameIndice != iCurMiniToGo)
			{
				scrptVariable.GetScprtCurMiniGame().Quit();
			}
			else
			{
				HideConfirmationMiniGameCallBack(null);
				return;
			}
		}
		
		// Removes the mini-game window from the mini-game HUD before the player moves on.
		scrptVariable.scrptHuMiniGame.DeleteCurrentWindow();
		
		scrptLblMiniGameTitle.DestroyElement();
		scrptBtnMiniGameOK.DestroyElement();
		scrptBtnMiniGameNO.DestroyElement();
		// Time is forced to 1 rather than restored from fTimeScaleBeforePause.
		Time.timeScale = 1;
		
		ActivateGuiElement(scrptBtnPause, true);
		ActivateGuiElement(scrptLblPieceLogo, true);
		ActivateGuiElement(scrptLblPieceAmount, true);
		
		// iCurMiniToGo is handed to the player only after the HUD is back in its playing state.
		scrptVariable.GetScprtPlayer().GoToMiniGame(iCurMiniToGo);
		
		scrptVariable.scrptSound.PlayMusicPause(false);
	}
	
	
	
	public void HideConfirmationMiniGameCallBack(HUD_Element _scrptElement)
	{
		scrptLblMiniGameTitle.DestroyElement();
		
		// The yes button is not created on every path, so it is checked before destroying; the
		// title and cancel button always exist here.
		if(scrptBtnMiniGameOK != null)
			scrptBtnMiniGameOK.DestroyElement();
			
		scrptBtnMiniGameNO.DestroyElement();
		// Closing the dialog goes back to the grid, not to the pause panel.
		ShowMiniGames(true);
	}
	
	
	public void RefreshMoney()
	{
		// Gap between saved money and the shown value; the step spreads the count over about 25
		// ticks. A gain of 130 gives step 5 and 26 ticks; a gain of 10 gives 10 / 25 = 0, clamped
		// to 1, so ten ticks. The lower bound of 1 keeps the loop finite.
		int iMoney = scrptVariable.GetScriptSavedVariable().iMoney - iCurMoney;
		int iStep = Mathf.Clamp(iMoney / 25, 1, 100000);
		StartCoroutine(WaitAndRefreshMoney(iMoney, iStep));
	}
	
	IEnumerator WaitAndRefreshMoney(int _iIteration, int _iStep)
	{
		// A gap of zero or less skips the loop, so the counter is not lowered here.
		while(_iIteration > 0)
		{
			scrptVariable.scrptSound.PlayMoney();
			// The last tick adds only the remainder: with 7 left and step 5, the first tick adds 5
			// leaving 2, the second goes to -3 and adds 5 - 3 = 2.
			_iIteration -= _iStep;
			
			if(_iIteration >= 0)
			{
				iCurMoney += _iStep;	
			}
			else
			{
				iCurMoney += _iStep + _iIteration;	
			}
			// Caps the shown value at the saved amount in case the sum overshoots.
			iCurMoney = Mathf.Min(iCurMoney, scrptVariable.GetScriptSavedVariable().iMoney);
			
			
			// Scaled-time wait, so the count pauses with the game; the label is updated after each
			// wait, so it lags one tick behind iCurMoney.
			yield return new WaitForSeconds(0.1f);
			
			scrptLblPieceAmount.SetText(iCurMoney+string.Empty);
		}
		
	
	}
	
	
	
	public void ShowMoney(bool _b)
	{
		if(_b)
		{
			// Showing sets the text straight from saved money; iCurMoney is left as it is.
			scrptLblPieceAmount.SetText(scrptVariable.GetScriptSavedVariable().iMoney+string.Empty);
		}
		
		ActivateGuiElement(scrptLblPieceLogo, _b);
		ActivateGuiElement(scrptLblPieceAmount, _b);
	}
	
	//Level selection HUD
	public void ShowLevelSelectionCallBack(HUD_Element _scrptHUDElement)
	{
		// Pause panel is destroyed before the level grid is built.
		ShowPauseGame(false);
		ShowLevelSelection(true);
	}
	
	public void HideLevelSelectionCallBack(HUD_Element _scrptHUDElement)
	{
		ShowPauseGame(true);
		ShowLevelSelection(false);
	}
	
	private void ShowLevelSelection(bool _b)
	{
		if(_b)
		{
			// Five level slots; the array is typed HUD_Button while the field is declared as
			// HUD_Element[].
			scrptBtnLevels = new HUD_Button[5];
			scrptLblLockersLevel = new HUD_Element[5];
			
			// Fixed screen positions for the five buttons, with index 4 placed lower in the
			// middle.
			Vector2[] tPosBtnLevels = new Vector2[5];
		
			tPosBtnLevels[0] = new Vector2(302f, 450f);
			tPosBtnLevels[1] = new Vector2(422f, 590f);
			tPosBtnLevels[2] = new Vector2(602f, 590f);
			tPosBtnLevels[3] = new Vector2(722f, 450f);
			tPosBtnLevels[4] = new Vector2(512f, 350f);
			
			for(int i = 0; i < 5; i++)
			{
				// The trailing i is stored on the button and comes back as iArgument0 in
				// ShowConfirmationGoBackLevelCallBack.
				scrptBtnLevels[i] = scrptVariable.scrptHud.CreateGuiButton("BtnLevelArea_"+i, tPosBtnLevels[i].x, tPosBtnLevels[i].y, 2, LANROREX_Statics.GuiAnchor.MiddleCenter, string.Empty, TextAnchor.MiddleCenter , ShowConfirmationGoBackLevelCallBack, true,i);
				
				// A locker sprite sits on each button, created hidden and shown below only for
				// locked levels.
				HUD_Element scrptLblLocker = scrptVariable.scrptHud.CreateGuiLabel("locker", tPosBtnLevels[i].x, tPosBtnLevels[i].y, 3, LANROREX_Statics.GuiAnchor.MiddleCenter, string.Empty, TextAnchor.MiddleCenter , null);
				ActivateGuiElement(scrptLblLocker, false);
				
				scrptLblLockersLevel[i] = scrptLblLocker;
				
			}
			
			scrptLblWorld = scrptVariable.scrptHud.CreateGuiLabel("world", 512, 450, 1, LANROREX_Statics.GuiAnchor.MiddleCenter, string.Empty , TextAnchor.MiddleCenter , null);
			scrptBtnPrevLevelSelection = scrptVariable.scrptHud.CreateGuiButton("BtnGrey", 512, 180, 1, LANROREX_Statics.GuiAnchor.MiddleCenter, Language.Get("MAIN_BACK"), TextAnchor.MiddleCenter , HideLevelSelectionCallBack, true);
			
			
			for(int i = 0; i < 5; i ++)
			{
				// Unlock state comes from tstructLevels, the list of all levels, not from the
				// current level.
				bool bDebloqued = scrptVariable.GetScriptSavedVariable().tstructLevels[i].bDebloqued;
				
				ActivateGuiElement(scrptBtnLevels[i], true);
				
				ActivateGuiElement(scrptLblLockersLevel[i], !bDebloqued);
			}
			
			
		}
		else
		{
			
			// Assumes the show branch ran; it destroys the five buttons, their lockers, the world
			// picture and the back button.
			for(int i = 0; i < 5; i ++)
			{
				scrptBtnLevels[i].DestroyElement();
				scrptLblLockersLevel[i].DestroyElement();
			}
			scrptLblWorld.DestroyElement();
			scrptBtnPrevLevelSelection.DestroyElement();
		}
	}
		
	
	public void SetCurScriptGame(LANROREX_Game _scrptGame)
	{
		// Switches the pause panel between the exploration layout (null) and the in-mini-game
		// layout.
		scrptGame = _scrptGame;	
	}
	
	
	//Confirmation HUD
	public void GoBackMenu(HUD_Element _scrptHUDElement)
	{
		// The target scene name is written to PlayerPrefs under "LevelToLoad" before the
		// "LevelLoader" scene is loaded.
		ShowConfirmationGoBack(false);
		PlayerPrefs.SetString("LevelToLoad", "Menu");
		Application.LoadLevel("LevelLoader");	
	}
	
	IEnumerator LoadMenuDelay()
	{
		// Same scene switch as GoBackMenu, but after a 0.1 s scaled-time wait.
		yield return new WaitForSeconds(0.1f);
		
		PlayerPrefs.SetString("LevelToLoad", "Menu");
		Application.LoadLevel("LevelLoader");
	}
	
	public void ChangeLevel(HUD_Element _scrptHUDElement)
	{
		Debug.Log (iLevelToLaunch);
		// The chosen level becomes the current one before the scene loads; the name is built from
		// the index, so index 3 loads via "Level3".
		scrptVariable.GetScriptSavedVariable().tCurstructLevels = scrptVariable.GetScriptSavedVariable().tstructLevels[iLevelToLaunch];
		ShowConfirmationGoBackLevel(false);
		
		PlayerPrefs.SetString("LevelToLoad", "Level"+iLevelToLaunch);
		Application.LoadLevel("LevelLoader");	
	}
	
	IEnumerator LoadLevelDelay()
	{
		yield return new WaitForSeconds(0.1f);
		
		// Loads LevelLoader after the wait without writing "LevelToLoad", so whatever that key
		// holds is used.
		Application.LoadLevel("LevelLoader");	
	}
	
	private void ShowConfirmationGoBackLevelCallBack(HUD_Element _scrptHUDElement)
	{
		// The tapped button's index decides the level.
		iLevelToLaunch = _scrptHUDElement.iArgument0;
		bool bDebloqued = scrptVariable.GetScriptSavedVariable().tstructLevels[iLevelToLaunch].bDebloqued;
		
		// Lite builds allow only level 0. Full builds check the index against iNbLevel first, then
		// the unlock flag; with iNbLevel 3, index 4 shows "not available" and an unlocked index 1
		// opens the confirmation.
		if(scrptVariable.GetScriptSavedVariable().bLiteVersion)
		{
			if(iLevelToLaunch == 0)
			{
				// The confirmation is built before the grid is torn down; a warning instead tears
				// the grid down itself.
				ShowConfirmationGoBackLevel(true);
				ShowLevelSelection(false);
			}
			else
			{
				ShowLevelSelectionWarning(Language.Get("MAIN_LEVEL_SELECTION_NOT_AVAILABLE_LITE"));	
			}
		}
		else
		{
			if(iLevelToLaunch < scrptVariable.iNbLevel)
			{
				if(bDebloqued == true)
				{
					ShowConfirmationGoBackLevel(true);
					ShowLevelSelection(false);
				}
				else
				{
					ShowLevelSelectionWarning(Language.Get("MAIN_LEVEL_SELECTION_NOT_DEBLOQUED"));	
				}
			}
			else
			{
				ShowLevelSelectionWarning(Language.Get("MAIN_LEVEL_SELECTION_NOT_AVAILABLE"));
			}
		}
	}
	
	private void ShowLevelSelectionWarning(string _sText)
	{
		// The grid is destroyed before the warning is shown; HideLevelSelectionWarning or
		// BuyFullVersion rebuild it.
		ShowLevelSelection(false);

		scrptLblLevelSelectionTitleCadre = scrptVariable.scrptHud.CreateGuiLabel("cadreSmall", 512f, 404f, 1, LANROREX_Statics.GuiAnchor.MiddleCenter, _sText, TextAnchor.MiddleCenter , null);
		
		// Full builds get one OK button, lite builds get buy and back, so the hide path must cope
		// with either set.
		if(!bLiteVersion)
		{
			scrptBtnLevelSelectionOk = scrptVariable.scrptHud.CreateGuiButton("BtnGreySmall", 642f, 284f, 2, LANROREX_Statics.GuiAnchor.MiddleCenter, Language.Get("MAIN_LEVEL_SELECTION_OK"), TextAnchor.MiddleCenter , HideLevelSelectionWarning, true);
		}
		else
		{
			scrptBtnLevelSelectionBuy = scrptVariable.scrptHud.CreateGuiButton("BtnGreySmall", 642f, 284f, 2, LANROREX_Statics.GuiAnchor.MiddleCenter, Language.Get("MAIN_BUY_LITE_BUY"), TextAnchor.MiddleCenter , BuyFullVersion, true);
			scrptBtnLevelSelectionBack = scrptVariable.scrptHud.CreateGuiButton("BtnGreySmall", 382f, 284f, 2, LANROREX_Statics.GuiAnchor.MiddleCenter, Language.Get("MAIN_BACK"), TextAnchor.MiddleCenter , HideLevelSelectionWarning, true);
		}
	}
	
	private void BuyFullVersion(HUD_Element _scprtElemt)
	{
		// Only the lite warning pair is destroyed, since this button exists only in lite builds.
		scrptLblLevelSelectionTitleCadre.DestroyElement();
		scrptBtnLevelSelectionBack.DestroyElement();
		scrptBtnLevelSelectionBuy.DestroyElement();
		// Only iOS and Android open a store link; on other platforms the dialog just closes.
		if(Application.platform == RuntimePlatform.IPhonePlayer)
		{
			Application.OpenURL(scrptVariable.GetScriptSavedVariable().sUrlLiteIOS);	
		}
		else if(Application.platform == RuntimePlatform.Android)
		{
			Application.OpenURL(scrptVariable.GetScriptSavedVariable().sUrlLiteAndroid);
		}
		
		ShowLevelSelection(true);
	}
	
	private void HideLevelSelectionWarning(HUD_Element _scprtElemt)
	{
		scrptLblLevelSelectionTitleCadre.DestroyElement();
		// Each button is checked because which ones were built depends on the build type.
		if(scrptBtnLevelSelectionOk != null)
		{
			scrptBtnLevelSelectionOk.DestroyElement();
		}
		if(scrptBtnLevelSelectionBack != null)
		{
			scrptBtnLevelSelectionBack.DestroyElement();
		}
		if(scrptBtnLevelSelectionBuy != null)
		{
			scrptBtnLevelSelectionBuy.DestroyElement();
		}
		ShowLevelSelection(true);	
	}
	
	public void ShowConfirmationGoBackLevel(bool _b)
	{
		if(_b)
		{
			// Yes calls ChangeLevel and no returns to the grid; the hide branch assumes these
			// three fields were filled.
			scrptLblGoBackTitleLevel = scrptVariable.scrptHud.CreateGuiLabel("cadreSmall", 512, 404, 9, LANROREX_Statics.GuiAnchor.LowerCenter, Language.Get("PAUSE_CHANGE_LEVEL_CONFIRMATION"), TextAnchor.LowerCenter, null);
    		scrptBtnGoBackOKLevel = scrptVariable.scrptHud.CreateGuiButton("BtnGreySmall", 642, 254, 10, LANROREX_Statics.GuiAnchor.MiddleCenter, Language.Get("MAIN_YES"), TextAnchor.MiddleCenter, ChangeLevel, true);
    		scrptBtnGoBackCancelLevel = scrptVariable.scrptHud.CreateGuiButton("BtnGreySmall", 382, 254, 10, LANROREX_Statics.GuiAnchor.MiddleCenter, Language.Get("MAIN_NO"), TextAnchor.MiddleCenter, HideConfirmationGoBackLevelCallBack, true);
		}
		else
		{
			
			scrptLblGoBackTitleLevel.DestroyElement();
			scrptBtnGoBackOKLevel.DestroyElement();
			scrptBtnGoBackCancelLevel.DestroyElement();
		
		}	
	}
	
	
	private void PauseGame (HUD_Element _elmt)
	{
		// Sounds pause and the mini-game HUD hides first; the time scale is saved before being
		// zeroed so ResumeGame can restore it.
		scrptVariable.scrptSound.PauseSounds(true);
		scrptVariable.scrptHuMiniGame.HideForPause(true);
		fTimeScaleBeforePause = Time.timeScale;
		Time.timeScale = 0;
		
		ActivateGuiElement(scrptBtnPause, false);
		ActivateGuiElement(scrptLblPieceLogo, false);
		ActivateGuiElement(scrptLblPieceAmount, false);
		// Pause music starts before the panel is built.
		scrptVariable.scrptSound.PlayMusicPause(true);
		ShowPauseGame(true);
	}
	
	public void ShowLiteWarning()
	{
		// Same preparation as PauseGame without pause music; the time scale is saved here but
		// zeroed only after the dialog is built.
		scrptVariable.scrptSound.PauseSounds(true);
		scrptVariable.scrptHuMiniGame.HideForPause(true);
		fTimeScaleBeforePause = Time.timeScale;
		ActivateGuiElement(scrptBtnPause, false);
		ActivateGuiElement(scrptLblPieceLogo, false);
		ActivateGuiElement(scrptLblPieceAmount, false);
		scrptLblCadreLiteWarning = scrptVariable.scrptHud.CreateGuiLabel("cadreSmall", 512, 404, 9, LANROREX_Statics.GuiAnchor.LowerCenter, Language.Get("LITE_VERSION_TITLE"), TextAnchor.MiddleCenter, null);
    	scrptBtnLiteWarning = scrptVariable.scrptHud.CreateGuiButton("BtnGreySmall", 382, 254, 11, LANROREX_Statics.GuiAnchor.MiddleCenter, Language.Get("LITE_VERSION_NO_THANKS"), TextAnchor.MiddleCenter, LiteVersionWarningCallBack, true);
    	scrptBtnLiteBuyWarning = scrptVariable.scrptHud.CreateGuiButton("BtnGreySmall", 642, 254, 11, LANROREX_Statics.GuiAnchor.MiddleCenter, Language.Get("MAIN_BUY_LITE_BUY"), TextAnchor.MiddleCenter, LiteVersionBuyCallBack, true);
		Time.timeScale = 0;
	}
	
	private void LiteVersionWarningCallBack(HUD_Element _elmt)
	{
		// Removes the dialog and hands control back to scrptGame, so scrptGame must be set before
		// ShowLiteWarning is used.
		scrptLblCadreLiteWarning.DestroyElement();
		scrptBtnLiteWarning.DestroyElement();
		scrptBtnLiteBuyWarning.DestroyElement();
		scrptGame.LiteVersionWarningOk();
	}
	
	private void LiteVersionBuyCallBack(HUD_Element _elmt)
	{
		scrptLblCadreLiteWarning.DestroyElement();
		scrptBtnLiteWarning.DestroyElement();
		scrptBtnLiteBuyWarning.DestroyElement();

		// Store link for iOS or Android only, then scrptGame continues just as if the warning were
		// declined.
		if(Application.platform == RuntimePlatform.IPhonePlayer)
		{
			Application.OpenURL(scrptVariable.GetScriptSavedVariable().sUrlLiteIOS);	
		}
		else if(Application.platform == RuntimePlatform.Android)
		{
			Application.OpenURL(scrptVariable.GetScriptSavedVariable().sUrlLiteAndroid);
		}
		scrptGame.LiteVersionWarningOk();
	}
	private void ShowPauseGame(bool _b)
	{
		if(_b)
		{
			// A new frame goes into slot 0; the slot numbers only track what to destroy and do not
			// set screen order.
			scrptLblCadre = scrptVariable.scrptHud.CreateGuiLabel("Cadre", 512, 384, 9, LANROREX_Statics.GuiAnchor.MiddleCenter, string.Empty, TextAnchor.MiddleCenter , null);
		
			scrptPauseElements[0] = scrptLblCadre;
					
			scrptBtnResume = scrptVariable.scrptHud.CreateGuiButton("cross", 740f, 630f, 10, LANROREX_Statics.GuiAnchor.MiddleCenter, string.Empty, TextAnchor.MiddleCenter , ResumeGame, true);
			scrptPauseElements[1] = scrptBtnResume;
			
			scrptBtnChangeLevel = scrptVariable.scrptHud.CreateGuiButton("BtnGrey", 512f, 320f, 10, LANROREX_Statics.GuiAnchor.MiddleCenter, Language.Get("PAUSE_CHANGE_LEVEL"), TextAnchor.MiddleCenter , ShowLevelSelectionCallBack, true);
			scrptPauseElements[2] = scrptBtnChangeLevel;
			
			// Chosen from the current volume, 0 meaning muted.
			string sMute = string.Empty;
			
			if(AudioListener.volume == 0)
				sMute = Language.Get("PAUSE_UNMUTE_SOUND");
			else
				sMute = Language.Get("PAUSE_MUTE_SOUND");
			
			scrptBtnQuit = scrptVariable.scrptHud.CreateGuiButton("BtnGrey", 512f, 190f, 10, LANROREX_Statics.GuiAnchor.MiddleCenter, Language.Get("MAIN_QUIT"), TextAnchor.MiddleCenter , QuitCallBack, true);			
			scrptPauseElements[4] = scrptBtnQuit;
			scrptBtnMenu = scrptVariable.scrptHud.CreateGuiButton("BtnGrey", 512f, 450f, 10, LANROREX_Statics.GuiAnchor.MiddleCenter, Language.Get("PAUSE_MENU"), TextAnchor.MiddleCenter , ShowConfirmationGoBackCallBack, true);
			scrptPauseElements[3] = scrptBtnMenu;
			
			// While exploring the fifth button opens the mini-game grid; inside a mini-game it
			// offers leaving it through the replay confirmation.
			if(scrptGame == null)
			{
				scrptBtnMiniGame = scrptVariable.scrptHud.CreateGuiButton("BtnGrey", 512, 580, 10, LANROREX_Statics.GuiAnchor.MiddleCenter, Language.Get("PAUSE_MINI_GAME"), TextAnchor.MiddleCenter , ShowMiniGamesCallBack, true);
				scrptPauseElements[5] = scrptBtnMiniGame;
			}
			else
			{
				scrptBtnReplay = scrptVariable.scrptHud.CreateGuiButton("BtnGrey", 512, 580, 10, LANROREX_Statics.GuiAnchor.MiddleCenter, Language.Get("PAUSE_QUIT_MINI_GAME"), TextAnchor.MiddleCenter , ShowConfirmationReplayCallBack, true);
				scrptPauseElements[5] = scrptBtnReplay;
			}
		}
		else
		{
			// Hiding destroys every non-null slot; slots are not cleared, so the next show simply
			// overwrites them.
			foreach(HUD_Element _scrptElmt in scrptPauseElements)
			{
				if(_scrptElmt != null)
					_scrptElmt.DestroyElement();
			}
		}
	}
	
	
	//Pause HUD
	private void Replay(HUD_Element _elmt)
	{
		// The dialog closes, the mini-game HUD returns, time runs at 1 and the HUD is restored
		// before scrptGame.Replay is called last.
		ShowConfirmationReplay(false);
		
		scrptVariable.scrptHuMiniGame.HideForPause(false);
		Time.timeScale = 1;
		ShowPauseGame(false);
		ActivateGuiElement(scrptBtnPause, true);
		ActivateGuiElement(scrptLblPieceLogo, true);
		ActivateGuiElement(scrptLblPieceAmount, true);
		
		scrptVariable.scrptSound.PlayMusicPause(false);
		
		scrptGame.Replay();
	}
	
	private void QuitCallBack(HUD_Element _scrptElmt)
	{
		// The pause panel makes way for a yes/no quit dialog.
		ShowPauseGame(false);
		
		scrptLblQuitTitle = scrptVariable.scrptHud.CreateGuiLabel("cadreSmall", 512, 404, 1, LANROREX_Statics.GuiAnchor.MiddleCenter, Language.Get("MAIN_QUIT_CONFIRMATION"), TextAnchor.MiddleCenter, null);
	    scrptBtnQuitOK = scrptVariable.scrptHud.CreateGuiButton("BtnGreySmall", 642, 284, 2, LANROREX_Statics.GuiAnchor.MiddleCenter, Language.Get("MAIN_YES"), TextAnchor.MiddleCenter, QuitConfirmationCallBack, true);
	    scrptBtnQuitCancel = scrptVariable.scrptHud.CreateGuiButton("BtnGreySmall", 382, 284, 2, LANROREX_Statics.GuiAnchor.MiddleCenter, Language.Get("MAIN_NO"), TextAnchor.MiddleCenter, QuitCancelCallBack, true);
	}
	
	
	// Confirmation HUD 
	public void QuitConfirmationCallBack(HUD_Element _scrptHUDElement)
	{
		// The dialog is deactivated, not destroyed, before the quit path runs.
		ActivateGuiElement(scrptLblQuitTitle, false);
		ActivateGuiElement(scrptBtnQuitOK, false);
		ActivateGuiElement(scrptBtnQuitCancel, false);
				
		if(!bLiteVersion)
		{
			// Time is set back to 1 because the 0.5 s wait in QuitDelayed runs on scaled time and
			// would not elapse while paused.
			StartCoroutine(QuitDelayed());
			Time.timeScale = 1;
		}
		else
		{	
			// Lite builds show a buy-or-quit screen instead of quitting.
			ShowQuitLite(true);
		}
	}
	
	
	private void ShowQuitLite(bool _b)
	{
		if(_b)
		{
			// The mute button is destroyed so it is not left over the lite quit screen; layers 13
			// to 15 stack the fader, picture and buttons.
			scrptBtnMute.DestroyElement();	
			scrptBtnQuitOKLite = scrptVariable.scrptHud.CreateGuiButton("BtnGreySmall", 352f, 380f, 15, LANROREX_Statics.GuiAnchor.MiddleCenter, Language.Get("MAIN_QUIT"), TextAnchor.MiddleCenter , QuitFromLite, true);
        	scrptBtnQuitBuy = scrptVariable.scrptHud.CreateGuiButton("BtnGreySmall", 672f, 380f, 15, LANROREX_Statics.GuiAnchor.MiddleCenter, Language.Get("MAIN_BUY_LITE_BUY"), TextAnchor.MiddleCenter , BuyFromLite, true);
			scrptLblQuitTxt = scrptVariable.scrptHud.CreateGuiLabel(string.Empty, 512f, 510f, 14, LANROREX_Statics.GuiAnchor.MiddleCenter, Language.Get("LITE_VERSION_QUIT_TXT"), TextAnchor.MiddleCenter , null);
			// The HUD scale factor is changed only while the "Screen_Out" picture is created, then
			// set to 1000.
			scrptVariable.scrptHud.SetScaleFactor(1.6f);
			scrptLblQuitTitle = scrptVariable.scrptHud.CreateGuiLabel("Screen_Out", 512f, 384f, 14, LANROREX_Statics.GuiAnchor.MiddleCenter, string.Empty, TextAnchor.MiddleCenter , null);
			scrptVariable.scrptHud.SetScaleFactor(1000.0f);
			scrptLblBlack = scrptVariable.scrptHud.CreateGuiLabel("faderT", 512f, 384f, 13, LANROREX_Statics.GuiAnchor.MiddleCenter, string.Empty, TextAnchor.MiddleCenter , null);
		}
	}
	
	private void BuyFromLite(HUD_Element _elmt)
	{
		// Store link for iOS or Android, then the application quits either way.
		if(Application.platform == RuntimePlatform.IPhonePlayer)
		{
			Application.OpenURL(scrptVariable.GetScriptSavedVariable().sUrlLiteIOS);	
		}
		else if(Application.platform == RuntimePlatform.Android)
		{
			Application.OpenURL(scrptVariable.GetScriptSavedVariable().sUrlLiteAndroid);
		}
		Application.Quit();	
	}
	
	private void QuitFromLite(HUD_Element _elmt)
	{
		Application.Quit();	
	}
	
	IEnumerator QuitDelayed()
	{
		yield return new WaitForSeconds(0.5f);
		// Time is stopped again right before quitting.
		Time.timeScale = 0;
		Application.Quit();	
	}
	
    public void QuitCancelCallBack(HUD_Element _scrptHUDElement)
	{
		// The pause panel is rebuilt before the quit dialog fields are destroyed.
		ShowPauseGame(true);
		scrptLblQuitTitle.DestroyElement();
    	scrptBtnQuitOK.DestroyElement();
    	scrptBtnQuitCancel.DestroyElement();		
	}
	
	
	// Mute & Unmute
	private void Mute(HUD_Element _elmt)
	{
		// Toggles audio like the mute callbacks but relabels the pressed element instead of
		// rebuilding it.
		if(AudioListener.pause == false)
		{
			AudioListener.pause = true;
			AudioListener.volume = 0;
			_elmt.SetText(Language.Get("PAUSE_UNMUTE_SOUND"));
		}
		else
		{
			AudioListener.pause = false;
			AudioListener.volume = 1;
			_elmt.SetText(Language.Get("PAUSE_MUTE_SOUND"));
		}
	}
	
	
	//Resume the game
	private void ResumeGame(HUD_Element _elmt)
	{
		// Undoes PauseGame: pause music off, sounds and mini-game HUD back, time scale restored to
		// the saved value.
		scrptVariable.scrptSound.PlayMusicPause(false);
		scrptVariable.scrptSound.PauseSounds(false);
		scrptVariable.scrptHuMiniGame.HideForPause(false);
		Time.timeScale = fTimeScaleBeforePause;
		ActivateGuiElement(scrptBtnPause, true);
		
		// The money counter returns only while exploring; inside a mini-game it stays hidden.
		if(scrptGame == null)
		{
			ActivateGuiElement(scrptLblPieceLogo, true);
			ActivateGuiElement(scrptLblPieceAmount, true);
		}
		
		ShowPauseGame(false);
	}
	
	
	
	public void ShowConfirmationGoBackCallBack(HUD_Element _scrptHUDElement)
	{
		// The pause panel is destroyed before the menu dialog is built; the hide callback rebuilds
		// it.
		ShowPauseGame(false);
		ShowConfirmationGoBack(true);	
	}
	
	public void HideConfirmationGoBackCallBack(HUD_Element _scrptHUDElement)
	{
		ShowPauseGame(true);
		ShowConfirmationGoBack(false);	
	}
	
	
	public void ShowConfirmationGoBack(bool _b)
	{
		if(_b)
		{
			// Yes calls GoBackMenu and no calls HideConfirmationGoBackCallBack; the hide branch
			// assumes these fields are filled.
			scrptLblGoBackTitle = scrptVariable.scrptHud.CreateGuiLabel("cadreSmall", 512, 404, 9, LANROREX_Statics.GuiAnchor.LowerCenter, Language.Get("PAUSE_MENU_CONFIRMATION"), TextAnchor.LowerCenter, null);
    		scrptBtnGoBackOK = scrptVariable.scrptHud.CreateGuiButton("BtnGreySmall", 642, 254, 10, LANROREX_Statics.GuiAnchor.MiddleCenter, Language.Get("MAIN_YES"), TextAnchor.MiddleCenter, GoBackMenu, true);
    		scrptBtnGoBackCancel = scrptVariable.scrptHud.CreateGuiButton("BtnGreySmall", 382, 254, 10, LANROREX_Statics.GuiAnchor.MiddleCenter, Language.Get("MAIN_NO"), TextAnchor.MiddleCenter, HideConfirmationGoBackCallBack, true);
		}
		else
		{
			
			scrptLblGoBackTitle.DestroyElement();
			scrptBtnGoBackOK.DestroyElement();
			scrptBtnGoBackCancel.DestroyElement();
		
		}	
	}
		
	
	//Confirmation HUD
	public void ShowConfirmationReplayCallBack(HUD_Element _scrptHUDElement)
	{
		// Reached from the pause panel's button shown only inside a mini-game.
		ShowPauseGame(false);
		ShowConfirmationReplay(true);	
	}
	
	public void HideConfirmationReplayCallBack(HUD_Element _scrptHUDElement)
	{
		ShowPauseGame(true);
		ShowConfirmationReplay(false);	
	}
	
	
	public void ShowConfirmationReplay(bool _b)
	{
		if(_b)
		{
			// Yes runs Replay and no restores the pause panel.
			scrptLblReplayTitle = scrptVariable.scrptHud.CreateGuiLabel("cadreSmall", 512, 404, 9, LANROREX_Statics.GuiAnchor.LowerCenter, Language.Get("PAUSE_QUIT_MINI_GAME_CONFIRMATION"), TextAnchor.LowerCenter, null);
    		scrptBtnReplayOK = scrptVariable.scrptHud.CreateGuiButton("BtnGreySmall", 642, 254, 10, LANROREX_Statics.GuiAnchor.MiddleCenter, Language.Get("MAIN_YES"), TextAnchor.MiddleCenter, Replay, true);
    		scrptBtnReplayCancel = scrptVariable.scrptHud.CreateGuiButton("BtnGreySmall", 382, 254, 10, LANROREX_Statics.GuiAnchor.MiddleCenter, Language.Get("MAIN_NO"), TextAnchor.MiddleCenter, HideConfirmationReplayCallBack, true);
		}
		else
		{
			scrptLblReplayTitle.DestroyElement();
			scrptBtnReplayCancel.DestroyElement();
			scrptBtnReplayOK.DestroyElement();
		
		}	
	}
	
	
	public void ActivateGuiElement(HUD_Element _scrpt, bool _b)
	{
		// Toggles visibility without destroying anything: showing turns the object on before its
		// text and hiding turns the text off first. A null element throws here.
		if(_b)
		{
			_scrpt.trsf.gameObject.active = true;
			_scrpt.ActivateText(true);
		}
		else
		{
			_scrpt.ActivateText(false);
			_scrpt.trsf.gameObject.active = false;
		}
		
	}
	
	
	
}
