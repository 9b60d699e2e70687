// Example host's level scene (Level0 to Level4): the script variables with the pause and
// mini-game HUDs, the particles, the bonus pool, the trophies, the camera with its follow script
// and benchmark, the pre-load camera and the character spawner with the eight characters.
using UnityEngine;

public static partial class Scenes
{
	static Transform Particle(string _sName)
	{
		GameObject go = Engine.NewTemplate(_sName);
		go.AddComponent<ParticleEmitter>();
		return go.transform;
	}

	static GameObject Character(int _iIndex)
	{
		GameObject go = Engine.NewTemplate(tsCharacters[_iIndex]);
		CharacterController cc = go.AddComponent<CharacterController>();
		cc.radius = 0.5f; cc.height = 1f;
		Animation anim = go.AddComponent<Animation>();
		foreach (string s in new[] { "idle", "run", "run2", "boost", "idlespecial" })
			anim.AddClip(AnimClip(s, 1f, s == "idlespecial" ? WrapMode.Once : WrapMode.Loop), s);
		go.AddComponent<AudioSource>().playOnAwake = false;
		GameObject goBoost = new GameObject("Boost");
		goBoost.transform.parent = go.transform;
		goBoost.AddComponent<ParticleEmitter>();
		AiPlayer scrptPlayer = go.AddComponent<AiPlayer>();
		scrptPlayer.trsfParticleBoost = goBoost.transform;
		scrptPlayer.trsfBody = go.transform;
		scrptPlayer.auWoosh = new[] { Clip("woosh", 0.5f) };
		scrptPlayer.fMaxRotateHorizontal = 90f;
		scrptPlayer.fMaxRotateVertical = 45f;
		scrptPlayer.fMaxSpeed = 5f;
		return go;
	}

	static void Level()
	{
		LANROREX_Variables scrptVariables = Variables();
		GameObject goVariables = scrptVariables.gameObject;
		scrptVariables.scrptPause = goVariables.AddComponent<HUD_Pause>();
		scrptVariables.scrptPause.scrptVariable = scrptVariables;
		scrptVariables.scrptHuMiniGame = goVariables.AddComponent<HUD_MiniGame>();
		scrptVariables.scrptHuMiniGame.scrptVariables = scrptVariables;
		scrptVariables.scrptMiniGames = new LANROREX_Game[0];
		LANROREX_Particles scrptParticles = goVariables.AddComponent<LANROREX_Particles>();
		scrptParticles.trsfParticleHitBig = Particle("HitBig");
		scrptParticles.trsfParticleHit = Particle("Hit");
		scrptParticles.trsfParticleHitSmall = Particle("HitSmall");
		scrptParticles.trsfParticleLightning = Particle("Lightning");
		scrptParticles.trsfParticleLightningBig = Particle("LightningBig");
		scrptParticles.trsfParticleBlueExplosion = Particle("BlueExplosion");
		scrptVariables.scrptParticles = scrptParticles;
		scrptVariables.tTrsfTrophies = new Transform[3];
		for (int i = 0; i < 3; i++) scrptVariables.tTrsfTrophies[i] = new GameObject("Trophy" + i).transform;
		scrptVariables.trsfWorld = new GameObject("World").transform;

		GameObject goBonus = new GameObject("Bonus");
		goBonus.tag = "LANROREX_Bonus";
		goBonus.AddComponent<LANROREX_Bonus>().tgoBonus = new GameObject[0];

		GameObject goCamera = BenchmarkCamera(scrptVariables);
		AiCamera scrptCamera = goCamera.AddComponent<AiCamera>();
		scrptCamera.scrptVariables = scrptVariables;
		scrptCamera.trsfParticleBubbleToInstiate = Particle("Bubbles");
		scrptCamera.tLayersCullDistances = new float[32];
		scrptVariables.scrptCamera = scrptCamera;
		goCamera.active = false;

		GameObject goPreLoad = new GameObject("PreLoadCamera");
		goPreLoad.AddComponent<Camera>();
		AiCameraPreLoad scrptPreLoad = goPreLoad.AddComponent<AiCameraPreLoad>();
		scrptPreLoad.trsfCameraToActivate = goCamera.transform;
		scrptPreLoad.fTimerStay = 1f;
		scrptPreLoad.goFaderToInstantiate = FaderTemplate().gameObject;

		GameObject goSpawner = new GameObject("CharacterSpawner");
		LANROREX_CharacterSpawner scrptSpawner = goSpawner.AddComponent<LANROREX_CharacterSpawner>();
		scrptSpawner.scrptVariables = scrptVariables;
		scrptSpawner.goCharactersToInstantiate = new GameObject[8];
		for (int i = 0; i < 8; i++) scrptSpawner.goCharactersToInstantiate[i] = Character(i);
		scrptSpawner.trsfSpawnPosition = new GameObject("SpawnPosition").transform;
		scrptVariables.scrptCharacterSpawner = scrptSpawner;
	}
}
