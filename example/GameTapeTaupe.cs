// Example host's mini game 4 (TapeTaupe): its own parts and values. Six holes in two rows before
// the game camera; three moles rise from them, each a tappable sphere on layer Bonus with its good
// look (jump, open and close clips) and its malus look.
using UnityEngine;

public static partial class Scenes
{
	static LANROREX_Game GameTapeTaupe(LANROREX_Variables _scrptVariables)
	{
		GAME_TapeTaupe scrptGame = MiniGame<GAME_TapeTaupe>(_scrptVariables, 4, new[] { 50, 100, 150 });
		// the generic bonuses this game handles
		scrptGame.tiGenericBonusAvailable = new[] { (int)LANROREX_Statics.eBonus.Slow, (int)LANROREX_Statics.eBonus.Explode };
		Transform trsf = scrptGame.transform;
		scrptGame.trsfCharacter.animation.AddClip(AnimClip("idle3", 1f, WrapMode.Once), "idle3");
		scrptGame.trsfMargarethInGamePos = Point(trsf, "HostInGame", new Vector3(-2.5f, 0, 0), new Vector3(0, 0, 5));

		// the holes, hidden until the game
		scrptGame.trsfHoles = new Transform[6];
		for (int i = 0; i < 6; i++)
		{
			scrptGame.trsfHoles[i] = Point(trsf, "Hole" + i, new Vector3(-1.2f + 1.2f * (i % 3), -0.5f, -0.8f + 1.6f * (i / 3)), new Vector3(0, -0.5f, 5));
			scrptGame.trsfHoles[i].gameObject.active = false;
		}

		// the mole
		GameObject goTaupe = Engine.NewTemplate("Taupe");
		goTaupe.layer = LayerMask.NameToLayer("Bonus");
		goTaupe.AddComponent<SphereCollider>().radius = 0.35f;
		AudioSource au = goTaupe.AddComponent<AudioSource>();
		au.clip = Clip("taupe", 0.3f);
		au.playOnAwake = false;
		GameObject goBonus = new GameObject("TaupeBonus");
		goBonus.transform.parent = goTaupe.transform;
		Animation anim = goBonus.AddComponent<Animation>();
		anim.AddClip(AnimClip("jump", 0.4f, WrapMode.Once), "jump");
		anim.AddClip(AnimClip("open", 0.5f, WrapMode.Once), "open");
		anim.AddClip(AnimClip("close", 0.3f, WrapMode.Once), "close");
		GameObject goMalus = new GameObject("TaupeMalus");
		goMalus.transform.parent = goTaupe.transform;
		goMalus.AddComponent<MeshRenderer>();
		AiTaupe scrptTaupe = goTaupe.AddComponent<AiTaupe>();
		scrptTaupe.scrptTapeTaupe = scrptGame;
		scrptTaupe.trsfBonus = goBonus.transform;
		scrptTaupe.trsfMalus = goMalus.transform;
		scrptGame.goTaupeToInstantiate = goTaupe;
		scrptGame.iNbTaupes = 3;

		// a mole rises 0.8 in 0.4 s and stays 1.2 s; each 10 s phase is faster
		scrptGame.fYOffset = 0.8f;
		scrptGame.fMinYOffset = 0.5f;
		scrptGame.fSpeedApparition = 2f;
		scrptGame.fMaxSpeedApparition = 4f;
		scrptGame.fSpeedDisapear = 2f;
		scrptGame.fMaxSpeedDisapear = 4f;
		scrptGame.fTimeStay = 1.2f;
		scrptGame.fMinTimeStay = 0.5f;
		scrptGame.fMaxTimeBetweenRespawn = 1.5f;
		scrptGame.fMinTimeBetweenRespawn = 0.5f;
		scrptGame.fPhaseDuration = 10f;
		return scrptGame;
	}
}
