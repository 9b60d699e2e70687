// Example host's mini game 2 (CourseTube): its own parts and values. The tube is a ring of 20
// units' radius behind the game; the spline template goes once round it in its looping idle clip,
// its local up along the way, so that the creature slides on the tube's wall. The bonus floats
// near the axis, the beam sticks out of the wall into the tube, the hole is a plate across the
// tube open on one side.
using UnityEngine;

public static partial class Scenes
{
	static LANROREX_Game GameCourseTube(LANROREX_Variables _scrptVariables)
	{
		GAME_CourseTube scrptGame = MiniGame<GAME_CourseTube>(_scrptVariables, 2, new[] { 200, 500, 1000 });
		// the generic bonuses this game handles
		scrptGame.tiGenericBonusAvailable = new[] { (int)LANROREX_Statics.eBonus.Slow, (int)LANROREX_Statics.eBonus.Explode };
		scrptGame.iScoreLifeGiving = 300;
		scrptGame.fInitSpeed = 0.5f;
		scrptGame.fAddSpeedBonus = 1.1f;
		scrptGame.fMaxSpeed = 1f;
		scrptGame.fTimerPhase = 5f;
		scrptGame.fTimerPopBonus = 2f;

		scrptGame.trsfTube = Point(scrptGame.transform, "Tube", new Vector3(0, 0, -45), new Vector3(0, 0, -44));
		scrptGame.trsfTube.gameObject.active = false;
		_scrptVariables.goSplineToInstantiateTube = RingSpline("SplineTube", scrptGame.transform, new Vector3(0, 0, -45), 20f, 0f, 20f, 36);

		GameObject goTrail = Engine.NewTemplate("Trail");
		goTrail.AddComponent<AiFollow>();
		scrptGame.goTrailToInstantiate = goTrail;

		scrptGame.trsfBonusToInstantiate = TubeBonus("TubeBonus", false, false);
		scrptGame.trsfBonusToInstantiate.gameObject.AddComponent<SphereCollider>().radius = 0.15f;
		Transform trsfBeam = TubeBonus("Beam", true, false);
		BoxCollider boxBeam = trsfBeam.gameObject.AddComponent<BoxCollider>();
		boxBeam.center = new Vector3(0.65f, 0, 0);
		boxBeam.size = new Vector3(0.7f, 0.1f, 0.2f);
		Transform trsfHole = TubeBonus("Hole", false, true);
		BoxCollider boxHole = trsfHole.gameObject.AddComponent<BoxCollider>();
		boxHole.center = new Vector3(0, 0.65f, 0);
		boxHole.size = new Vector3(2f, 0.7f, 0.1f);
		scrptGame.tTrsfMalus = new[] { trsfBeam, trsfHole };
		foreach (Transform trsf in new[] { scrptGame.trsfBonusToInstantiate, trsfBeam, trsfHole })
			trsf.collider.isTrigger = true;
		return scrptGame;
	}

	static Transform TubeBonus(string _sName, bool _bPoutre, bool _bHole)
	{
		GameObject go = Engine.NewTemplate(_sName);
		go.layer = LayerMask.NameToLayer("Bonus");
		AiBonusCourseTube scrptBonus = go.AddComponent<AiBonusCourseTube>();
		scrptBonus.bPoutre = _bPoutre;
		scrptBonus.bHole = _bHole;
		scrptBonus.bMalus = _bPoutre || _bHole;
		return go.transform;
	}
}
