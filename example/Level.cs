// Example host's level scene (Level0 to Level4): the script variables with the pause and
// mini-game HUDs, the particles, the bonus pool, the trophies, the camera with its follow script
// and benchmark, the pre-load camera, the character spawner with the eight characters, the coins
// and chests, and an Activator zone.
using UnityEngine;

public static partial class Scenes
{
	/// <summary>
	/// Wraps a named template around a particle emitter; the level uses it for the hit, lightning,
	/// explosion, bubble and money effects.
	/// </summary>
	static Transform Particle(string _sName)
	{
		GameObject go = Engine.NewTemplate(_sName);
		go.AddComponent<ParticleEmitter>();
		return go.transform;
	}

	// a character: the clips of swimming and of the rides, 123 Soleil's walk clips and placer
	static GameObject Character(int _iIndex)
	{
		// The template takes the name at _iIndex in tsCharacters; Level asks for indices 0 to 7.
		GameObject go = Engine.NewTemplate(tsCharacters[_iIndex]);
		CharacterController cc = go.AddComponent<CharacterController>();
		cc.radius = 0.5f; cc.height = 1f;
		Animation anim = go.AddComponent<Animation>();
		// Boost gets 3 where the others get 1, and boost and idlespecial play once while the rest
		// loop.
		foreach (string s in new[] { "idle", "run", "run2", "boost", "idlespecial", "slidetube", "coaster" })
			anim.AddClip(AnimClip(s, s == "boost" ? 3f : 1f, s == "idlespecial" || s == "boost" ? WrapMode.Once : WrapMode.Loop), s);
		go.AddComponent<AudioSource>().playOnAwake = false;
		GameObject goBoost = new GameObject("Boost");
		goBoost.transform.parent = go.transform;
		goBoost.AddComponent<ParticleEmitter>();
		AiPlayer scrptPlayer = go.AddComponent<AiPlayer>();
		scrptPlayer.trsfParticleBoost = goBoost.transform;
		scrptPlayer.trsfBody = go.transform;
		scrptPlayer.auWoosh = new[] { Clip("woosh", 0.5f) };
		scrptPlayer.fMaxRotateHorizontal = 1.5f;
		scrptPlayer.fMaxRotateVertical = 1f;
		scrptPlayer.fMaxSpeed = 5f;
		// AiPlayer must exist before this call so that Walker123 can hand it the placer. Idle and
		// idlespecial are already here, so Walker123 keeps them and adds only stop123, run123,
		// loose123 and loose.
		Walker123(go, scrptPlayer);
		return go;
	}

	// a coin or a chest to tap, on layer Coffre; the chest opens, pays and closes
	static GameObject Coffre(string _sName, bool _bPiece, Transform _trsfParticle)
	{
		GameObject go = Engine.NewTemplate(_sName);
		go.layer = LayerMask.NameToLayer("Coffre");
		// A coin takes a sphere of radius 0.5; a chest takes a box at Unity's default size.
		if (_bPiece) go.AddComponent<SphereCollider>().radius = 0.5f;
		else go.AddComponent<BoxCollider>();
		Animation anim = go.AddComponent<Animation>();
		anim.AddClip(AnimClip("open", 0.5f, WrapMode.Once), "open");
		anim.AddClip(AnimClip("pieces", 1f, WrapMode.Loop), "pieces");
		AiCoffre scrptCoffre = go.AddComponent<AiCoffre>();
		scrptCoffre.bPiece = _bPiece;
		scrptCoffre.goParticleToInstantiate = _trsfParticle.gameObject;
		// The script is off on the template, so copies made from it start off too.
		scrptCoffre.enabled = false;
		return go;
	}

	static void Level()
	{
		LANROREX_Variables scrptVariables = Variables();
		GameObject goVariables = scrptVariables.gameObject;
		// The pause and the mini-game HUDs both sit on the variables object and get a reference
		// back to it.
		scrptVariables.scrptPause = goVariables.AddComponent<HUD_Pause>();
		scrptVariables.scrptPause.scrptVariable = scrptVariables;
		scrptVariables.scrptHuMiniGame = goVariables.AddComponent<HUD_MiniGame>();
		scrptVariables.scrptHuMiniGame.scrptVariables = scrptVariables;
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
		LANROREX_Bonus scrptBonus = goBonus.AddComponent<LANROREX_Bonus>();
		// There are four slots, filled from enum values 0 to 3. Each template is named after its
		// enum value and given that value as iBonusType, so slot i holds bonus i.
		scrptBonus.tgoBonus = new GameObject[4];
		for (int i = 0; i < 4; i++)
		{
			// the generic bonuses, in the order of LANROREX_Statics.eBonus, tapped on layer BonusGeneric
			GameObject go = Engine.NewTemplate(((LANROREX_Statics.eBonus)i).ToString());
			go.layer = LayerMask.NameToLayer("BonusGeneric");
			go.AddComponent<BoxCollider>();
			go.AddComponent<AiBonus>().iBonusType = i;
			scrptBonus.tgoBonus[i] = go;
		}

		GameObject goCamera = BenchmarkCamera(scrptVariables);
		AiCamera scrptCamera = goCamera.AddComponent<AiCamera>();
		scrptCamera.scrptVariables = scrptVariables;
		scrptCamera.trsfParticleBubbleToInstiate = Particle("Bubbles");
		// There is one slot for each of Unity's 32 layers, and each is left at 0.
		scrptCamera.tLayersCullDistances = new float[32];
		scrptVariables.scrptCamera = scrptCamera;
		// The game camera starts inactive; the pre-load camera gets its transform as the one to
		// activate and is given a stay time of 1.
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
		// Each of the eight templates comes from Character with its own index.
		for (int i = 0; i < 8; i++) scrptSpawner.goCharactersToInstantiate[i] = Character(i);
		scrptSpawner.trsfSpawnPosition = new GameObject("SpawnPosition").transform;
		scrptVariables.scrptCharacterSpawner = scrptSpawner;

		// The array order matches the index each game passes to MiniGame, so slot 0 is 123Soleil
		// and slot 6 is Palais. These calls also store spline templates in scrptVariables, so the
		// variables object must already exist.
		scrptVariables.scrptMiniGames = new LANROREX_Game[] { Game123Soleil(scrptVariables), GameCourseSimple(scrptVariables), GameCourseTube(scrptVariables), GameRollerCoaster(scrptVariables), GameTapeTaupe(scrptVariables), GameLancePierre(scrptVariables), GamePalais(scrptVariables) };

		// spawn points on the sea bed below the start, each a coin or (one in four) a chest
		LANROREX_Coffres scrptCoffres = new GameObject("Coffres").AddComponent<LANROREX_Coffres>();
		scrptCoffres.scrptVariable = scrptVariables;
		scrptVariables.scrptCoffre = scrptCoffres;
		Transform trsfMoney = Particle("Money");
		// One money template, destroyed 1 after it appears, serves both the coin and the chest.
		trsfMoney.gameObject.AddComponent<AiDestructor>().fTimeBeforeDestroy = 1f;
		scrptCoffres.goPiece = Coffre("Coin", true, trsfMoney);
		scrptCoffres.goCoffre = Coffre("Chest", false, trsfMoney);
		for (int i = 0; i < 8; i++)
		{
			Transform trsfPoint = new GameObject("SpawnPoint" + i).transform;
			trsfPoint.parent = scrptCoffres.transform;
			// Worked example for i = 5: i % 4 is 1, so x is -2 + 4/3 ≈ -0.67; i / 4 is 1, so z is
			// 3. Overall x runs -2, -0.67, 0.67, 2 and z is 1 or 3, all at y -3.
			trsfPoint.position = new Vector3(-2f + (i % 4) * 4f / 3f, -3f, 1f + 2f * (i / 4));
		}

		// the fish ahead show only while the creature is in their zone
		GameObject goActivator = new GameObject("Activator");
		goActivator.transform.position = new Vector3(0, 0, 30);
		BoxCollider box = goActivator.AddComponent<BoxCollider>();
		box.isTrigger = true;
		// The trigger box is centred at z 30, so it spans x -4 to 4, y -4 to 4 and z 27 to 33.
		box.size = new Vector3(8, 8, 6);
		goActivator.AddComponent<Activator>();
		GameObject goFish = new GameObject("Fish");
		goFish.transform.parent = goActivator.transform;
		// The fish sits at world (-5, 1, 30), one unit to the side of the box's x range.
		goFish.transform.localPosition = new Vector3(-5, 1, 0);
		goFish.AddComponent<Fish>();
	}
}
