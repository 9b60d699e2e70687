// Example host's scenes: each builds in code the objects, components, public fields and
// templates that its scripts read, as the engine's scene file would hold them.
using UnityEngine;

public static partial class Scenes
{
	public static void Register()
	{
		Tags.Define("SavedVariables", "ScriptVariables", "LANROREX_Bonus");
		Engine.RegisterScene("Logo", Logo);
		Engine.RegisterScene("LevelLoader", LevelLoader);
		Engine.RegisterScene("Menu", Menu);
		for (int i = 0; i < 5; i++) Engine.RegisterScene("Level" + i, Level);
	}

	// a silent clip of the given length
	public static AudioClip Clip(string _sName, float _fSeconds)
	{
		return AudioClip.Create(_sName, (int)(_fSeconds * 22050), 1, 22050, false, false);
	}

	public static AnimationClip AnimClip(string _sName, float _fLength, WrapMode _wrap)
	{
		return new AnimationClip { name = _sName, length = _fLength, wrapMode = _wrap };
	}

	// the fade overlay that scripts instantiate (CameraFade makes its own texture in Awake)
	static Transform FaderTemplate()
	{
		GameObject go = Engine.NewTemplate("Fader");
		go.AddComponent<CameraFade>();
		return go.transform;
	}

	static GameObject MainCamera()
	{
		GameObject go = new GameObject("Main Camera");
		go.tag = "MainCamera";
		go.AddComponent<Camera>();
		return go;
	}

	// the HUD and the script variables it reads
	static LANROREX_Variables Hud(GameObject _go)
	{
		LANROREX_Variables scrptVariables = _go.AddComponent<LANROREX_Variables>();
		scrptVariables.scrptInput = _go.AddComponent<LANROREX_Input>();
		scrptVariables.scrptHud = _go.AddComponent<LANROREX_Hud>();
		scrptVariables.scrptHud.scrptVariables = scrptVariables;
		return scrptVariables;
	}

	static void Logo()
	{
		MainCamera();
		GameObject go = new GameObject("Logo");
		LANROREX_Variables scrptVariables = Hud(go);
		LANROREX_LogoScene scrptLogo = go.AddComponent<LANROREX_LogoScene>();
		scrptLogo.scrptHud = scrptVariables.scrptHud;
		scrptLogo.acMusic = Clip("music_logo", 20f);
		scrptLogo.fTimerLogo = 2f;
		scrptLogo.trsfFaderToInstantiate = FaderTemplate();
	}

	static void LevelLoader()
	{
		GameObject goCamera = MainCamera();
		goCamera.AddComponent<LANROREX_LevelLoader>();
		GameObject goText = new GameObject("LoadingText");
		GUIText txt = goText.AddComponent<GUIText>();
		txt.pixelOffset = new Vector2(512, 384);
		txt.anchor = TextAnchor.MiddleCenter;
		goText.AddComponent<AiCameraLoadingText>();
	}
}
