// Example host's mini game 1 (CourseSimple): its own parts and values. The creature rides a
// circle of radius 20 behind the game (its near end 4 units behind it), on a spline whose idle
// clip carries the path: the spline's up runs along the way and its forward points to the sky,
// so its right points to the left of the way. Bonuses and maluses stand in the lanes as tall
// thin columns, so that the camera's box, riding above and behind the creature, meets those
// that pass.
using UnityEngine;

public static partial class Scenes
{
	// a bonus (its body takes the colour of its lane) or a malus
	static GameObject CourseSimpleItem(string _sName, bool _bMalus)
	{
		GameObject go = Engine.NewTemplate(_sName);
		go.layer = LayerMask.NameToLayer("Bonus");
		CapsuleCollider capsule = go.AddComponent<CapsuleCollider>();
		capsule.isTrigger = true;
		capsule.radius = 0.3f;
		capsule.height = 6f;
		if (!_bMalus)
		{
			GameObject goBody = new GameObject("Body");
			goBody.transform.parent = go.transform;
			goBody.AddComponent<SkinnedMeshRenderer>();
		}
		go.AddComponent<AiBonusCourseSimple>().bMalus = _bMalus;
		return go;
	}

	static LANROREX_Game GameCourseSimple(LANROREX_Variables _scrptVariables)
	{
		GAME_CourseSimple scrptGame = MiniGame<GAME_CourseSimple>(_scrptVariables, 1, new[] { 50, 100, 150 });
		// the generic bonuses this game handles
		scrptGame.tiGenericBonusAvailable = new[] { (int)LANROREX_Statics.eBonus.Slow, (int)LANROREX_Statics.eBonus.Explode };
		_scrptVariables.goSplineToInstantiateCourseSimple = RingSpline("Spline", scrptGame.transform, new Vector3(0, 0, -24f), 20f, 0f, 20f, 24);
		scrptGame.goBonusToInstantiate = CourseSimpleItem("Bonus", false);
		scrptGame.goMalusToInstantiate = CourseSimpleItem("Malus", true);
		GameObject goTrail = Engine.NewTemplate("Trail");
		goTrail.AddComponent<AiFollow>();
		scrptGame.goTrailToInstantiate = goTrail;
		scrptGame.fInitSpeed = 1f;
		scrptGame.fMaxSpeed = 2f;
		scrptGame.fAddSpeedBonus = 1.05f;
		scrptGame.fTimerPopBonus = 3f;
		return scrptGame;
	}
}
