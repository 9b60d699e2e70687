// Example host's mini game 3 (RollerCoaster): its own parts and values. The ride is a ring of
// radius 10 behind the game with two hills a turn; the spline's idle clip carries it round in
// 10 s, the spline's up along the way, as the scripts read it. The wagon with its neck waits at
// the ring's start; targets on layer Bonus are shot from the camera.
using UnityEngine;

public static partial class Scenes
{
	static LANROREX_Game GameRollerCoaster(LANROREX_Variables _scrptVariables)
	{
		GAME_RollerCoaster scrptGame = MiniGame<GAME_RollerCoaster>(_scrptVariables, 3, new[] { 50, 100, 150 });
		// the generic bonuses this game handles
		scrptGame.tiGenericBonusAvailable = new[] { (int)LANROREX_Statics.eBonus.Slow, (int)LANROREX_Statics.eBonus.Explode };
		Transform trsf = scrptGame.transform;
		Vector3 vRing = new Vector3(0, 3f, -14f);

		_scrptVariables.goSplineToInstantiateCoaster = RingSpline("SplineCoaster", trsf, vRing, 10f, 1.5f, 10f, 72);

		// the wagon at the ring's start, shown during the game
		scrptGame.trsfSammyWagon = Point(trsf, "Wagon", RingPoint(vRing, 10f, 1.5f, 0), RingPoint(vRing, 10f, 1.5f, 0.01f));
		Animation animWagon = scrptGame.trsfSammyWagon.gameObject.AddComponent<Animation>();
		animWagon.AddClip(AnimClip("idle", 1f, WrapMode.Loop), "idle");
		animWagon.AddClip(AnimClip("run", 1f, WrapMode.Loop), "run");
		scrptGame.trsfSammyNeck = new GameObject("Neck").transform;
		scrptGame.trsfSammyNeck.parent = scrptGame.trsfSammyWagon;
		scrptGame.trsfSammyNeck.localPosition = new Vector3(0, 0.3f, 0);
		scrptGame.trsfSammyWagon.gameObject.SetActiveRecursively(false);
		scrptGame.trsfObjsToActivate = new[] { scrptGame.trsfSammyWagon };

		GameObject goTrail = Engine.NewTemplate("Trail");
		goTrail.AddComponent<AiFollow>();
		scrptGame.goTrailToInstantiate = goTrail;

		GameObject goTarget = Engine.NewTemplate("Target");
		goTarget.layer = LayerMask.NameToLayer("Bonus");
		goTarget.AddComponent<SphereCollider>().radius = 0.5f;
		goTarget.AddComponent<AiBonusRollerCoaster>();
		scrptGame.goBonusToInstantiate = goTarget;

		scrptGame.bBonusInterpolation = true;
		scrptGame.fBonusTranslateSpeed = 1.5f;
		scrptGame.fInitSpeed = 0.5f;
		scrptGame.fAddSpeedBonus = 1.05f;
		scrptGame.fMaxSpeed = 1f;
		scrptGame.fTimerPopBonus = 1.5f;
		return scrptGame;
	}
}
