/*
 * Builds and runs the home menu. On Start it takes the saved-data script from the shared variables
 * object and creates the menu's HUD elements once through the HUD factory, mostly hidden. From
 * then on, screens are switched by activating and deactivating those elements rather than by
 * recreating them. The rate popup, the per-level trophy icons and the lite quit screen are the
 * exceptions and are created on demand. Each button callback hides the current group and shows the
 * next, moving between home, character selection, level selection, player slots with delete
 * confirmation, trophies and quit. Saved data supplies unlock flags, prices, money and slot
 * progress, and purchases, deletions and slot changes are written back through it. BenchmarkEnded
 * is public and is what reveals the home buttons and money counter after loading.
 */
using UnityEngine;
using System.Collections;

public class HUD_MenuHome : MonoBehaviour
{
	/// <summary>
	/// Holds the saved-data answer to whether the rate popup should appear; BenchmarkEnded reads it
	/// to decide whether to show the home buttons itself or leave them to the popup flow.
	/// </summary>
	private bool bCanShowPopupRateWindow;
		
	public LANROREX_CharacterShower scrptCharacterShower;
	public LANROREX_Variables scrptVariables;
	/// <summary>
	/// Resolved in Start from scrptVariables, so every method below assumes Start has already run.
	/// </summary>
	private LANROREX_SavedVariables scrptSavedVariables;
	private LANROREX_Hud scrptHud;
	
	private HUD_Element scrptBtnSoundMute;
	private HUD_Element scrptBtnSoundUnmute;
	
	private HUD_Element scrptLblPieceAmount;
	private HUD_Element scrptLblPieceLogo;
	private HUD_Element scrptLblLoading;
	
	private HUD_Element scrptBtnNewGame;
	private HUD_Element scrptBtnQuit;
	private HUD_Element scrptBtnTrophy;
	/// <summary>
	/// Home-screen group toggled together by ShowHome; filled at the end of the home section of
	/// CreateHomeMenu with the four home buttons plus the player label.
	/// </summary>
	private HUD_Element[] scrptBtnsHome;
	private HUD_Element scrptBtnChangePlayer;
	private HUD_Element scrptlblPlayer;
	private HUD_Element scrptlblCamen;
	private HUD_Element scrptlblBtn;
	private HUD_Element scrptlblBtn1;
	private HUD_Element scrptlblBtn2;
	private HUD_Element scrptlblBtn3;
	private HUD_Element scrptLblQuitTitle;
	private HUD_Element scrptBtnQuitOK;
	private HUD_Element scrptBtnQuitCancel;
	
	// Level Selection
	private HUD_Element scrptLblLevelSelectionTitleCadre;
	private HUD_Element scrptBtnLevelSelectionOk;
	private HUD_Element[] scrptBtnLevels;
	private HUD_Element scrptBtnPrevLevelSelection;
	private HUD_Element[] scrptLblLockersLevel;
	private HUD_Element scrptLblWorld;
	
	// Player Selection
	private HUD_Element scrptLblPlayerSelectionTitle;
	private HUD_Element scrptLblPlayerSelectionTitleCadre;
	private HUD_Element[] scrptBtnPlayerSelectionSlots;
	private HUD_Element[] scrptCrossBtnPlayerSelectionSlots;
	/// <summary>
	/// Slot index remembered between pressing a slot's cross button and confirming the deletion.
	/// </summary>
	private int iCurPlayerToDelete;
	private HUD_Element scrptBtnPlayerSelectionDeleteOK;
	private HUD_Element scrptBtnPlayerSelectionDeleteCancel;
	private HUD_Element scrptLblPlayerSelectionDeleteTitle;
	
	// Character Selection
	private HUD_Element[] scrptBtnCharacters;
	private HUD_Element[] scrptLblLockersCharacters;
	private HUD_Element[] scrptLblCharacterNames;
	private HUD_Element scrptBtnPrevCharacterSelection;
	private HUD_Element scrptBtnGoCharacterSelection;
	private HUD_Element scrptBtnBuyCharacterOK;
	private HUD_Element scrptBtnBuyCharacterNO;
	private HUD_Element scrptLblBuyCharacterTitle;
	/// <summary>
	/// Character index remembered between opening the buy confirmation and pressing its OK button.
	/// </summary>
	private int iCurCharacter;
	
	// Trophy Screen
	private HUD_Element[] scrptlblTrophyTrophies;
	/// <summary>
	/// Ten mini-game icons laid out in two rows of five; ShowTrophy places a trophy label just
	/// below each one.
	/// </summary>
	private HUD_Element[] scrptlblTrophyMiniGame;
	/// <summary>
	/// One level banner per level index (five), all at the same spot, so only the banner for
	/// iCurTrophyLevel is meant to be active.
	/// </summary>
	private HUD_Element[] scrptLblCurLevel;
	private HUD_Element scrptBtnPrevTrophy;
	private HUD_Element scrptBtnPrevLevelTrophy, scrptBtnNextLevelTrophy;
	/// <summary>
	/// Level whose trophies are shown; the arrow callbacks step from it, and ShowTrophy uses it to
	/// hide the previous banner before showing the new one.
	/// </summary>
	private int iCurTrophyLevel;
	
	// Rate PopUp
	private HUD_Element scrptBtnPopUpOK, scrptBtnPopUpNo, scrptBtnPopUpRemind;
	private HUD_Element scrptLblPopUpTitle;
	
	private HUD_Element scrptBtnBuyFull, scrptBtnBuyFullLevelSelection, scrptBtnQuitOKLite, scrptBtnQuitBuy;
	private HUD_Element scrptLblQuitTxt, scrptLblQuitTitleLite, scrptLblBlack;

	
	void Start ()
	{
		// Cleared before anything is built so BenchmarkEnded sees false until CheckPopUpRate has
		// asked the saved data.
		bCanShowPopupRateWindow = false;
		// Must run before CreateHomeMenu, which reads slot progress, characters and levels from
		// this script.
		scrptSavedVariables = scrptVariables.GetScriptSavedVariable();
		scrptHud = scrptVariables.scrptHud;
		CreateHomeMenu();
		// Runs after the menu exists because ShowPopUp hides the home group, which needs
		// scrptBtnsHome to be filled.
		CheckPopUpRate();
	}
	
	private void CheckPopUpRate()
	{
		// The saved-data script decides whether the popup is due; the result is kept so
		// BenchmarkEnded can respect it later.
		bCanShowPopupRateWindow = scrptSavedVariables.DisplayRatePopup();
		if(bCanShowPopupRateWindow == true)
		{
			bCanShowPopupRateWindow = true;
			ShowPopUp(true);
		}
	}
	
	public void CreateHomeMenu()
	{
		// Audio handling buttons
		scrptBtnSoundMute = scrptHud.CreateGuiButton("btnSound1", 60f, 715f, 1, LANROREX_Statics.GuiAnchor.MiddleCenter, string.Empty, TextAnchor.LowerCenter, new Statics.FunctionDelegate(MuteSoundCallBack));
		// Both sound buttons sit at the same position (60, 715), so the code hides one of them to
		// leave a single visible toggle.
		scrptBtnSoundUnmute = scrptHud.CreateGuiButton("btnSound2", 60f, 715f, 1, LANROREX_Statics.GuiAnchor.MiddleCenter, string.Empty, TextAnchor.LowerCenter, new Statics.FunctionDelegate(UnmuteSoundCallBack));
		// While audio is paused the mute button is hidden, leaving the unmute button visible, and
		// the reverse holds when audio is playing. Only hiding happens here, because both buttons
		// start active.
		if (AudioListener.pause == true)
		{
			ActivateGuiElement(scrptBtnSoundMute, false);
		}
		else
		{
			ActivateGuiElement(scrptBtnSoundUnmute, false);
		}
		
		/*
		 * HOMEMENU UI ELEMENT 
		 *  UPPERIGHT BACKGROUND
		 */
		scrptBtnsHome = new HUD_Element[5];
		// Home buttons are stacked at x 800, 150 units apart: 554, 404, 254, 104. Each is hidden
		// right away because the home screen only appears later.
		scrptBtnNewGame = scrptHud.CreateGuiButton("BtnGrey", 800f, 554f, 1, LANROREX_Statics.GuiAnchor.MiddleCenter, Language.Get("MAIN_PLAY"), TextAnchor.LowerCenter, new Statics.FunctionDelegate(ShowCharacterSelectionCallBack));
		ActivateGuiElement(scrptBtnNewGame, false);
		
		scrptBtnTrophy = scrptHud.CreateGuiButton("BtnGrey", 800f, 404f, 1, LANROREX_Statics.GuiAnchor.MiddleCenter, Language.Get("MAIN_TROPHIES"), TextAnchor.LowerCenter, new Statics.FunctionDelegate(ShowTrophyCallBack));
		ActivateGuiElement(scrptBtnTrophy, false);
		
		// The slot label reads as the localized slot word, the current slot number and its
		// progress. For example, slot 1 at 40 percent gives the word followed by "1 : 40%".
		// ShowHome and ChangePlayer rebuild the same text.
		scrptBtnChangePlayer = scrptHud.CreateGuiButton("BtnSave", 800f, 254f, 1, LANROREX_Statics.GuiAnchor.MiddleCenter, Language.Get("MAIN_SLOT") + " " + scrptSavedVariables.GetCurPlayer() + " : " + scrptSavedVariables.GetAvancement(scrptSavedVariables.GetCurPlayer()) + "%", TextAnchor.LowerCenter, new Statics.FunctionDelegate(ShowPlayerSelectionCallBack));
		ActivateGuiElement(scrptBtnChangePlayer, false);
		
		scrptBtnQuit = scrptHud.CreateGuiButton("BtnGrey", 800f, 104f, 1, LANROREX_Statics.GuiAnchor.MiddleCenter, Language.Get("MAIN_QUIT"), TextAnchor.LowerCenter, new Statics.FunctionDelegate(QuitCallBack));
		ActivateGuiElement(scrptBtnQuit, false);
		// A text-free label at screen centre that joins the home group, so it appears and
		// disappears with the home buttons.
		scrptlblPlayer = scrptHud.CreateGuiLabel(string.Empty, 512f, 384f, 101, LANROREX_Statics.GuiAnchor.MiddleCenter, string.Empty, TextAnchor.LowerCenter, null);
		
		// Left visible while loading; UpdateLoadingHud animates its dots and BenchmarkEnded hides
		// it.
		scrptLblLoading = scrptHud.CreateGuiLabel(string.Empty, 200f, 384f, 101, LANROREX_Statics.GuiAnchor.MiddleCenter, Language.Get("LOAD_WAIT"), TextAnchor.MiddleCenter, null);
		
		/*
		 * HOMEMENU PIECE COUNTER
		 */
		scrptLblPieceAmount = scrptHud.CreateGuiLabel(string.Empty, 940f, 730f, 101, LANROREX_Statics.GuiAnchor.MiddleCenter, " ", TextAnchor.MiddleRight, null);
        // The money amount and coin icon stay hidden until BenchmarkEnded, which also fills in the
        // amount through RefreshMoney.
        ActivateGuiElement(scrptLblPieceAmount, false);
        scrptLblPieceLogo = scrptHud.CreateGuiLabel("Piece", 970f, 730f, 101, LANROREX_Statics.GuiAnchor.MiddleCenter, string.Empty, TextAnchor.MiddleCenter, null);
        ActivateGuiElement(scrptLblPieceLogo, false);
		
		
		/*
		 *  QUIT SCREEN 
		 */
		scrptLblQuitTitle = scrptHud.CreateGuiLabel("cadreSmall", 512f, 404f, 1, LANROREX_Statics.GuiAnchor.MiddleCenter, Language.Get("MAIN_QUIT_CONFIRMATION"), TextAnchor.LowerCenter, null);
		// The quit confirmation is a frame label with Yes at x 642 and No at x 382, all hidden
		// until QuitCallBack.
		ActivateGuiElement(scrptLblQuitTitle, false);
		scrptBtnQuitOK = scrptHud.CreateGuiButton("BtnGreySmall", 642f, 284f, 2, LANROREX_Statics.GuiAnchor.MiddleCenter, Language.Get("MAIN_YES"), TextAnchor.LowerCenter, new Statics.FunctionDelegate(QuitConfirmationCallBack));
		ActivateGuiElement(scrptBtnQuitOK, false);
		scrptBtnQuitCancel = scrptHud.CreateGuiButton("BtnGreySmall", 382f, 284f, 2, LANROREX_Statics.GuiAnchor.MiddleCenter, Language.Get("MAIN_NO"), TextAnchor.LowerCenter, new Statics.FunctionDelegate(QuitCancelCallBack));
		ActivateGuiElement(scrptBtnQuitCancel, false);
		
		
		/*
		 * BUY SCREEN
		 */
		scrptBtnBuyFull = scrptHud.CreateGuiButton("BtnGreySmall", 642f, 254f, 11, LANROREX_Statics.GuiAnchor.MiddleCenter, Language.Get("MAIN_BUY_LITE_BUY"), TextAnchor.LowerCenter, new Statics.FunctionDelegate(CharacterSelectionBuyFullVersionCallBack));
		// These two buy buttons open the lite store page. One is shown from the character popup
		// and the other from the level message.
		ActivateGuiElement(scrptBtnBuyFull, false);
		scrptBtnBuyFullLevelSelection = scrptHud.CreateGuiButton("BtnGreySmall", 642f, 284f, 11, LANROREX_Statics.GuiAnchor.MiddleCenter, Language.Get("MAIN_BUY_LITE_BUY"), TextAnchor.LowerCenter, new Statics.FunctionDelegate(LevelSelectionBuyFullVersionCallBack));
		ActivateGuiElement(scrptBtnBuyFullLevelSelection, false);
		
		
		// Safety shortcut :: grouped up for less tedious disable/enable
		scrptBtnsHome[0] = scrptBtnNewGame;
		// Index order matters only for readability; ShowHome walks the whole array the same way
		// for show and hide.
		scrptBtnsHome[1] = scrptBtnTrophy;
		scrptBtnsHome[2] = scrptBtnQuit;
		scrptBtnsHome[3] = scrptBtnChangePlayer;
		scrptBtnsHome[4] = scrptlblPlayer;
		
		// Default
		ShowHome(false);
		
		// Character Shower
		scrptCharacterShower.ShowCharacter(scrptSavedVariables.tCurstructCharacters.iIndice);
		
		
		/*
		 * 	LEVEL SELECTION
		 */
		scrptBtnLevels = new HUD_Button[5];
		scrptLblLockersLevel = new HUD_Element[5];
		// Fixed screen positions for the five level areas on the world map; the locker at each
		// index sits on top of its level area.
		Vector2[] vPos = new Vector2[5];
		vPos[0] = new Vector2(480f, 450f);
		vPos[1] = new Vector2(600f, 590f);
		vPos[2] = new Vector2(780f, 590f);
		vPos[3] = new Vector2(900f, 450f);
		vPos[4] = new Vector2(690f, 350f);
		// Each level button is created with its index i, which LoadLevel reads back as iArgument0
		// to choose the level.
		for (int i = 0 ; i < scrptBtnLevels.Length ; i++)
		{
			scrptBtnLevels[i] = scrptHud.CreateGuiButton("BtnLevelArea_" + i, vPos[i].x, vPos[i].y, 2, LANROREX_Statics.GuiAnchor.MiddleCenter, string.Empty, TextAnchor.LowerCenter, new Statics.FunctionDelegate(LoadLevel), true, i);
			ActivateGuiElement(scrptBtnLevels[i], false);
			
			HUD_Element scrptLbl = scrptHud.CreateGuiLabel("locker", vPos[i].x, vPos[i].y, 3, LANROREX_Statics.GuiAnchor.MiddleCenter, string.Empty, TextAnchor.LowerCenter, null);
			ActivateGuiElement(scrptLbl, false);
			scrptLblLockersLevel[i] = scrptLbl;
		}
		
		// The world map background sits at (690, 450), which is roughly the middle of the five
		// level positions.
		scrptLblWorld = scrptHud.CreateGuiLabel("world", 690f, 450f, 1, LANROREX_Statics.GuiAnchor.MiddleCenter, string.Empty, TextAnchor.LowerCenter, null);
		ActivateGuiElement(scrptLblWorld, false);
		
		// Shared message frame for locked-level feedback; LoadLevel replaces its text before
		// showing it.
		scrptLblLevelSelectionTitleCadre = scrptHud.CreateGuiLabel("cadreSmall", 512f, 404f, 1, LANROREX_Statics.GuiAnchor.MiddleCenter, Language.Get("MAIN_LEVEL_SELECTION_NOT_AVAILABLE"), TextAnchor.LowerCenter, null);
		ActivateGuiElement(scrptLblLevelSelectionTitleCadre, false);
		// The Back button on the locked-level message calls HideLoadLevel, which returns to the
		// level map.
		scrptBtnLevelSelectionOk = scrptHud.CreateGuiButton("BtnGreySmall", 382f, 284f, 2, LANROREX_Statics.GuiAnchor.MiddleCenter, Language.Get("MAIN_BACK"), TextAnchor.LowerCenter, new Statics.FunctionDelegate(HideLoadLevel));
		ActivateGuiElement(scrptBtnLevelSelectionOk, false);
		
		// Back from the level map goes to character selection, not home, through
		// LevelSelectionToPrevCallBack.
		scrptBtnPrevLevelSelection = scrptHud.CreateGuiButton("BtnGreyLarge", 690f, 200f, 1, LANROREX_Statics.GuiAnchor.MiddleCenter, Language.Get("MAIN_BACK"), TextAnchor.LowerCenter, new Statics.FunctionDelegate(LevelSelectionToPrevCallBack));
		ActivateGuiElement(scrptBtnPrevLevelSelection, false);

		
		/*
		 * PLAYER SELECTIOn
		 */
		scrptBtnPlayerSelectionSlots = new HUD_Element[3];
		scrptCrossBtnPlayerSelectionSlots = new HUD_Element[3];
		// Slots are stacked 150 units apart at y = 424 - i * 150, which gives 424, 274 and 124.
		// Each cross button shares its slot's row at x 962.
		for (int i = 0 ; i < scrptBtnPlayerSelectionSlots.Length ; i++)
		{
			// The starting "Slot i" text is replaced by localized text each time
			// ShowPlayerSelection runs.
			scrptBtnPlayerSelectionSlots[i] = scrptHud.CreateGuiButton("BtnSave", 722f, (424f - i * 150f), 1, LANROREX_Statics.GuiAnchor.MiddleCenter, "Slot " + i, TextAnchor.LowerCenter, new Statics.FunctionDelegate(ChangePlayer), true, i);
			ActivateGuiElement(scrptBtnPlayerSelectionSlots[i], false);
			
			// The cross button carries the same index i, so the delete confirmation knows which
			// slot to erase.
			scrptCrossBtnPlayerSelectionSlots[i] = scrptHud.CreateGuiButton("cross", 962f, (424f - i * 150f), 1, LANROREX_Statics.GuiAnchor.MiddleCenter, string.Empty, TextAnchor.LowerCenter, new Statics.FunctionDelegate(ShowPlayerSelectionDeleteCallBack), true, i);
			ActivateGuiElement(scrptCrossBtnPlayerSelectionSlots[i], false);
		}
		
		// The title frame and the title text are two separate elements, toggled together at the
		// end of ShowPlayerSelection.
		scrptLblPlayerSelectionTitleCadre = scrptHud.CreateGuiLabel("cadreTitle", 512f, 620f, 0, LANROREX_Statics.GuiAnchor.MiddleCenter, string.Empty, TextAnchor.LowerCenter, null);
		ActivateGuiElement(scrptLblPlayerSelectionTitleCadre, false);
		
		scrptLblPlayerSelectionTitle = scrptHud.CreateGuiLabel(string.Empty, 512f, 650f, 1, LANROREX_Statics.GuiAnchor.MiddleCenter, Language.Get("MAIN_SAVE_TITLE"), TextAnchor.MiddleCenter, null);
		ActivateGuiElement(scrptLblPlayerSelectionTitle, false);
		
		scrptLblPlayerSelectionDeleteTitle = scrptHud.CreateGuiLabel("cadreSmall", 512f, 404f, 1, LANROREX_Statics.GuiAnchor.MiddleCenter, Language.Get("MAIN_ERASE_GAME"), TextAnchor.LowerCenter, null);
		ActivateGuiElement(scrptLblPlayerSelectionDeleteTitle, false);		
		scrptBtnPlayerSelectionDeleteOK = scrptHud.CreateGuiButton("BtnGreySmall", 642f, 284f, 2, LANROREX_Statics.GuiAnchor.MiddleCenter, Language.Get("MAIN_YES"), TextAnchor.LowerCenter, new Statics.FunctionDelegate(PlayerSelectionDeletePlayerCallBack));
		ActivateGuiElement(scrptBtnPlayerSelectionDeleteOK, false);
		scrptBtnPlayerSelectionDeleteCancel = scrptHud.CreateGuiButton("BtnGreySmall", 382f, 284f, 2, LANROREX_Statics.GuiAnchor.MiddleCenter, Language.Get("MAIN_NO"), TextAnchor.LowerCenter, new Statics.FunctionDelegate(PlayerSelectionDeleteToPlayerSelectionCallBack));
		ActivateGuiElement(scrptBtnPlayerSelectionDeleteCancel, false);
		
		
		/*
		 * CHARACTER SELECTION
		 */
		scrptBtnCharacters             = new HUD_Element[8];
		// The three arrays are parallel, so index i refers to the same character in each.
		scrptLblLockersCharacters      = new HUD_Element[8];
		scrptLblCharacterNames         = new HUD_Element[8];
		
		// The loop is fixed at 8, so tstructCharacters in saved data must have at least eight
		// entries.
		for (int i = 0 ; i < 8 ; i++)
		{
			// The character's saved name doubles as the button's sprite name.
			string sz = scrptSavedVariables.tstructCharacters[i].sName;
			// The characters form a 4 by 2 grid: x = 500 + 150 * (i % 4) and y = 600 - 200 * (i /
			// 4). For example, i = 5 gives (650, 400). The button's text is later set to the
			// price, or cleared once the character is unlocked.
			scrptBtnCharacters[i] = scrptHud.CreateGuiButton(sz, 500f + 150f * (i % 4), 600f - 200f * (i / 4), 1, LANROREX_Statics.GuiAnchor.MiddleCenter, " ", TextAnchor.LowerCenter, new Statics.FunctionDelegate(ShowCharacterCallBack), true, i, true);
			ActivateGuiElement(scrptBtnCharacters[i], false);
			
			
            // The locker uses the same grid position as its character button.
            HUD_Element scrptLockerCharacter = scrptHud.CreateGuiLabel("locker", 500f + 150f * (i % 4), 600f - 200f * (i / 4), 3, LANROREX_Statics.GuiAnchor.MiddleCenter, string.Empty, TextAnchor.LowerCenter, null);
            ActivateGuiElement(scrptLockerCharacter, false);
            scrptLblLockersCharacters[i] = scrptLockerCharacter;
			
            // Label of character
			scrptLblCharacterNames[i] = scrptHud.CreateGuiLabel(string.Empty, 500f + 150f * (i % 4), 500f - 200f * (i / 4), 1, LANROREX_Statics.GuiAnchor.MiddleCenter, Language.Get("CHARACTER_" + i), TextAnchor.LowerCenter, null);
			// Each name label sits 100 units below its button and takes its text from the
			// localization key built from the index.
			ActivateGuiElement(scrptLblCharacterNames[i], false);
		}
		
		// Back at y 100 and Play at y 220 share x 730; Play leads on to the level map.
		scrptBtnPrevCharacterSelection = scrptHud.CreateGuiButton("BtnGreyLarge", 730f, 100f, 1, LANROREX_Statics.GuiAnchor.MiddleCenter, Language.Get("MAIN_BACK"), TextAnchor.LowerCenter, new Statics.FunctionDelegate(CharacterSelectionToPrevCallBack));
		ActivateGuiElement(scrptBtnPrevCharacterSelection, false);
		scrptBtnGoCharacterSelection = scrptHud.CreateGuiButton("BtnGreyLarge", 730f, 220f, 1, LANROREX_Statics.GuiAnchor.MiddleCenter, Language.Get("MAIN_PLAY"), TextAnchor.LowerCenter, new Statics.FunctionDelegate(ShowLevelSelectionCallBack));
		ActivateGuiElement(scrptBtnGoCharacterSelection, false);
		
		// One frame serves all three buy outcomes (can buy, not enough money, lite version);
		// ShowCharacterCallBack sets its text each time.
		scrptLblBuyCharacterTitle = scrptHud.CreateGuiLabel("cadreSmall", 512f, 404f, 9, LANROREX_Statics.GuiAnchor.LowerCenter, Language.Get("MAIN_BUY_CHARACTER"), TextAnchor.LowerCenter, null);
		ActivateGuiElement(scrptLblBuyCharacterTitle, false);
		// OK buys the character remembered in iCurCharacter. The second button closes the popup
		// without buying.
		scrptBtnBuyCharacterOK = scrptHud.CreateGuiButton("BtnGreySmall", 642f, 254f, 11, LANROREX_Statics.GuiAnchor.MiddleCenter, Language.Get("MAIN_YES"), TextAnchor.LowerCenter, new Statics.FunctionDelegate(BuyCharacterCallBack));
		ActivateGuiElement(scrptBtnBuyCharacterOK, false);
		scrptBtnBuyCharacterNO = scrptHud.CreateGuiButton("BtnGreySmall", 382f, 254f, 11, LANROREX_Statics.GuiAnchor.MiddleCenter, Language.Get("MAIN_BACK"), TextAnchor.LowerCenter, new Statics.FunctionDelegate(HideConfirmationBuyCallBack));
		ActivateGuiElement(scrptBtnBuyCharacterNO, false);
		
		
		/*
		 * TROPHIES
		 */
		iCurTrophyLevel = 0;

		// Trophy labels are left null here; ShowTrophy creates them per level, and this array only
		// keeps them so they can be destroyed.
		scrptlblTrophyTrophies = new HUD_Element[10];
		scrptlblTrophyMiniGame = new HUD_Element[10];
		for (int i = 0 ; i < 10 ; i++)
		{
			// The icon grid is five columns and two rows: x = 192 + 160 * (i % 5) and y = 490 -
			// 200 * (i / 5). For example, i = 7 gives (512, 290). Sprite names are numbered from
			// 1, so i = 0 uses the icon ending in 1.
			scrptlblTrophyMiniGame[i] = scrptHud.CreateGuiLabel("IcoMiniGameTrophy_" + (i + 1), 192f + 160f * (i % 5), 490f - 200f * (i / 5), 3, LANROREX_Statics.GuiAnchor.MiddleCenter, string.Empty, TextAnchor.LowerCenter, null);
			ActivateGuiElement(scrptlblTrophyMiniGame[i], false);
		}
		
		scrptBtnPrevTrophy = scrptHud.CreateGuiButton("BtnGreyLarge", 512f, 80f, 1, LANROREX_Statics.GuiAnchor.MiddleCenter, Language.Get("MAIN_BACK"), TextAnchor.LowerCenter, new Statics.FunctionDelegate(TrophyToPrevCallBack));
		ActivateGuiElement(scrptBtnPrevTrophy, false);
		
		scrptLblCurLevel = new HUD_Element[5];
		for (int i = 0 ; i < 5 ; i++)
		{
			// The banner sprites reuse the level-area art, all centred at (512, 660) between the
			// two arrows.
			scrptLblCurLevel[i] = scrptHud.CreateGuiLabel("BtnLevelArea_" + i, 512f, 660f, 3, LANROREX_Statics.GuiAnchor.MiddleCenter, string.Empty, TextAnchor.LowerCenter, null);
			ActivateGuiElement(scrptLblCurLevel[i], false);
		}
		
		// The arrows sit at x 380 and 644, on either side of the banner; ShowTrophy decides which
		// of them are visible for the current level.
		scrptBtnPrevLevelTrophy = scrptHud.CreateGuiButton("Arrowl", 380f, 660f, 1, LANROREX_Statics.GuiAnchor.MiddleCenter, string.Empty, TextAnchor.LowerCenter, new Statics.FunctionDelegate(PrevLevelTrophyCallBack));
		ActivateGuiElement(scrptBtnPrevLevelTrophy, false);
		scrptBtnNextLevelTrophy = scrptHud.CreateGuiButton("Arrow", 644f, 660f, 1, LANROREX_Statics.GuiAnchor.MiddleCenter, string.Empty, TextAnchor.LowerCenter, new Statics.FunctionDelegate(NextLevelTrophyCallBack));
		ActivateGuiElement(scrptBtnNextLevelTrophy, false);
        
		// Each coroutine reapplies the sound-button visibility half a second later, after the
		// audio state may have been set elsewhere.
		StartCoroutine(DelayCheckSound());
		StartCoroutine(DelayCheckSound());
	}
	
	
	/*
	 * PopUp for Rating App
	 *  
	 */
	private void ShowPopUp(bool _b)
	{
		// Showing creates the popup's three buttons and its frame and hides home. Hiding destroys
		// them and restores home. A hide is expected only after a show has created the elements.
		if(_b)
		{
				ShowHome(false);
				// The three choices are spaced 250 units apart on one row: Rate at 762, No at 512
				// and Remind at 262.
				scrptBtnPopUpOK = scrptHud.CreateGuiButton("BtnGreySmall", 762f, 254f, 11, LANROREX_Statics.GuiAnchor.MiddleCenter, Language.Get("MAIN_POPUP_RATE_YES"), TextAnchor.LowerCenter, new Statics.FunctionDelegate(ConfirmRatePopupCallBack));
				scrptBtnPopUpNo = scrptHud.CreateGuiButton("BtnGreySmall", 512f, 254f, 11, LANROREX_Statics.GuiAnchor.MiddleCenter, Language.Get("MAIN_POPUP_RATE_NO"), TextAnchor.LowerCenter, new Statics.FunctionDelegate(HideRatePopupCallBack));
				scrptBtnPopUpRemind = scrptHud.CreateGuiButton("BtnGreySmall", 262f, 254f, 11, LANROREX_Statics.GuiAnchor.MiddleCenter, Language.Get("MAIN_POPUP_RATE_REMIND"), TextAnchor.LowerCenter, new Statics.FunctionDelegate(RemindPopupCallBack));
				scrptLblPopUpTitle = scrptHud.CreateGuiLabel("cadreSmall", 512f, 404f, 9, LANROREX_Statics.GuiAnchor.LowerCenter, Language.Get("MAIN_POPUP_RATE_TEXT"), TextAnchor.LowerCenter, null);
		}
		else
		{
				// Home comes back first and the popup elements are then destroyed; each of the
				// three callbacks ends here.
				ShowHome(true);
				scrptBtnPopUpOK.DestroyElement();
				scrptBtnPopUpNo.DestroyElement();
				scrptBtnPopUpRemind.DestroyElement();
				scrptLblPopUpTitle.DestroyElement();
		}

	}
	
	/// <summary>
	/// Records in saved data that the app was rated, closes the popup, then opens the store page
	/// for the running platform and version. Other platforms only record and close.
	/// </summary>
	private void ConfirmRatePopupCallBack(HUD_Element _scrptHUDElement)
	{
		scrptSavedVariables.ApplicationIsRated();
		ShowPopUp(false);
		
		// The lite flag chooses between the lite and full store URLs held in saved data.
		if (Application.platform == RuntimePlatform.IPhonePlayer)
		{
			if (scrptSavedVariables.bLiteVersion)
			{
				Application.OpenURL(scrptVariables.GetScriptSavedVariable().sUrlLiteIOS);
			}
			else 
			{
				Application.OpenURL(scrptVariables.GetScriptSavedVariable().sUrlIOS);
			}
		}
		else if (Application.platform == RuntimePlatform.Android)
		{	
			if (scrptSavedVariables.bLiteVersion)
			{
				Application.OpenURL(scrptVariables.GetScriptSavedVariable().sUrlLiteAndroid);
			}
			else 
			{
				Application.OpenURL(scrptVariables.GetScriptSavedVariable().sUrlAndroid);
			}
		}
	}
	
	/// <summary>
	/// Returns the level map to its normal state before opening the store, like HideLoadLevel does,
	/// so the message does not stay on screen.
	/// </summary>
	private void LevelSelectionBuyFullVersionCallBack(HUD_Element _elmt)
	{
		ShowLevelSelection(true);
		ActivateGuiElement(scrptLblLevelSelectionTitleCadre, false);
		ActivateGuiElement(scrptBtnLevelSelectionOk, false);
		ActivateGuiElement(scrptBtnBuyFullLevelSelection, false);
		
		// Only iOS and Android open a page. Both use the lite URLs because this button is shown
		// only in the lite version.
		if (Application.platform == RuntimePlatform.IPhonePlayer) Application.OpenURL(scrptVariables.GetScriptSavedVariable().sUrlLiteIOS);
		else if (Application.platform == RuntimePlatform.Android) Application.OpenURL(scrptVariables.GetScriptSavedVariable().sUrlLiteAndroid);
	}
	
	/// <summary>
	/// Closes every element of the character purchase popup and restores the character grid before
	/// opening the lite store page.
	/// </summary>
	private void CharacterSelectionBuyFullVersionCallBack(HUD_Element _elmt)
	{
		ActivateGuiElement(scrptBtnBuyFull, false);
		ActivateGuiElement(scrptBtnBuyCharacterOK, false);
		ActivateGuiElement(scrptBtnBuyCharacterNO, false);
		ActivateGuiElement(scrptLblBuyCharacterTitle, false);
		
		ShowCharacterSelection(true);
		
		if (Application.platform == RuntimePlatform.IPhonePlayer) Application.OpenURL(scrptVariables.GetScriptSavedVariable().sUrlLiteIOS);
		else if (Application.platform == RuntimePlatform.Android) Application.OpenURL(scrptVariables.GetScriptSavedVariable().sUrlLiteAndroid);
	}
	
	/// <summary>
	/// The No answer is recorded so the saved data can stop offering the popup, unlike Remind,
	/// which only closes it.
	/// </summary>
	private void HideRatePopupCallBack(HUD_Element _scrptHUDElement)
	{	
		scrptSavedVariables.DontRateApplication();
		ShowPopUp(false);
	}
	
	/// <summary>
	/// Closes the popup without writing anything, so DisplayRatePopup can report it as due again
	/// later.
	/// </summary>
	private void RemindPopupCallBack(HUD_Element _scrptHUDElement)
	{
		ShowPopUp(false);
	}
	

	
    /// <summary>
    /// Waits half a second, then hides whichever sound button does not match AudioListener.pause,
    /// as CreateHomeMenu does.
    /// </summary>
    private IEnumerator DelayCheckSound()
    {
		yield return new WaitForSeconds(0.5f);
	 	if (AudioListener.pause == true)
		{
			ActivateGuiElement(scrptBtnSoundMute, false);
		}
		else
		{
			ActivateGuiElement(scrptBtnSoundUnmute, false);
		}
	}
	
	/// <summary>
	/// Pauses audio, sets the global volume to 0 and swaps the visible button, so the unmute button
	/// takes the mute button's place.
	/// </summary>
	private void MuteSoundCallBack(HUD_Element _scrptHUDElement)
	{	
		AudioListener.pause = true;
		AudioListener.volume = 0.0f;
		
		ActivateGuiElement(scrptBtnSoundMute, false);
		ActivateGuiElement(scrptBtnSoundUnmute, true);
	}
	
	/// <summary>
	/// Reverses MuteSoundCallBack: it resumes audio, sets the volume to full (1.0) and shows the
	/// mute button again.
	/// </summary>
	private void UnmuteSoundCallBack(HUD_Element _scrptHUDElement)
	{
        AudioListener.pause = false;
		AudioListener.volume = 1.0f;

		ActivateGuiElement(scrptBtnSoundMute, true);
		ActivateGuiElement(scrptBtnSoundUnmute, false);
	}
	
	
	//**********************************************************************
	                      //Acivate and deactivate HUD
	//**********************************************************************
	
	public void BenchmarkEnded()
	{
		// When the rate popup is up, the home buttons stay hidden; closing the popup brings them
		// back through ShowPopUp(false).
		if(!bCanShowPopupRateWindow)
		{
			ShowHome(true);
		}
		
        // The money label is shown before RefreshMoney writes its text, and the loading label is
        // hidden last.
        ActivateGuiElement(scrptLblPieceAmount, true);
		RefreshMoney();
		ActivateGuiElement(scrptLblPieceLogo, true);
		ActivateGuiElement(scrptLblLoading, false);
	}
	
	/// <summary>
	/// Rewrites the loading text from the state number: 0, 1 or 2 appends one, two or three dots,
	/// and 3 appends nothing. For example, state 2 shows the wait text followed by "...". Any other
	/// value leaves the text unchanged.
	/// </summary>
	public void UpdateLoadingHud(int _iState)
	{
		switch(_iState)
		{
			case 0:
				scrptLblLoading.trsfText.guiText.text = Language.Get("LOAD_WAIT") + ".";
				break;
			case 1:
				scrptLblLoading.trsfText.guiText.text = Language.Get("LOAD_WAIT") + "..";
				break;
			case 2:
				scrptLblLoading.trsfText.guiText.text = Language.Get("LOAD_WAIT") + "...";
				break;
			case 3:
				scrptLblLoading.trsfText.guiText.text = Language.Get("LOAD_WAIT") + "";
				break;
		}
	}
	
	/// <summary>
	/// Showing rebuilds the ten trophy labels for _iLevel and moves the banner and arrows to that
	/// level. Hiding destroys the labels and hides the icons, banner and arrows. The Back button
	/// follows _b in both cases.
	/// </summary>
	private void ShowTrophy(bool _b, int _iLevel)
	{
		if (_b == true)
		{
			for (int i = 0 ; i < 10 ; i++)
			{
				// The trophy value read from the level's mini-game entry chooses the sprite. For
				// example, 3 selects "trophy_03". The value is expected to be a single digit to
				// match that name pattern.
				int iTrophyType = scrptSavedVariables.tstructLevels[_iLevel].tsMiniGames[i].iTrophy;
				
				// The label from the previously shown level is destroyed before its replacement is
				// created, so switching levels does not stack labels.
				if (scrptlblTrophyTrophies[i] != null) scrptlblTrophyTrophies[i].DestroyElement();
				// Each trophy sits 70 units below its mini-game icon. For example, i = 7 gives
				// (512, 220), below the icon at (512, 290).
				scrptlblTrophyTrophies[i] = scrptHud.CreateGuiLabel("trophy_0" + iTrophyType, 192f + 160f * (i % 5), 420f - 200f * (i / 5), 5, LANROREX_Statics.GuiAnchor.MiddleCenter, string.Empty, TextAnchor.LowerCenter, null);
				ActivateGuiElement(scrptlblTrophyMiniGame[i], _b);
			}
			
			// The banner of the previous level is hidden before the new one is shown further down.
			ActivateGuiElement(scrptLblCurLevel[iCurTrophyLevel], false);
			
			// The next arrow shows only for levels 0 and 1, so arrow navigation stops at level 2.
			// For example, from level 1 pressing next loads level 2 and hides the arrow.
			if (_iLevel < 2)
			{
				ActivateGuiElement(scrptBtnNextLevelTrophy, true);
			}
			else
			{
				ActivateGuiElement(scrptBtnNextLevelTrophy, false);
			}
			
			// The previous arrow is hidden on level 0, which keeps PrevLevelTrophyCallBack from
			// asking for level -1.
			if (_iLevel > 0)
			{
				ActivateGuiElement(scrptBtnPrevLevelTrophy, true);
			}
			else
			{
				ActivateGuiElement(scrptBtnPrevLevelTrophy, false);
			}
			
			ActivateGuiElement(scrptLblCurLevel[_iLevel], true);
			// Stored after the banner switch so the next call knows which banner to hide.
			iCurTrophyLevel = _iLevel;
		}
		else
		{
			// Each pass also hides the current level's banner; the arrows are hidden after the
			// loop.
			for (int i = 0 ; i < 10 ; i++)
			{
				scrptlblTrophyTrophies[i].DestroyElement();
				ActivateGuiElement(scrptlblTrophyMiniGame[i], _b);
				ActivateGuiElement(scrptLblCurLevel[iCurTrophyLevel], false);
			}
			ActivateGuiElement(scrptBtnPrevLevelTrophy, _b);
			ActivateGuiElement(scrptBtnNextLevelTrophy, _b);
		}
		
		ActivateGuiElement(scrptBtnPrevTrophy, _b);
	}
	
	/// <summary>
	/// Moves one level forward; reachable only while the next arrow is visible, which ShowTrophy
	/// limits to levels 0 and 1.
	/// </summary>
	private void NextLevelTrophyCallBack(HUD_Element _elmt)
	{
		ShowTrophy(true, iCurTrophyLevel + 1);
	}
	
	/// <summary>
	/// Moves one level back; reachable only while the previous arrow is visible, that is, above
	/// level 0.
	/// </summary>
	private void PrevLevelTrophyCallBack(HUD_Element _elmt)
	{
		ShowTrophy(true, iCurTrophyLevel - 1);
	}
	
	/// <summary>
	/// The trophy screen always opens on level 0, whatever level was viewed last.
	/// </summary>
	private void ShowTrophyCallBack(HUD_Element _scrptHUDElement)
	{
		ShowHome(false);
		ShowTrophy(true, 0);
	}
	
	/// <summary>
	/// Restores home, then destroys the trophy labels; the level argument is ignored when hiding.
	/// </summary>
	private void TrophyToPrevCallBack(HUD_Element _scrptHUDElement)
	{
		ShowHome(true);
		ShowTrophy(false, 0);
	}
	
	/// <summary>
	/// When showing, the slot button text is rebuilt first, so it reflects progress or slot changes
	/// made since the menu was built.
	/// </summary>
	private void ShowHome(bool _b)
	{
		if (_b == true)
		{
			scrptBtnChangePlayer.SetText(Language.Get("MAIN_SLOT") + " " + scrptSavedVariables.GetCurPlayer() + " : " + scrptSavedVariables.GetAvancement(scrptSavedVariables.GetCurPlayer()) + "%");
		}
		
		// Toggles the four home buttons and the player label together.
		foreach(HUD_Element scrptBtn in scrptBtnsHome)
		{
			ActivateGuiElement(scrptBtn, _b);
		}
	}
	
	/// <summary>
	/// Showing activates all five level buttons and shows a locker only on levels whose saved
	/// unlock flag is false. Hiding turns off every button and locker, plus the map and the Back
	/// button.
	/// </summary>
	private void ShowLevelSelection(bool _b)
	{
		if (_b == true)
		{
			for (int i = 0 ; i < 5 ; i++)
			{
                bool bDebloqued = scrptSavedVariables.tstructLevels[i].bDebloqued;

				ActivateGuiElement(scrptBtnLevels[i], _b);
                // The locker is the inverse of the unlock flag. A locked level's button stays
                // clickable so LoadLevel can explain why it will not start.
                ActivateGuiElement(scrptLblLockersLevel[i], !bDebloqued);
			}
		}
		else
		{			
			for (int i = 0 ; i < 5 ; i++)
			{
				ActivateGuiElement(scrptBtnLevels[i], _b);
                ActivateGuiElement(scrptLblLockersLevel[i], _b);
			}
		}
		ActivateGuiElement(scrptLblWorld, _b);
		ActivateGuiElement(scrptBtnPrevLevelSelection, _b);
	}

	/// <summary>
	/// Showing refreshes each character button's text from saved data, so unlocks and purchases
	/// appear immediately; hiding simply turns the grid off.
	/// </summary>
	private void ShowCharacterSelection(bool _b)
	{
		// Character Selection
		if (_b == true)
		{
			for (int i = 0 ; i < 8 ; i++)
			{
                bool bDebloqued = scrptSavedVariables.tstructCharacters[i].bDebloqued;
				
                ActivateGuiElement(scrptBtnCharacters[i], _b);
                
				if(!bDebloqued)
				{
					// A locked character shows its price as text. For example, a price of 300
					// shows "300". Unlocked characters show no text.
					scrptBtnCharacters[i].SetText(scrptSavedVariables.tstructCharacters[i].iPrice + string.Empty);
				}
				else
				{
					scrptBtnCharacters[i].SetText(string.Empty);
				}
				
				ActivateGuiElement(scrptLblCharacterNames[i], _b);
			}
		}
		else
		{
			for (int i = 0 ; i < 8 ; i++)
			{
				ActivateGuiElement(scrptBtnCharacters[i], _b);
				ActivateGuiElement(scrptLblCharacterNames[i], _b);
			}
		}
			
		ActivateGuiElement(scrptBtnPrevCharacterSelection, _b);
		ActivateGuiElement(scrptBtnGoCharacterSelection, _b);
	}

	/// <summary>
	/// Each visible slot shows its progress only if it holds a player, and its cross button appears
	/// only then, so empty slots cannot be deleted.
	/// </summary>
	private void ShowPlayerSelection(bool _b)
	{
		if(_b == true)
		{
            for (int i = 0; i < 3; i++)
            {
                // Saved data reports -1 for a slot with no player; any other value means the slot
                // is in use.
                bool bExists = scrptSavedVariables.GetExistingPlayer(i) != -1;
                ActivateGuiElement(scrptBtnPlayerSelectionSlots[i], _b);
                if(bExists)
                {
                    scrptBtnPlayerSelectionSlots[i].SetText(Language.Get("MAIN_SLOT") + " " + i + " : " + scrptSavedVariables.GetAvancement(i) + "%");
                }
                else
                {
                    scrptBtnPlayerSelectionSlots[i].SetText(Language.Get("MAIN_SLOT") + " " + i);
                }
                // The cross button's visibility follows bExists rather than _b, so empty slots
                // keep it hidden.
                ActivateGuiElement(scrptCrossBtnPlayerSelectionSlots[i], bExists);
            }
			// The money counter is refreshed because deletions and slot switches can change the
			// amount held.
			RefreshMoney();
		}
		else
		{
			for(int i = 0 ; i < 3 ; i++)
			{
                ActivateGuiElement(scrptBtnPlayerSelectionSlots[i], _b);
                ActivateGuiElement(scrptCrossBtnPlayerSelectionSlots[i], _b);
			}
		}
			
		ActivateGuiElement(scrptLblPlayerSelectionTitleCadre, _b);
		ActivateGuiElement(scrptLblPlayerSelectionTitle, _b);
	}

	/// <summary>
	/// Toggles the erase confirmation frame and its Yes and No buttons as a group.
	/// </summary>
	private void ShowPlayerSelectionDelete(bool _b)
	{		
		ActivateGuiElement(scrptBtnPlayerSelectionDeleteOK, _b);
		ActivateGuiElement(scrptBtnPlayerSelectionDeleteCancel, _b);		
		ActivateGuiElement(scrptLblPlayerSelectionDeleteTitle, _b);
	}
	
	private void ShowPlayerSelectionDeleteCallBack(HUD_Element _scrptHUDElement)
	{
		// The index comes from the pressed cross button, created with its slot number; the Yes
		// callback reads it back later.
		iCurPlayerToDelete = _scrptHUDElement.iArgument0;
		
		// The slot list is hidden while the confirmation is on screen; both answers bring it back.
		ShowPlayerSelection(false);
		ShowPlayerSelectionDelete(true);
	}
	
	/// <summary>
	/// Reached from the Play button on the character screen; the character chosen there is already
	/// stored in saved data.
	/// </summary>
	public void ShowLevelSelectionCallBack(HUD_Element _scrptHUDElement)
	{
		// Show Level selection background
		ShowCharacterSelection(false);
		ShowLevelSelection(true);
	}
	
	/// <summary>
	/// Previews the clicked character at once. An unlocked one becomes current and plays its music.
	/// A locked one opens a popup whose contents depend on the lite flag and the money held.
	/// </summary>
	public void ShowCharacterCallBack(HUD_Element _scrptHUDElement)
	{
		scrptCharacterShower.ShowCharacter(_scrptHUDElement.iArgument0);
		
		// In the full version a locked character can be bought with money, while in the lite
		// version it can only lead to the full-version store.
		if (!scrptVariables.GetScriptSavedVariable().bLiteVersion)
		{
			if (scrptSavedVariables.tstructCharacters[_scrptHUDElement.iArgument0].bDebloqued == true)
			{
				scrptVariables.scrptSound.PlayMusic(_scrptHUDElement.iArgument0 + 1, 0.5f, false, true);
				// Music track number is the character index plus 1. For example, character 2 plays
				// track 3.
				scrptSavedVariables.tCurstructCharacters = scrptSavedVariables.tstructCharacters[_scrptHUDElement.iArgument0];
			}
			else
			{
				// The grid is hidden so the purchase popup stands alone; its close button brings
				// the grid back.
				ShowCharacterSelection(false);
				// Having exactly the price counts as enough. For example, 300 money buys a
				// character priced 300 and leaves 0.
				if (scrptSavedVariables.iMoney >= scrptSavedVariables.tstructCharacters[_scrptHUDElement.iArgument0].iPrice)
				{
					// We have the money to buy it
					iCurCharacter = _scrptHUDElement.iArgument0;
					
					// OK is shown only on this branch, so BuyCharacterCallBack runs only when the
					// player can pay.
					ActivateGuiElement(scrptBtnBuyCharacterOK, true);
					ActivateGuiElement(scrptBtnBuyCharacterNO, true);
					ActivateGuiElement(scrptLblBuyCharacterTitle, true);
					
					scrptLblBuyCharacterTitle.SetText(Language.Get("MAIN_BUY_CHARACTER"));
				}
				else
				{
					// Not enough money
					ActivateGuiElement(scrptBtnBuyCharacterNO, true);
					// Only the close button and the message are shown here, so no purchase can
					// start.
					ActivateGuiElement(scrptLblBuyCharacterTitle, true);
					
					scrptLblBuyCharacterTitle.SetText(Language.Get("MAIN_BUY_NOT_ENOUGH_MONEY"));
				}
			}
		}
		else 
		{
			// Same unlocked path as the full version: preview, music and selection.
			if (scrptSavedVariables.tstructCharacters[_scrptHUDElement.iArgument0].bDebloqued == true)
			{
				scrptVariables.scrptSound.PlayMusic(_scrptHUDElement.iArgument0 + 1, 0.5f, false, true);
				scrptSavedVariables.tCurstructCharacters = scrptSavedVariables.tstructCharacters[_scrptHUDElement.iArgument0];
			}
			else
			{
				ShowCharacterSelection(false);
								
				// Shows the lite buy button in place of OK, so the popup leads to the store
				// instead of a purchase.
				ActivateGuiElement(scrptBtnBuyFull, true);
				ActivateGuiElement(scrptBtnBuyCharacterNO, true);
				ActivateGuiElement(scrptLblBuyCharacterTitle, true);
				
				scrptLblBuyCharacterTitle.SetText(Language.Get("MAIN_BUY_NOT_LITE_VERSION"));
			}
			
		}
	}
	
	/// <summary>
	/// Completes the purchase of iCurCharacter: selects it, plays its music, saves the unlock,
	/// takes the price off the money and saves that, then closes the popup.
	/// </summary>
	private void BuyCharacterCallBack(HUD_Element _elmt)
	{
		// Take background music and set this char default music to bg music
		scrptVariables.scrptSound.PlayMusic(iCurCharacter + 1, 0.5f, false, true);
		// The current character is assigned before the unlock flag changes.
		scrptSavedVariables.tCurstructCharacters = scrptSavedVariables.tstructCharacters[iCurCharacter];
		
		// The flag is set on both the current selection and the array entry, so both agree whether
		// or not they share storage.
		scrptSavedVariables.tCurstructCharacters.bDebloqued = true;
		scrptSavedVariables.tstructCharacters[iCurCharacter].bDebloqued = true;
		// Unlocks are saved before the money is deducted.
		scrptSavedVariables.SaveCharacters();
		
		scrptCharacterShower.ShowCharacter(scrptSavedVariables.tCurstructCharacters.iIndice);
		
		// Deducts the price read from the array entry. For example, 500 money minus a price of 300
		// leaves 200, which RefreshMoney then displays.
		scrptSavedVariables.iMoney -= scrptSavedVariables.tstructCharacters[iCurCharacter].iPrice;
		RefreshMoney();
		// The counter is refreshed on screen before the new balance is written to saved data.
		scrptSavedVariables.SaveMoney();
		
		ActivateGuiElement(scrptBtnBuyCharacterOK, false);
		ActivateGuiElement(scrptBtnBuyCharacterNO, false);
		ActivateGuiElement(scrptLblBuyCharacterTitle, false);
		
		ShowCharacterSelection(true);
	}
	
	/// <summary>
	/// Shared close button of the purchase popup. The preview reverts to the current character
	/// because ShowCharacterCallBack had already previewed the locked one.
	/// </summary>
	private void HideConfirmationBuyCallBack(HUD_Element _elmt)
	{
		// Uses the stored selection's index, so the character the player owns and picked is back
		// on display.
		scrptCharacterShower.ShowCharacter(scrptSavedVariables.tCurstructCharacters.iIndice);
		
		ActivateGuiElement(scrptBtnBuyFull, false);
		ActivateGuiElement(scrptBtnBuyCharacterOK, false);
		ActivateGuiElement(scrptBtnBuyCharacterNO, false);
		ActivateGuiElement(scrptLblBuyCharacterTitle, false);
		
		ShowCharacterSelection(true);
	}
	
	
	/// <summary>
	/// Writes the saved money amount into the counter label as plain digits.
	/// </summary>
	private void RefreshMoney()
	{
		scrptLblPieceAmount.SetText(scrptSavedVariables.iMoney + string.Empty);
	}
	
	/// <summary>
	/// Play on the home screen goes to character selection first; the level map comes after.
	/// </summary>
	public void ShowCharacterSelectionCallBack(HUD_Element _scrptHUDElement)
	{
		// Show character selection
		ShowHome(false);
		ShowCharacterSelection(true);
	}
	
	public void ShowPlayerSelectionCallBack(HUD_Element _scrptHUDElement)
	{
		ShowHome(false);
		ShowPlayerSelection(true);
	}
	
	/// <summary>
	/// Back from character selection returns to home, and ShowHome refreshes the slot text.
	/// </summary>
	public void CharacterSelectionToPrevCallBack(HUD_Element _scrptHUDElement)
	{	
		ShowCharacterSelection(false);
		ShowHome(true);
	}
	
	/// <summary>
	/// Back from the level map returns to the character grid rather than home.
	/// </summary>
	public void LevelSelectionToPrevCallBack(HUD_Element _scrptHUDElement)
	{
		ShowLevelSelection(false);
		ShowCharacterSelection(true);
	}
	
	/// <summary>
	/// The No answer on the delete confirmation returns to the slot list without changing saved
	/// data.
	/// </summary>
	public void PlayerSelectionDeleteToPlayerSelectionCallBack(HUD_Element _scrptHUDElement)
	{
		ShowPlayerSelectionDelete(false);
		ShowPlayerSelection(true);
	}
	
	public void PlayerSelectionDeletePlayerCallBack(HUD_Element _scrptHUDElement)
	{
		// Erases the slot remembered in iCurPlayerToDelete; the slot list shown next reflects the
		// deletion.
		scrptSavedVariables.DeletePlayer(iCurPlayerToDelete);
		ShowPlayerSelectionDelete(false);
		ShowPlayerSelection(true);
	}
	
	/// <summary>
	/// Does the same as PlayerSelectionDeleteToPlayerSelectionCallBack: it closes the confirmation
	/// and shows the slots again.
	/// </summary>
	public void PlayerSelectionCancelDeletePlayerCallBack(HUD_Element _scrptHUDElement)
	{
		ShowPlayerSelectionDelete(false);
		ShowPlayerSelection(true);
	}
	
	/// <summary>
	/// Switches saved data to the clicked slot, then updates the character, the slot text and the
	/// money display to match it before returning home.
	/// </summary>
	public void ChangePlayer(HUD_Element _scrptHUDElement)
	{
		scrptSavedVariables.ChangePlayer(_scrptHUDElement.iArgument0);
		// The new slot may not have unlocked the character that was current before the switch.
		// When it has not, selection and preview fall back to character 0.
		if (!scrptSavedVariables.tstructCharacters[scrptSavedVariables.tCurstructCharacters.iIndice].bDebloqued)
		{
			scrptSavedVariables.tCurstructCharacters = scrptSavedVariables.tstructCharacters[0];
			scrptCharacterShower.ShowCharacter(0);
		}
		// Rebuilt from the new current player; ShowHome below builds the same text again.
		scrptBtnChangePlayer.SetText(Language.Get("MAIN_SLOT") + " " + scrptSavedVariables.GetCurPlayer() + " : " + scrptSavedVariables.GetAvancement(scrptSavedVariables.GetCurPlayer()) + "%");
		RefreshMoney();
		ShowPlayerSelection(false);
		ShowHome(true);
	}
	
	/// <summary>
	/// Every show and hide in this class goes through here. Showing activates the object before its
	/// text; hiding turns the text off before the object. A null element is not checked.
	/// </summary>
	public void ActivateGuiElement(HUD_Element _scrpt,bool _b)
	{						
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
	
	
	/// <summary>
	/// An unlocked level records its scene name in PlayerPrefs and loads the loader scene. A locked
	/// one swaps the map for a message whose text depends on the version and on whether the index
	/// is below the level count.
	/// </summary>
	public void LoadLevel(HUD_Element _scrptHUDElement)
	{
		if (scrptSavedVariables.tstructLevels[_scrptHUDElement.iArgument0].bDebloqued)
		{
			// The loader scene reads the key "LevelToLoad" for the name of the level. For example,
			// index 2 stores "Level2".
			PlayerPrefs.SetString("LevelToLoad", "Level" + _scrptHUDElement.iArgument0);
			scrptSavedVariables.tCurstructLevels = scrptSavedVariables.tstructLevels[_scrptHUDElement.iArgument0];
			// The level data is stored as current first, since loading the new scene ends this
			// menu.
			Application.LoadLevel("LevelLoader");
			
		}
		else
		{
			// In the lite version every locked level gets the same message plus a buy button,
			// whatever its index.
			if (scrptVariables.GetScriptSavedVariable().bLiteVersion)
			{
				scrptLblLevelSelectionTitleCadre.SetText(Language.Get("MAIN_LEVEL_SELECTION_NOT_AVAILABLE_LITE"));
				ActivateGuiElement(scrptBtnBuyFullLevelSelection, true);
			}
			else 
			{
				// An index below iNbLevel is a level that exists but is still locked. Any other
				// index gets the not-available text.
				if (_scrptHUDElement.iArgument0 < scrptVariables.iNbLevel)
				{
					scrptLblLevelSelectionTitleCadre.SetText(Language.Get("MAIN_LEVEL_SELECTION_NOT_DEBLOQUED"));
				}
				else
				{
					scrptLblLevelSelectionTitleCadre.SetText(Language.Get("MAIN_LEVEL_SELECTION_NOT_AVAILABLE"));
				}
			}
			
			// The map is hidden before the frame and its Back button are shown over it.
			ShowLevelSelection(false);
			ActivateGuiElement(scrptLblLevelSelectionTitleCadre, true);
			ActivateGuiElement(scrptBtnLevelSelectionOk, true);
		}
	}
	
	/// <summary>
	/// Undoes the locked-level message: the map returns and the frame, Back and lite buy buttons
	/// are hidden.
	/// </summary>
	public void HideLoadLevel(HUD_Element _scrptHUDElement)
	{
		ShowLevelSelection(true);
		ActivateGuiElement(scrptLblLevelSelectionTitleCadre, false);
		ActivateGuiElement(scrptBtnLevelSelectionOk, false);
		ActivateGuiElement(scrptBtnBuyFullLevelSelection, false);
	}

	
	/// <summary>
	/// Replaces the home buttons with the quit confirmation; QuitCancelCallBack reverses it.
	/// </summary>
	public void QuitCallBack(HUD_Element _scrptHUDElement)
	{
		ShowHome(false);
		ActivateGuiElement(scrptLblQuitTitle, true);
		ActivateGuiElement(scrptBtnQuitOK, true);
		ActivateGuiElement(scrptBtnQuitCancel, true);
	}
	
	
	/// <summary>
	/// After Yes, the full version quits after a short delay. The lite version instead builds a
	/// closing screen with Quit and Buy choices.
	/// </summary>
	public void QuitConfirmationCallBack(HUD_Element _scrptHUDElement)
	{
		ActivateGuiElement(scrptLblQuitTitle, false);
		ActivateGuiElement(scrptBtnQuitOK, false);
		ActivateGuiElement(scrptBtnQuitCancel, false);
		
		// The money labels are destroyed rather than hidden, because nothing after this point
		// shows them again.
		if (scrptSavedVariables.bLiteVersion)
		{
			scrptLblPieceAmount.DestroyElement();
            scrptLblPieceLogo.DestroyElement();

			// Quit and Buy sit side by side at y 380, centred around 512; Quit leads to the same
			// delayed exit as the full version.
			scrptBtnQuitOKLite = scrptVariables.scrptHud.CreateGuiButton("BtnGreySmall", 352f, 380f, 15, LANROREX_Statics.GuiAnchor.MiddleCenter, Language.Get("MAIN_QUIT"), TextAnchor.LowerCenter, new Statics.FunctionDelegate(QuitFromLite));
			scrptBtnQuitBuy = scrptVariables.scrptHud.CreateGuiButton("BtnGreySmall", 672f, 380f, 15, LANROREX_Statics.GuiAnchor.MiddleCenter, Language.Get("MAIN_BUY_LITE_BUY"), TextAnchor.LowerCenter, new Statics.FunctionDelegate(BuyFromLite));
			
			scrptLblQuitTxt = scrptVariables.scrptHud.CreateGuiLabel(string.Empty, 512f, 510f, 14, LANROREX_Statics.GuiAnchor.MiddleCenter, Language.Get("LITE_VERSION_QUIT_TXT"), TextAnchor.LowerCenter, null);
			// The 1.6 factor applies to the Screen_Out label created right after it; the factor is
			// set again before the fader label is created.
			scrptVariables.scrptHud.SetScaleFactor(1.6f);
			scrptLblQuitTitleLite = scrptVariables.scrptHud.CreateGuiLabel("Screen_Out", 512f, 384f, 14, LANROREX_Statics.GuiAnchor.MiddleCenter, string.Empty, TextAnchor.LowerCenter, null);
			scrptVariables.scrptHud.SetScaleFactor(1000f);
			scrptLblBlack = scrptVariables.scrptHud.CreateGuiLabel("faderT", 512f, 384f, 13, LANROREX_Statics.GuiAnchor.MiddleCenter, string.Empty, TextAnchor.LowerCenter, null);
		}
		else 
		{
			// The full version exits with no further screen.
			StartCoroutine(QuitDelayed());
		}
		
		
	}
	
	/// <summary>
	/// Quit on the lite closing screen goes through the same delayed exit as the full version.
	/// </summary>
	private void QuitFromLite(HUD_Element _elmt)
	{
		StartCoroutine(QuitDelayed());
	}
	
	/// <summary>
	/// Opens the lite store page on iOS or Android; the closing screen stays up, so the player can
	/// still quit afterwards.
	/// </summary>
	private void BuyFromLite(HUD_Element _elmt)
	{
		if (Application.platform == RuntimePlatform.IPhonePlayer) Application.OpenURL(scrptVariables.GetScriptSavedVariable().sUrlLiteIOS);
		else if (Application.platform == RuntimePlatform.Android) Application.OpenURL(scrptVariables.GetScriptSavedVariable().sUrlLiteAndroid);
	}
	
	
    /// <summary>
    /// Waits half a second, then freezes game time and asks the application to quit.
    /// </summary>
    private IEnumerator QuitDelayed()
    {
		// WaitForSeconds counts scaled time, so the freeze has to come after the wait, or the
		// coroutine would not resume.
		yield return new WaitForSeconds(0.5f);
		Time.timeScale = 0f;
    	Application.Quit();
	}
	
	/// <summary>
	/// Brings back the home buttons, with the slot text refreshed by ShowHome, and hides the
	/// confirmation frame with both its buttons.
	/// </summary>
	public void QuitCancelCallBack(HUD_Element _scrptHUDElement)
	{
		ShowHome(true);
		ActivateGuiElement(scrptLblQuitTitle, false);
		ActivateGuiElement(scrptBtnQuitOK, false);
		ActivateGuiElement(scrptBtnQuitCancel, false);
	}
	
    void Update ()
	{
	}
}
