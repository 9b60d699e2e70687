/*
 * Builds and drives the in-game HUD: score, lives, countdown, a combo banner and two arrow
 * buttons, each made through scrptHud and tracked in alElements. Combo, trophy and goal messages
 * share one label animated by its HUD_Interpolator; while one is animating, new messages queue in
 * alPendingCombo, and Update shows them one at a time as each animation ends. Update also watches
 * Time.timeScale and hides the visible elements when it drops to zero, restoring them when it
 * changes back. Setup supplies the variables object used for sound, and CreateCombo must run
 * before ShowCombo or ShowGoal.
 */
using System.Collections;
using UnityEngine;

public class HUD_InGame : MonoBehaviour
{
	private delegate void FState();

	void Awake() 
	{
		alPendingCombo = new ArrayList();
		fPrevTimeScale = 1.0f;
		alElements = new ArrayList();
		alElementsPaused = new ArrayList();
	}

	void Start() 
	{
		sScoreText = Language.Get("IN_GAME_SCORE") + " ";
		sLivesText = Language.Get("IN_GAME_LIVES") + " ";
	}

	void Update() 
	{
		// The interpolator is read only when something is queued, so this runs safely before
		// CreateCombo; at most one queued message, oldest first, is shown per frame.
		if(alPendingCombo.Count > 0 && scrptInterpolatorCombo.bComboIsOver)
		{
			scrptVariables.scrptSound.PlayCombo();
			scrptLblCombo.SetText(alPendingCombo[0] as string);
			scrptInterpolatorCombo.ShowEaseElastic(484.0f);
			alPendingCombo.RemoveAt(0);
		}

		// Each frame passes each arrow button's state to FunctionBtn1, with 0 for the left button
		// and 1 for the right.
		if(scrptBtn1 != null) FunctionBtn1(0, scrptBtn1.iState);
		if(scrptBtn2 != null) FunctionBtn1(1, scrptBtn2.iState);
		// Acting only on a change means the HUD is hidden or restored once per pause, not every
		// frame.
		if(fPrevTimeScale != Time.timeScale)
		{
			if(Time.timeScale == 0.0f)
			{
				ShowHud(false);
			}
			else
			{
				ShowHud(true);
			}
		}
		fPrevTimeScale = Time.timeScale;
	}

	public LANROREX_Hud scrptHud;
	public Statics.FunctionDelegateBtn FunctionBtn1;
	public Statics.FunctionDelegateBtn FunctionBtn2;
	private HUD_Element scrptBtn1;
	private HUD_Element scrptBtn2;
	private ArrayList alElements;
	private ArrayList alElementsPaused;
	private HUD_Element scrptLblCountDown;
	private HUD_Element scrptLblScore;
	private HUD_Element scrptLblLives;
	private HUD_Element scrptLblCombo;
	private HUD_Interpolator scrptInterpolatorCombo;
	private LANROREX_Variables scrptVariables;
	private string sScoreText;
	private string sLivesText;
	private float fPrevTimeScale;
	private ArrayList alPendingCombo;
	private FState StateMethod;

	public void Setup(LANROREX_Variables _scrptVariables)
	{
		scrptVariables = _scrptVariables;
		scrptHud = scrptVariables.scrptHud;
	}

	public void ShowHud(bool _b)
	{
		if(!_b)
		{
			// Only elements visible at pause time are recorded, so elements already hidden stay
			// hidden on resume.
			alElementsPaused.Clear();
			foreach(HUD_Element scrpt in alElements)
			{
				if(!scrpt.bHidden)
				{
					alElementsPaused.Add(scrpt);
					scrpt.Hide(true);
				}
			}
		}
		else
		{
			foreach(HUD_Element scrpt in alElementsPaused)
			{
				// Elements destroyed during the pause compare equal to null under Unity's equality
				// and are skipped.
				if(scrpt != null)
					scrpt.Hide(false);
			}
		}
	}
	

	public void CreateCombo()
	{
		// The label starts at 1.1 times screen height, the same off-screen point the interpolator
		// tweens from.
		scrptLblCombo = scrptHud.CreateGuiLabel(string.Empty, 512.0f, Screen.height * 1.1f, 100,
												LANROREX_Statics.GuiAnchor.MiddleCenter, " ", 
												TextAnchor.MiddleCenter, null, true);
		scrptInterpolatorCombo = scrptLblCombo.gameObject.AddComponent<HUD_Interpolator>();
		alElements.Add(scrptLblCombo);
	}
	
	/// <summary>
	/// Shows at once when no animation is running, otherwise queues the text for Update;
	/// ShowCombo(3) gives the localized bonus text followed by 3.
	/// </summary>
	public void ShowCombo(int _iComboNumber)
	{
		if(scrptInterpolatorCombo.bComboIsOver)
		{
			scrptLblCombo.SetText(Language.Get("MINI_GAME_BONUS") +  _iComboNumber);
			scrptInterpolatorCombo.ShowEaseElastic(484.0f);
			scrptVariables.scrptSound.PlayCombo();
		}
		else
		{
			alPendingCombo.Add(Language.Get("MINI_GAME_BONUS") +  _iComboNumber);
		}
	}

	public void ShowCombo(int _iComboNumber, bool _bLife)
	{
		if(scrptInterpolatorCombo.bComboIsOver)
		{
			if(_bLife)
			{
				scrptLblCombo.SetText(Language.Get("MINI_GAME_BONUS_LIVE"));
			}
			else
			{
				scrptLblCombo.SetText(Language.Get("MINI_GAME_BONUS") +  _iComboNumber);
			}
			scrptVariables.scrptSound.PlayCombo();
			scrptInterpolatorCombo.ShowEaseElastic(484.0f);
		}
		else
		{
			if(_bLife)
			{
				alPendingCombo.Add(Language.Get("MINI_GAME_BONUS_LIVE"));
			}
			else
			{
				alPendingCombo.Add(Language.Get("MINI_GAME_BONUS") +  _iComboNumber);
			}
		}
	}

	/// <summary>
	/// _iType 0 is bonus, 1 extra life without a number, 2 speed, 3 multishot; any other value sets
	/// no text yet still plays the sound and replays the old text, and queues nothing.
	/// </summary>
	public void ShowCombo(int _iComboNumber, int _iType)
	{
		if(scrptInterpolatorCombo.bComboIsOver)
		{
			switch(_iType)
			{
				case 0: scrptLblCombo.SetText(Language.Get("MINI_GAME_BONUS") +  _iComboNumber); break;
				case 1: scrptLblCombo.SetText(Language.Get("MINI_GAME_BONUS_LIVE")); break;
				case 2: scrptLblCombo.SetText(Language.Get("MINI_GAME_BONUS_SPEED") +  _iComboNumber); break;
				case 3: scrptLblCombo.SetText(Language.Get("MINI_GAME_BONUS_MULTISHOT") +  _iComboNumber); break;
			}
			scrptVariables.scrptSound.PlayCombo();
			scrptInterpolatorCombo.ShowEaseElastic(484.0f);
		}
		else
		{
			switch(_iType)
			{
				case 0: alPendingCombo.Add(Language.Get("MINI_GAME_BONUS") +  _iComboNumber); break;
				case 1: alPendingCombo.Add(Language.Get("MINI_GAME_BONUS_LIVE")); break;
				case 2: alPendingCombo.Add(Language.Get("MINI_GAME_BONUS_SPEED") +  _iComboNumber); break;
				case 3: alPendingCombo.Add(Language.Get("MINI_GAME_BONUS_MULTISHOT") +  _iComboNumber); break;
			}
		}
	}

	/// <summary>
	/// The key is built from the number, so 2 looks up MINI_GAME_DEBLOQUED_TROPHY_2; nothing
	/// happens if the combo label was never created.
	/// </summary>
	public void ShowReachedTrophy(int _iTrophy)
	{
		if(scrptLblCombo != null)
		{
			if(scrptInterpolatorCombo.bComboIsOver)
			{
				scrptLblCombo.SetText(Language.Get("MINI_GAME_DEBLOQUED_TROPHY_" + _iTrophy));
				scrptVariables.scrptSound.PlayCombo();
				scrptInterpolatorCombo.ShowEaseElastic(484.0f);
			}
			else
			{
				alPendingCombo.Add(Language.Get("MINI_GAME_DEBLOQUED_TROPHY_" + _iTrophy));
			}
		}
	}

	public void ShowGoal()
	{
		if(scrptInterpolatorCombo.bComboIsOver)
		{
			scrptLblCombo.SetText(Language.Get("IN_GAME_GOAL"));
			scrptVariables.scrptSound.PlayCombo();
			scrptInterpolatorCombo.ShowEaseElastic(484.0f);
		}
		else
		{
			alPendingCombo.Add(Language.Get("IN_GAME_GOAL"));
		}
	}
	
	public void CreateArrowHud()
	{	
		scrptBtn1 = scrptHud.CreateGuiButton("BtnArrowBigL", 0.0f, 384.0f, 1, LANROREX_Statics.GuiAnchor.MiddleLeft, 
												string.Empty, TextAnchor.MiddleCenter, Btn1CLick, true);
		alElements.Add(scrptBtn1);
		scrptBtn2 = scrptHud.CreateGuiButton("BtnArrowBigR", 1024.0f, 384.0f, 1, LANROREX_Statics.GuiAnchor.MiddleRight, 
												string.Empty, TextAnchor.MiddleCenter, Btn2CLick, true);
		alElements.Add(scrptBtn2);
	}


	public void CreateCountDown()
	{
		scrptLblCountDown = scrptHud.CreateGuiLabel(string.Empty, 512.0f, 512.0f, 1, LANROREX_Statics.GuiAnchor.MiddleLeft, 
												"3", TextAnchor.MiddleCenter, null, true);
		alElements.Add(scrptLblCountDown);
	}
	
	
	public void CreateScore()
	{
		scrptLblScore = scrptHud.CreateGuiLabel(string.Empty, 1014.0f, 758.0f, 1, LANROREX_Statics.GuiAnchor.MiddleLeft, 
												sScoreText + "0", TextAnchor.UpperRight, null, true);
		alElements.Add(scrptLblScore);
	}

	
	public void CreateLives()
	{
		scrptLblLives = scrptHud.CreateGuiLabel(string.Empty, 1014.0f, 708.0f, 1, LANROREX_Statics.GuiAnchor.MiddleLeft, 
												sLivesText, TextAnchor.UpperRight, null, true);

		alElements.Add(scrptLblLives);
	}

	public void SetLives(int _iLives)
	{
		if(scrptLblLives != null)
			scrptLblLives.SetText(sLivesText + _iLives);
	}
	
	
	public void SetScore(int _iScore)
	{
		if(scrptLblScore != null)
			scrptLblScore.SetText(sScoreText + _iScore);
	}

	
	/// <summary>
	/// Unlike SetScore and SetLives this does not check the label, so it must come after
	/// CreateCountDown.
	/// </summary>
	public void SetCountDown(string _sCount)
	{
		scrptLblCountDown.SetText(_sCount);
	}

	public void DestroyCombo()
	{
		if(scrptLblCombo != null)
		{
			// Removing from alElements first keeps ShowHud and DestroyHud from visiting the
			// destroyed element; the field keeps the destroyed reference, which then tests as
			// null, so a second call does nothing.
			alElements.Remove(scrptLblCombo);
			scrptLblCombo.DestroyElement();
		}
	}
	public void DestroyScore()
	{
		if(scrptLblScore != null)
		{
			alElements.Remove(scrptLblScore);
			scrptLblScore.DestroyElement();
		}
	}
	
	public void DestroyCountDown()
	{
		if(scrptLblCountDown != null)
		{
			alElements.Remove(scrptLblCountDown);
			scrptLblCountDown.DestroyElement();
		}
	}

	public void DestroyLives()
	{
		if(scrptLblLives != null)
		{
			alElements.Remove(scrptLblLives);
			scrptLblLives.DestroyElement();
		}
	}

	/// <summary>
	/// These callbacks take no action.
	/// </summary>
	public void Btn1CLick(HUD_Element _elmt)
	{
	}
	public void Btn2CLick(HUD_Element _elmt)
	{
	}

	public void DestroyHud()
	{
		// Only elements still in alElements are destroyed here; those removed by the Destroy
		// methods are already gone.
		foreach(HUD_Element scrpt in alElements)
		{	
			scrpt.DestroyElement();
			Destroy(scrpt.gameObject);
		}
		alElements.Clear();
	}
}
