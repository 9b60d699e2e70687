// Example host's mini game 1 (CourseSimple): its own parts and values. The creature rides a
// circle of radius 20 behind the game (its near end 4 units behind it), on a spline whose idle
// clip carries the path: the spline's up runs along the way and its forward points to the sky,
// so its right points to the left of the way. Bonuses and maluses stand in the lanes as tall
// thin columns, so that the camera's box, riding above and behind the creature, meets those
// that pass.
using UnityEngine;

public static partial class Scenes
{
	// the spline template, its transform on the path's first pose
	static GameObject CourseSimpleSpline(Transform _trsfGame)
	{
		const int iKeys = 24;
		const float fRadius = 20f, fLength = 20f;
		Keyframe[][] tKeys = new Keyframe[7][];
		for (int i = 0; i < 7; i++) tKeys[i] = new Keyframe[iKeys + 1];
		Quaternion qPrev = Quaternion.identity;
		for (int k = 0; k <= iKeys; k++)
		{
			float fAngle = 2f * Mathf.PI * k / iKeys, fTime = fLength * k / iKeys;
			Vector3 vPos = _trsfGame.TransformPoint(new Vector3(fRadius * Mathf.Sin(fAngle), 0, -4f - fRadius + fRadius * (float)System.Math.Cos(fAngle)));
			Vector3 vWay = _trsfGame.TransformDirection(new Vector3((float)System.Math.Cos(fAngle), 0, -Mathf.Sin(fAngle)));
			Quaternion q = Quaternion.LookRotation(Vector3.up, vWay);
			// the same turn on the same side of the sphere as the key before, so keys blend
			if (qPrev.x * q.x + qPrev.y * q.y + qPrev.z * q.z + qPrev.w * q.w < 0) q = new Quaternion(-q.x, -q.y, -q.z, -q.w);
			qPrev = q;
			float[] tf = { vPos.x, vPos.y, vPos.z, q.x, q.y, q.z, q.w };
			for (int i = 0; i < 7; i++) tKeys[i][k] = new Keyframe(fTime, tf[i]);
		}
		AnimationClip clip = AnimClip("idle", fLength, WrapMode.Loop);
		string[] tsCurves = { "localPosition.x", "localPosition.y", "localPosition.z", "localRotation.x", "localRotation.y", "localRotation.z", "localRotation.w" };
		for (int i = 0; i < 7; i++) clip.SetCurve("", typeof(Transform), tsCurves[i], new AnimationCurve(tKeys[i]));

		GameObject go = Engine.NewTemplate("Spline");
		go.transform.position = new Vector3(tKeys[0][0].value, tKeys[1][0].value, tKeys[2][0].value);
		go.transform.rotation = new Quaternion(tKeys[3][0].value, tKeys[4][0].value, tKeys[5][0].value, tKeys[6][0].value);
		Animation anim = go.AddComponent<Animation>();
		anim.playAutomatically = false;
		anim.AddClip(clip, "idle");
		return go;
	}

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
		_scrptVariables.goSplineToInstantiateCourseSimple = CourseSimpleSpline(scrptGame.transform);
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
