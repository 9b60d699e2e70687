// Example host's mini game 2 (CourseTube): its own parts and values. The tube is a ring of 20
// units' radius behind the game; the spline template goes once round it in its looping idle clip,
// its local up along the way, so that the creature slides on the tube's wall. The bonus floats
// near the axis, the beam sticks out of the wall into the tube, the hole is a plate across the
// tube open on one side; the creatures get their slidetube clip.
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
		_scrptVariables.goSplineToInstantiateTube = TubeSpline(scrptGame.trsfTube, 20f, 20f);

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

		foreach (GameObject go in _scrptVariables.scrptCharacterSpawner.goCharactersToInstantiate)
			go.animation.AddClip(AnimClip("slidetube", 1f, WrapMode.Loop), "slidetube");
		return scrptGame;
	}

	// the path round the ring about _trsfCenter's up axis, one turn in _fLength seconds
	static GameObject TubeSpline(Transform _trsfCenter, float _fRadius, float _fLength)
	{
		const int iKeys = 36;
		Keyframe[][] tKeys = new Keyframe[7][];
		for (int k = 0; k < 7; k++) tKeys[k] = new Keyframe[iKeys + 1];
		Quaternion qPrev = Quaternion.identity;
		for (int i = 0; i <= iKeys; i++)
		{
			float fAngle = i * 2f * Mathf.PI / iKeys, fTime = i * _fLength / iKeys;
			Vector3 v = _trsfCenter.TransformPoint(new Vector3(Mathf.Sin(fAngle), 0, (float)System.Math.Cos(fAngle)) * _fRadius);
			Quaternion q = Quaternion.LookRotation(_trsfCenter.up, _trsfCenter.TransformDirection(new Vector3((float)System.Math.Cos(fAngle), 0, -Mathf.Sin(fAngle))));
			// the same half of the sphere as the key before, so that keys blend the short way
			if (i > 0 && Quaternion.Dot(q, qPrev) < 0) q = new Quaternion(-q.x, -q.y, -q.z, -q.w);
			qPrev = q;
			float[] tf = { v.x, v.y, v.z, q.x, q.y, q.z, q.w };
			for (int k = 0; k < 7; k++) tKeys[k][i] = new Keyframe(fTime, tf[k]);
		}
		AnimationClip clip = AnimClip("idle", _fLength, WrapMode.Loop);
		string[] tsCurves = { "localPosition.x", "localPosition.y", "localPosition.z", "localRotation.x", "localRotation.y", "localRotation.z", "localRotation.w" };
		for (int k = 0; k < 7; k++) clip.SetCurve("", typeof(Transform), tsCurves[k], new AnimationCurve(tKeys[k]));

		GameObject go = Engine.NewTemplate("SplineTube");
		go.transform.position = new Vector3(tKeys[0][0].value, tKeys[1][0].value, tKeys[2][0].value);
		go.transform.rotation = new Quaternion(tKeys[3][0].value, tKeys[4][0].value, tKeys[5][0].value, tKeys[6][0].value);
		// it runs only when the game plays it
		Animation anim = go.AddComponent<Animation>();
		anim.playAutomatically = false;
		anim.AddClip(clip, "idle");
		return go;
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
