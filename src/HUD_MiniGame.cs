/*
 * Builds and tears down three mini-game HUD windows from elements made by the shared HUD factory:
 * a contact window, a tutorial window and an end-of-game results window. Button callbacks move
 * between them: contact continues to tutorial, tutorial goes back to contact or starts play, and
 * the end window replays into contact or quits. Two shared lists track the open window.
 * alCurrentWindow holds the elements that should be visible and is toggled by HideForPause.
 * alCurrentWindowToDelete also holds the hidden trophy variants, and DeleteCurrentWindow destroys
 * all of it. Start must run before any Show call, because every list is created there.
 */
using UnityEngine;
using System.Collections;

public class HUD_MiniGame : MonoBehaviour {
	public LANROREX_Variables scrptVariables;
	private LANROREX_Game scrptCurGame;

	private HUD_Element scrptBtnContactYes;
	private HUD_Element scrptBtnContactNo;
	private HUD_Element scrptLblContactCadre;
	private HUD_Element scrptLblScore;
	private HUD_Element scrptLblScoreLbl;
	private HUD_Element scrptLblTitle;
	private HUD_Element scrptLblRecordLblContact;
	/// <summary>
	/// Four labels at one spot, indexed by trophy level 0 to 3; only the one matching the saved or
	/// record trophy is left active.
	/// </summary>
	private HUD_Element[] scrptLblTrophies;

	private HUD_Element scrptBtnReplay;
	private HUD_Element scrptBtnQuit;
	private HUD_Element scrptLblEndTitleRecord;
	private HUD_Element scrptLblEndRecordScoreLbl;
	private HUD_Element scrptLblEndRecordScore;
	private HUD_Element scrptLblEndMoneyAmount;
	private HUD_Element scrptLblEndMoneyLogo;
	private HUD_Element[] scrptLblEndRecordTrophies;

	private HUD_Element scrptLblTutorial;
	private HUD_Element scrptLblTextExplain;
	private HUD_Element scrptBtnTutorialGo;
	private HUD_Element scrptBtnTutorialBack;

	/// <summary>
	/// Three trophy icons with their point thresholds, shown as a key on the contact window.
	/// </summary>
	private HUD_Element[] scrptLblScoreShowerTrophies;
	private HUD_Element[] scrptLblScoreShowerScore;

	private ArrayList alTutorialElements;
	private ArrayList alContactElements;
	private ArrayList alEndElements;

	/// <summary>
	/// Elements that should be visible, so HideForPause can hide and later reshow them without
	/// revealing trophy labels that were hidden on purpose.
	/// </summary>
	private ArrayList alCurrentWindow;
	/// <summary>
	/// Every element the open window owns, including hidden trophy labels, so DeleteCurrentWindow
	/// can destroy them all.
	/// </summary>
	private ArrayList alCurrentWindowToDelete;

	private HUD_Element scprtLblCombo;
	
	/// <summary>
	/// Creates the element lists; any Show, HideForPause or DeleteCurrentWindow call before this
	/// throws on a null list.
	/// </summary>
	private void Start () {
		alTutorialElements=new ArrayList();
		alCurrentWindow=new ArrayList();
		alCurrentWindowToDelete=new ArrayList();
		alContactElements=new ArrayList();
		alEndElements=new ArrayList();
	}

	public void ShowContactWindow(bool _b){
		// Fetches the current mini-game on every call, so the indices and trophy values always
		// come from whatever game is active now.
		scrptCurGame=scrptVariables.GetScprtCurMiniGame();
		if(_b){
			scrptLblScoreShowerTrophies=new HUD_Element[3];
			scrptLblScoreShowerScore=new HUD_Element[3];

			// Icons trophy_01 to trophy_03 stack downward 80 units apart. For example, i=1 places
			// the icon at (630, 304), with its ":    <tiTrophyValue[1]> points" label beside it at
			// x 780.
			for(int i=0;i<3;i++){
				scrptLblScoreShowerTrophies[i]=scrptVariables.scrptHud.CreateGuiLabel("trophy_0"+(i+1),630f,384f-(i*80),
					1,LANROREX_Statics.GuiAnchor.MiddleCenter,"",TextAnchor.MiddleCenter);
				alContactElements.Add(scrptLblScoreShowerTrophies[i]);
				scrptLblScoreShowerScore[i]=scrptVariables.scrptHud.CreateGuiLabel("",780f,384f-(i*80),
					1,LANROREX_Statics.GuiAnchor.MiddleCenter,":    "+scrptCurGame.tiTrophyValue[i]+" points",TextAnchor.MiddleCenter);
				alContactElements.Add(scrptLblScoreShowerScore[i]);
			}

			scrptLblContactCadre=scrptVariables.scrptHud.CreateGuiLabel("Cadre",712f,384f,
				0,LANROREX_Statics.GuiAnchor.MiddleCenter,"",TextAnchor.MiddleCenter);
			alContactElements.Add(scrptLblContactCadre);

			scrptBtnContactYes=scrptVariables.scrptHud.CreateGuiButton("BtnGreySmall",834f,120f,
				1,LANROREX_Statics.GuiAnchor.MiddleCenter,Language.Get("MINI_GAME_CONTINUE"),TextAnchor.MiddleCenter,ContactContinue);
			alContactElements.Add(scrptBtnContactYes);
			scrptBtnContactNo=scrptVariables.scrptHud.CreateGuiButton("BtnGreySmall",590f,120f,
				1,LANROREX_Statics.GuiAnchor.MiddleCenter,Language.Get("MINI_GAME_QUIT"),TextAnchor.MiddleCenter,ContactQuit);
			alContactElements.Add(scrptBtnContactNo);

			scrptLblTitle=scrptVariables.scrptHud.CreateGuiLabel("",712f,600f,
				2,LANROREX_Statics.GuiAnchor.MiddleCenter,"Title",TextAnchor.MiddleCenter);
			alContactElements.Add(scrptLblTitle);

			scrptLblScoreLbl=scrptVariables.scrptHud.CreateGuiLabel("",522f,460f,
				2,LANROREX_Statics.GuiAnchor.MiddleCenter,Language.Get("MINI_GAME_BEST_SCORE"),TextAnchor.MiddleLeft);
			alContactElements.Add(scrptLblScoreLbl);

			scrptLblScore=scrptVariables.scrptHud.CreateGuiLabel("",762f,460f,
				2,LANROREX_Statics.GuiAnchor.MiddleCenter,"0",TextAnchor.MiddleCenter);
			alContactElements.Add(scrptLblScore);

			scrptLblRecordLblContact=scrptVariables.scrptHud.CreateGuiLabel("",712f,540f,
				2,LANROREX_Statics.GuiAnchor.MiddleCenter,Language.Get("MINI_GAME_RECORD"),TextAnchor.MiddleCenter);
			alContactElements.Add(scrptLblRecordLblContact);

			// Trophy labels are kept out of alContactElements so that only the saved trophy gets
			// activated and added to the visible list; the rest are tracked only for deletion.
			scrptLblTrophies=new HUD_Element[4];
			scrptLblTrophies[3]=scrptVariables.scrptHud.CreateGuiLabel("trophy_03",912f,460f,
				2,LANROREX_Statics.GuiAnchor.MiddleRight,"",TextAnchor.MiddleLeft);
			scrptLblTrophies[2]=scrptVariables.scrptHud.CreateGuiLabel("trophy_02",912f,460f,
				2,LANROREX_Statics.GuiAnchor.MiddleRight,"",TextAnchor.MiddleLeft);
			scrptLblTrophies[1]=scrptVariables.scrptHud.CreateGuiLabel("trophy_01",912f,460f,
				2,LANROREX_Statics.GuiAnchor.MiddleRight,"",TextAnchor.MiddleLeft);
			scrptLblTrophies[0]=scrptVariables.scrptHud.CreateGuiLabel("trophy_00",912f,460f,
				2,LANROREX_Statics.GuiAnchor.MiddleRight,"",TextAnchor.MiddleLeft);

			// Activates each element explicitly and registers it in both the visible list and the
			// delete list.
			foreach(HUD_Element elts in alContactElements){
				ActivateGuiElement(elts,_b);
				alCurrentWindow.Add(elts);
				alCurrentWindowToDelete.Add(elts);
			}
			scrptLblTitle.SetText(Language.Get("MINI_GAME_"+scrptCurGame.iMiniGameIndice));
			// Best score and trophy come from the saved entry at iMiniGameIndice; iTrophy must be
			// 0 to 3 or the array lookups below throw.
			scrptLblScore.SetText(scrptVariables.GetScriptSavedVariable().tCurstructLevels.tsMiniGames[scrptCurGame.iMiniGameIndice].iScore+"");
			int iTrophy=scrptVariables.GetScriptSavedVariable().tCurstructLevels.tsMiniGames[scrptCurGame.iMiniGameIndice].iTrophy;
			// Hides every trophy except the saved one, yet adds all four to the delete list so the
			// hidden ones are still destroyed later.
			for(int i=0;i<4;i++){
				if(i!=iTrophy){
					ActivateGuiElement(scrptLblTrophies[i],false);
				}
				alCurrentWindowToDelete.Add(scrptLblTrophies[i]);
			}
			ActivateGuiElement(scrptLblTrophies[iTrophy],true);
			alCurrentWindow.Add(scrptLblTrophies[iTrophy]);
		}else{
			// The teardown relies on scrptLblTrophies from the last build, because the trophy
			// labels are destroyed apart from alContactElements.
			foreach(HUD_Element elts in alContactElements){
				elts.DestroyElement();
			}
			for(int i=0;i<4;i++){
				scrptLblTrophies[i].DestroyElement();
			}
			alCurrentWindowToDelete.Clear();
			alContactElements.Clear();
			alCurrentWindow.Clear();
		}
	}

	public void ShowTutorialWindow(bool _b){
		scrptCurGame=scrptVariables.GetScprtCurMiniGame();
		if(_b){
			// The game-specific tutorial image is created only while this field is null; ClearHud
			// is the other place that removes it.
			if(scrptLblTutorial==null){
				scrptLblTutorial=scrptVariables.scrptHud.CreateGuiLabel("TutoGame_"+scrptCurGame.iMiniGameIndice,712f,444f,
					2,LANROREX_Statics.GuiAnchor.MiddleCenter,"",TextAnchor.MiddleRight);
				alTutorialElements.Add(scrptLblTutorial);
			}
			string sTutorialText=Language.Get("MINI_GAME_TUTORIAL_"+scrptCurGame.iMiniGameIndice);
			// Passes the localized tutorial text through the HUD's ExtractCharacterName before
			// display.
			sTutorialText=scrptVariables.scrptHud.ExtractCharacterName(sTutorialText);
			scrptLblTextExplain=scrptVariables.scrptHud.CreateGuiLabel("",712f,320f,
				2,LANROREX_Statics.GuiAnchor.MiddleCenter,sTutorialText,TextAnchor.MiddleCenter);
			alTutorialElements.Add(scrptLblTextExplain);
			
			scrptLblContactCadre=scrptVariables.scrptHud.CreateGuiLabel("Cadre",712f,384f, 0,
				LANROREX_Statics.GuiAnchor.MiddleCenter,"",TextAnchor.MiddleCenter);
			alTutorialElements.Add(scrptLblContactCadre);
			
			scrptBtnTutorialGo=scrptVariables.scrptHud.CreateGuiButton("BtnGreySmall",834f,120f,
				1,LANROREX_Statics.GuiAnchor.MiddleCenter,Language.Get("MINI_GAME_PLAY"),TextAnchor.MiddleCenter,ContactPlay);
			alTutorialElements.Add(scrptBtnTutorialGo);
			scrptBtnTutorialBack=scrptVariables.scrptHud.CreateGuiButton("BtnGreySmall",590f,120f,
				1,LANROREX_Statics.GuiAnchor.MiddleCenter,Language.Get("MINI_GAME_BACK"),TextAnchor.MiddleCenter,TutorialBack);
			alTutorialElements.Add(scrptBtnTutorialBack);

			// Unlike the contact window, these elements are registered without a call to
			// ActivateGuiElement, so they keep the state they were created with.
			foreach(HUD_Element elts in alTutorialElements){
				alCurrentWindow.Add(elts);
				alCurrentWindowToDelete.Add(elts);
			}
		}else{
			// Empties the shared window lists before destroying the elements, then clears
			// alTutorialElements so a later show starts with an empty list.
			alCurrentWindow.Clear();
			alCurrentWindowToDelete.Clear();
			foreach(HUD_Element elts in alTutorialElements){
				elts.DestroyElement();
			}
			alTutorialElements.Clear();
		}
	}

	/// <summary>
	/// Removes the tutorial image from the tutorial list and destroys it; the field itself keeps
	/// its reference.
	/// </summary>
	public void ClearHud(){
		if(scrptLblTutorial!=null){
			alTutorialElements.Remove(scrptLblTutorial);
			scrptLblTutorial.DestroyElement();
		}
	}

	/// <summary>
	/// Play button: the tutorial window is torn down before the mini-game starts playing.
	/// </summary>
	private void ContactPlay (HUD_Element _scrptHUDElement){
		ShowTutorialWindow(false);
		scrptVariables.GetScprtCurMiniGame().Play();
	}

	/// <summary>
	/// Continue button: the contact window is destroyed before the tutorial is built, so both never
	/// share the window lists.
	/// </summary>
	public void ContactContinue(HUD_Element _elmt){
		ShowContactWindow(false);
		ShowTutorialWindow(true);
	}

	/// <summary>
	/// Back button: returns from the tutorial to a freshly built contact window.
	/// </summary>
	private void TutorialBack (HUD_Element _scrptHUDElement){
		ShowTutorialWindow(false);
		ShowContactWindow(true);
	}

	/// <summary>
	/// _iTrophy and _iRecordTrophy must be 0 to 3, because they index the four-label arrays. When
	/// _b is false, all the number arguments are ignored.
	/// </summary>
	public void ShowEndWindow(bool _b,int _iScore,int _iTrophy,int _iRecordScore,int _iRecordTrophy,int iPiece){
		if(_b){

			// Record score and record trophy sit on the upper row at y 460; the score just earned
			// and its trophy sit on the lower row at y 280.
			scrptLblScore=scrptVariables.scrptHud.CreateGuiLabel("",762f,460f,
				2,LANROREX_Statics.GuiAnchor.MiddleCenter,"0",TextAnchor.MiddleCenter);
			alEndElements.Add(scrptLblScore);

			scrptLblRecordLblContact=scrptVariables.scrptHud.CreateGuiLabel("",712f,540f,
				2,LANROREX_Statics.GuiAnchor.MiddleCenter,Language.Get("MINI_GAME_RECORD"),TextAnchor.MiddleCenter);
			alEndElements.Add(scrptLblRecordLblContact);

			scrptLblTitle=scrptVariables.scrptHud.CreateGuiLabel("",712f,600f,
				2, LANROREX_Statics.GuiAnchor.MiddleCenter,"Title",TextAnchor.MiddleCenter);
			alEndElements.Add(scrptLblTitle);

			scrptLblScoreLbl=scrptVariables.scrptHud.CreateGuiLabel("",522f,460f,
				2,LANROREX_Statics.GuiAnchor.MiddleCenter,Language.Get("MINI_GAME_BEST_SCORE"),TextAnchor.MiddleLeft);
			alEndElements.Add(scrptLblScoreLbl);

			scrptLblContactCadre=scrptVariables.scrptHud.CreateGuiLabel("Cadre",712f,384f,
				0,LANROREX_Statics.GuiAnchor.MiddleCenter,"",TextAnchor.MiddleCenter);
			alEndElements.Add(scrptLblContactCadre);

			scrptBtnReplay=scrptVariables.scrptHud.CreateGuiButton("BtnGreySmall",834f,120f,
				1,LANROREX_Statics.GuiAnchor.MiddleCenter,Language.Get("MINI_GAME_REPLAY"),TextAnchor.MiddleCenter,EndReplay);
			alEndElements.Add(scrptBtnReplay);
			scrptBtnQuit=scrptVariables.scrptHud.CreateGuiButton("BtnGreySmall",590f,120f,
				1,LANROREX_Statics.GuiAnchor.MiddleCenter,Language.Get("MINI_GAME_QUIT"),TextAnchor.MiddleCenter,EndQuit);
			alEndElements.Add(scrptBtnQuit);

			scrptLblEndTitleRecord=scrptVariables.scrptHud.CreateGuiLabel("",712f,364f,
				2,LANROREX_Statics.GuiAnchor.MiddleRight,Language.Get("MINI_GAME_SCORELABEL"),TextAnchor.MiddleCenter);
			alEndElements.Add(scrptLblEndTitleRecord);

			scrptLblEndRecordScoreLbl=scrptVariables.scrptHud.CreateGuiLabel("",522f,280f,
				2, LANROREX_Statics.GuiAnchor.MiddleCenter,Language.Get("MINI_GAME_SCORE"),TextAnchor.MiddleLeft);
			alEndElements.Add(scrptLblEndRecordScoreLbl);

			scrptLblEndRecordScore=scrptVariables.scrptHud.CreateGuiLabel("",762f,280f,
				2,LANROREX_Statics.GuiAnchor.MiddleCenter,"0",TextAnchor.MiddleCenter);
			alEndElements.Add(scrptLblEndRecordScore);

			// The current-run trophy labels are hidden as soon as they are made; the loop below
			// hides them again, and then only _iTrophy is turned back on.
			scrptLblEndRecordTrophies=new HUD_Element[4];
			scrptLblEndRecordTrophies[3]=scrptVariables.scrptHud.CreateGuiLabel("trophy_03",912f,280f,
				2,LANROREX_Statics.GuiAnchor.MiddleRight,"",TextAnchor.MiddleLeft);
			ActivateGuiElement(scrptLblEndRecordTrophies[3],false);
			scrptLblEndRecordTrophies[2]=scrptVariables.scrptHud.CreateGuiLabel("trophy_02",912f,280f,
				2,LANROREX_Statics.GuiAnchor.MiddleRight,"",TextAnchor.MiddleLeft);
			ActivateGuiElement(scrptLblEndRecordTrophies[2],false);
			scrptLblEndRecordTrophies[1]=scrptVariables.scrptHud.CreateGuiLabel("trophy_01",912f,280f,
				2,LANROREX_Statics.GuiAnchor.MiddleRight,"",TextAnchor.MiddleLeft);
			ActivateGuiElement(scrptLblEndRecordTrophies[1],false);
			scrptLblEndRecordTrophies[0]=scrptVariables.scrptHud.CreateGuiLabel("trophy_00",912f,280f,
				2, LANROREX_Statics.GuiAnchor.MiddleRight,"",TextAnchor.MiddleLeft);
			ActivateGuiElement(scrptLblEndRecordTrophies[0],false);
			
			// The record trophy labels start active and are hidden by the loop below, except for
			// the one at _iRecordTrophy.
			scrptLblTrophies=new HUD_Element[4];
			scrptLblTrophies[3]=scrptVariables.scrptHud.CreateGuiLabel("trophy_03",912f,460f,
				2,LANROREX_Statics.GuiAnchor.MiddleRight,"",TextAnchor.MiddleLeft);
			scrptLblTrophies[2]=scrptVariables.scrptHud.CreateGuiLabel("trophy_02",912f,460f,
				2,LANROREX_Statics.GuiAnchor.MiddleRight,"",TextAnchor.MiddleLeft);
			scrptLblTrophies[1]=scrptVariables.scrptHud.CreateGuiLabel("trophy_01",912f,460f,
				2,LANROREX_Statics.GuiAnchor.MiddleRight,"",TextAnchor.MiddleLeft);
			scrptLblTrophies[0]=scrptVariables.scrptHud.CreateGuiLabel("trophy_00",912f,460f,
				2, LANROREX_Statics.GuiAnchor.MiddleRight,"",TextAnchor.MiddleLeft);

			scrptLblEndMoneyAmount=scrptVariables.scrptHud.CreateGuiLabel("",702f,210f,
				2, LANROREX_Statics.GuiAnchor.MiddleCenter,"X1000",TextAnchor.MiddleLeft);
			alEndElements.Add(scrptLblEndMoneyAmount);

			scrptLblEndMoneyLogo=scrptVariables.scrptHud.CreateGuiLabel("Piece",642f,210f,
				2, LANROREX_Statics.GuiAnchor.MiddleCenter,"",TextAnchor.MiddleLeft);
			alEndElements.Add(scrptLblEndMoneyLogo);
		
			foreach(HUD_Element elts in alEndElements){
				alCurrentWindow.Add(elts);
				alCurrentWindowToDelete.Add(elts);
			}
			scrptLblTitle.SetText(Language.Get("MINI_GAME_RESULTS"));
			// scrptLblScore, beside the best-score label, shows the record, while
			// scrptLblEndRecordScore, beside the score label, shows this run's _iScore.
			scrptLblScore.SetText(_iRecordScore+"");
			scrptLblEndRecordScore.SetText(_iScore+"");
			// Each trophy array gets its own test, so the current and record trophies can differ.
			// For example, _iTrophy=1 and _iRecordTrophy=3 leave trophy_01 lit on the lower row
			// and trophy_03 lit on the upper row.
			for(int i=0;i<4;i++){
				if(i!=_iRecordTrophy){
					ActivateGuiElement(scrptLblTrophies[i],false);
				}
				if(i!=_iTrophy){
					ActivateGuiElement(scrptLblEndRecordTrophies[i],false);
				}
				alCurrentWindowToDelete.Add(scrptLblTrophies[i]);
				alCurrentWindowToDelete.Add(scrptLblEndRecordTrophies[i]);
			}
			ActivateGuiElement(scrptLblEndRecordTrophies[_iTrophy],true);
			alCurrentWindow.Add(scrptLblEndRecordTrophies[_iTrophy]);

			ActivateGuiElement(scrptLblTrophies[_iRecordTrophy],true);
			alCurrentWindow.Add(scrptLblTrophies[_iRecordTrophy]);
			// Replaces the placeholder "X1000" with the coin count, so iPiece=25 shows "X25".
			scrptLblEndMoneyAmount.SetText("X"+iPiece);
		}else{
			foreach(HUD_Element elts in alEndElements){
				elts.DestroyElement();
			}
			alEndElements.Clear();
			alCurrentWindowToDelete.Clear();
			alCurrentWindow.Clear();
			// Both trophy arrays must still hold the labels from the last show, because they are
			// not part of alEndElements.
			for(int i=0;i<4;i++){
				scrptLblTrophies[i].DestroyElement();
				scrptLblEndRecordTrophies[i].DestroyElement();
			}
		}
	}

	/// <summary>
	/// Passing true hides the open window and false shows it again. Only alCurrentWindow is
	/// touched, so trophy labels that were never shown stay hidden.
	/// </summary>
	public void HideForPause(bool _b){
		foreach(HUD_Element elts in alCurrentWindow){
			ActivateGuiElement(elts,!_b);
		}
	}

	/// <summary>
	/// Destroys whatever window is open, including unselected trophies, and empties every list so
	/// the next Show call starts fresh.
	/// </summary>
	public void DeleteCurrentWindow(){
		foreach(HUD_Element elts in alCurrentWindowToDelete){
			elts.DestroyElement();
		}
		alContactElements.Clear();
		alEndElements.Clear();
		alTutorialElements.Clear();
		alCurrentWindowToDelete.Clear();
		alCurrentWindow.Clear();
	}

	/// <summary>
	/// A null element is ignored. Enabling activates the GameObject before its text, and disabling
	/// turns the text off before deactivating the GameObject.
	/// </summary>
	public void ActivateGuiElement(HUD_Element _scrpt,bool _b){
		if(_scrpt!=null){
			if(_b){
				_scrpt.trsf.gameObject.active=true;
				_scrpt.ActivateText(true);
			}else{
				_scrpt.ActivateText(false);
				_scrpt.trsf.gameObject.active=false;
			}
		}
	}

	/// <summary>
	/// Quit button on the contact window: destroys the window and then tells the mini-game to quit.
	/// </summary>
	private void ContactQuit(HUD_Element _scrptHUDElement){
		ShowContactWindow(false);
		scrptVariables.GetScprtCurMiniGame().Quit();
	}

	/// <summary>
	/// Replay button: the zeros are placeholders, since the teardown branch of ShowEndWindow reads
	/// none of its numeric arguments.
	/// </summary>
	private void EndReplay(HUD_Element _scrptHUDElement){
		ShowEndWindow(false,0,0,0,0,0);
		ShowContactWindow(true);
	}

	/// <summary>
	/// Quit button on the end window: destroys the results window, then quits the current
	/// mini-game.
	/// </summary>
	private void EndQuit(HUD_Element _scrptHUDElement){
		ShowEndWindow(false,0,0,0,0,0);
		scrptVariables.GetScprtCurMiniGame().Quit();
	}
	
	void Update () {
		
	}
}
