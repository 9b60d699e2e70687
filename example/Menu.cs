// Example host's Menu scene: the script variables with the HUD, input, assets and sound (the
// music and the eight character jingles), the home menu, the character shower with the eight
// characters, and the camera whose benchmark sets the quality.
using UnityEngine;

public static partial class Scenes
{
	/// <summary>
	/// The order counts: Menu names the shower's i-th character tsCharacters[i] and stores it at
	/// goCharacters[i], so the array needs at least eight names.
	/// </summary>
	public static readonly string[] tsCharacters = { "Ricky", "Ella", "Philippe", "Annabelle", "Marco", "Jimbo", "BigD", "Lulu" };

	// the script variables with the HUD, input, assets and sound of a scene
	static LANROREX_Variables Variables()
	{
		// A single object carries the HUD, input, assets and sound, and its tag must be among
		// those that Scenes.Register defines.
		GameObject go = new GameObject("Variables");
		go.tag = "ScriptVariables";
		LANROREX_Variables scrptVariables = Hud(go);
		scrptVariables.scrptAssets = go.AddComponent<LANROREX_Assets>();
		LANROREX_Sound scrptSound = go.AddComponent<LANROREX_Sound>();
		// Nine slots: slot 0 holds the 60-second music, and slots 1 to 8 hold the two-second clips
		// jingle1 to jingle8.
		scrptSound.acMusics = new AudioClip[9];
		scrptSound.acMusics[0] = Clip("music", 60f);
		for (int i = 1; i < 9; i++) scrptSound.acMusics[i] = Clip("jingle" + i, 2f);
		scrptSound.acButtonSound = Clip("button", 0.2f);
		scrptSound.acCombo = Clip("combo", 0.5f);
		scrptSound.acCountDown0 = Clip("countdown", 0.5f);
		scrptSound.acCountDownGo = Clip("go", 0.5f);
		scrptSound.acBonus = Clip("bonus", 0.3f);
		scrptSound.acMalus = Clip("malus", 0.3f);
		scrptSound.acMoneyClip = Clip("money", 0.2f);
		scrptSound.acBonusSlowClip = Clip("slow", 0.5f);
		scrptSound.acBonusExplodeClip = Clip("explode", 0.5f);
		scrptSound.acBonusChoke = Clip("choke", 0.5f);
		scrptSound.acBonusInvincible = Clip("invincible", 0.5f);
		scrptVariables.scrptSound = scrptSound;
		GameObject goCaustic = new GameObject("Caustic");
		// The caustic object starts inactive, and only its transform is handed to the variables.
		goCaustic.active = false;
		scrptVariables.trsfCaustic = goCaustic.transform;
		return scrptVariables;
	}

	// the camera and its benchmark, which raises the quality on a first launch
	static GameObject BenchmarkCamera(LANROREX_Variables _scrptVariables)
	{
		GameObject goCamera = MainCamera();
		// The bloom effect is added disabled, so it stays off until something enables it.
		goCamera.AddComponent<BloomAndLensFlares>().enabled = false;
		LANROREX_Benchmark scrptBenchmark = goCamera.AddComponent<LANROREX_Benchmark>();
		scrptBenchmark.scrptVariables = _scrptVariables;
		scrptBenchmark.goFaderToInstantiate = FaderTemplate().gameObject;
		// One cull distance per layer, 32 in all, each 30 units.
		scrptBenchmark.tLayersCullDistancesLow = new float[32];
		for (int i = 0; i < 32; i++) scrptBenchmark.tLayersCullDistancesLow[i] = 30f;
		GameObject goHigh = new GameObject("HighQualityObjects"), goMedium = new GameObject("MediumQualityObjects");
		// Of the two quality groups, the high one starts inactive and the medium one stays active.
		goHigh.active = false;
		scrptBenchmark.trsfHighObjs = new[] { goHigh.transform };
		scrptBenchmark.trsfMediumObjs = new[] { goMedium.transform };
		return goCamera;
	}

	static void Menu()
	{
		// The variables come first, because the menu home and, at the end, the benchmark both get
		// a reference to them.
		LANROREX_Variables scrptVariables = Variables();
		HUD_MenuHome scrptMenuHome = scrptVariables.gameObject.AddComponent<HUD_MenuHome>();
		scrptMenuHome.scrptVariables = scrptVariables;
		// The link runs both ways: the menu home reads the variables, and the variables hold the
		// menu home.
		scrptVariables.scrptMenuHome = scrptMenuHome;

		GameObject goShower = new GameObject("CharacterShower");
		LANROREX_CharacterShower scrptShower = goShower.AddComponent<LANROREX_CharacterShower>();
		scrptShower.goCharacters = new GameObject[8];
		for (int i = 0; i < 8; i++)
		{
			GameObject go = new GameObject(tsCharacters[i]);
			go.transform.parent = goShower.transform;
			Animation anim = go.AddComponent<Animation>();
			// Each character gets four clips: idle loops over 1.5 seconds, while idlespecial,
			// idle2 and idle3 each run once for 2 seconds.
			anim.AddClip(AnimClip("idlespecial", 2f, WrapMode.Once), "idlespecial");
			anim.AddClip(AnimClip("idle", 1.5f, WrapMode.Loop), "idle");
			anim.AddClip(AnimClip("idle2", 2f, WrapMode.Once), "idle2");
			anim.AddClip(AnimClip("idle3", 2f, WrapMode.Once), "idle3");
			go.AddComponent<AiMenuCharacterAnim>();
			// Every character starts inactive.
			go.active = false;
			scrptShower.goCharacters[i] = go;
		}
		scrptMenuHome.scrptCharacterShower = scrptShower;

		BenchmarkCamera(scrptVariables);
	}
}
