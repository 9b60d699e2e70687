/*
 * Acts as a scene-wide registry of references to HUD, input, sound, camera and mini game objects.
 * It also holds the current mini game and player, which other code sets at runtime. Awake detects
 * mobile platforms and finds the persistent saved-variables object, creating it from a Resources
 * prefab when none is tagged. It then caches that component and sets the physics step.
 */
using UnityEngine;

public class LANROREX_Variables : MonoBehaviour 
{
	public int iNbLevel = 3;

	public HUD_MenuHome scrptMenuHome;
	public HUD_Pause scrptPause;
	public HUD_MiniGame scrptHuMiniGame;
	public LANROREX_Input scrptInput;
	public AiCamera scrptCamera;
	public LANROREX_Hud scrptHud;
	public LANROREX_Assets scrptAssets;
	public LANROREX_Sound scrptSound;
	public int iDetectionDistance;
	public Transform trsfCaustic;
	public int iQuality;
	
	public LANROREX_Game[] scrptMiniGames;
	
	public bool bMobile;
	
	public Transform[] tTrsfTrophies;
	public Transform trsfWorld;
	
	public LANROREX_CharacterSpawner scrptCharacterSpawner;
	
	public GameObject goSplineToInstantiateTube;
	public GameObject goSplineToInstantiateCourseSimple;
	public GameObject goSplineToInstantiateCoaster;
	
	public LANROREX_Particles scrptParticles;
	
	private LANROREX_Game scrptCurMiniGame; 
	private LANROREX_SavedVariables scrptSavedVariables;
	private AiPlayer scrptPlayer;
	
	public LANROREX_Coffres scrptCoffre;
	
	void Awake()
	{
		bMobile = Application.platform == RuntimePlatform.Android || Application.platform == RuntimePlatform.IPhonePlayer;
		
		// Check if there is already a saved variable in the world
		GameObject goSaved = GameObject.FindGameObjectWithTag("SavedVariables");
		// Only true when the object is created here, not when it was carried over from an earlier
		// scene.
		bool bSavedVariablesCreated = false;
		if(goSaved == null) 
		{
			bSavedVariablesCreated = true;
			goSaved = Instantiate(Resources.Load("Tweaks/LANROREX_SavedVariables")) as GameObject;
		}
			
		
		scrptSavedVariables = goSaved.GetComponent<LANROREX_SavedVariables>();
		
		// In the macOS editor, when the object is created here, level 0 and character 0 become
		// current. The new instance's Awake ran during Instantiate, so its arrays are already
		// filled.
		if(bSavedVariablesCreated && Application.platform == RuntimePlatform.OSXEditor)
		{
			scrptSavedVariables.tCurstructCharacters = scrptSavedVariables.tstructCharacters[0];
			scrptSavedVariables.tCurstructLevels = scrptSavedVariables.tstructLevels[0];
		}
		
		// 0.033 s gives about 30 fixed physics steps per second.
		UnityEngine.Time.fixedDeltaTime = 0.033f;
	}
	
	public void DestroyForLoadLevel()
	{
		// Requires SetScprtPlayer to have been called first.
		scrptPlayer.StopForLoad();
	}
	
	public void SetScrptCurMiniGame(LANROREX_Game _scrptCurMiniGames)
	{
		scrptCurMiniGame = _scrptCurMiniGames;
	}
	
	public LANROREX_Game GetScprtCurMiniGame()
	{
		return scrptCurMiniGame;
	}
	
	public void SetScriptSavedVariable(LANROREX_SavedVariables _scrptSavedVariables)
	{
		scrptSavedVariables = _scrptSavedVariables;
	}
	
	public AiPlayer GetScprtPlayer()
	{
		return scrptPlayer;
	}
	
	public void SetScprtPlayer(AiPlayer _scprtPlayer)
	{
		scrptPlayer = _scprtPlayer;
	}
	public LANROREX_SavedVariables GetScriptSavedVariable()
	{
		return scrptSavedVariables;
	}
	
	// Use this for initialization
	void Start () 
	{
	}
	
	// Update is called once per frame
	void Update () 
	{
	
	}
}
