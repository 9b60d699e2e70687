// Example host's mini game 3 (RollerCoaster): its own parts and values. The ride is a ring of
// radius 10 behind the game with two hills a turn; the spline's idle clip carries it round in
// 10 s, the spline's up along the way, as the scripts read it. The wagon with its neck waits at
// the ring's start; targets on layer Bonus are shot from the camera.
using UnityEngine;

public static partial class Scenes
{
	// the ring's point and way at a part of the turn, in the game's frame
	static Vector3 RingPoint(float _fTurn)
	{
		float fAngle = _fTurn * 2f * Mathf.PI;
		return new Vector3(10f * Mathf.Sin(fAngle), 3f + 1.5f * Mathf.Sin(2f * fAngle), -14f + 10f * (float)System.Math.Cos(fAngle));
	}

	// the ride's clip: world position and rotation curves, the rotation's up along the way
	static AnimationClip RideClip(Transform _trsfGame, float _fLength, int _iKeys)
	{
		string[] tsProps = { "localPosition.x", "localPosition.y", "localPosition.z", "localRotation.x", "localRotation.y", "localRotation.z", "localRotation.w" };
		Keyframe[][] tKeys = new Keyframe[7][];
		for (int p = 0; p < 7; p++) tKeys[p] = new Keyframe[_iKeys + 1];
		Quaternion qPrev = Quaternion.identity;
		for (int i = 0; i <= _iKeys; i++)
		{
			float fTurn = (float)i / _iKeys;
			Vector3 vPos = _trsfGame.TransformPoint(RingPoint(fTurn));
			Vector3 vWay = (_trsfGame.TransformPoint(RingPoint(fTurn + 0.001f)) - vPos).normalized;
			Vector3 vSide = Vector3.Cross(vWay, Vector3.up).normalized;
			Quaternion q = Quaternion.LookRotation(Vector3.Cross(vSide, vWay), vWay);
			// keys on the same side of the sphere, so that the linear curves turn the short way
			if (i > 0 && Quaternion.Dot(q, qPrev) < 0) q = new Quaternion(-q.x, -q.y, -q.z, -q.w);
			qPrev = q;
			float[] tf = { vPos.x, vPos.y, vPos.z, q.x, q.y, q.z, q.w };
			for (int p = 0; p < 7; p++) tKeys[p][i] = new Keyframe(fTurn * _fLength, tf[p]);
		}
		AnimationClip clip = AnimClip("idle", _fLength, WrapMode.Loop);
		for (int p = 0; p < 7; p++) clip.SetCurve("", typeof(Transform), tsProps[p], new AnimationCurve(tKeys[p]));
		return clip;
	}

	static LANROREX_Game GameRollerCoaster(LANROREX_Variables _scrptVariables)
	{
		GAME_RollerCoaster scrptGame = MiniGame<GAME_RollerCoaster>(_scrptVariables, 3, new[] { 50, 100, 150 });
		// the generic bonuses this game handles
		scrptGame.tiGenericBonusAvailable = new[] { (int)LANROREX_Statics.eBonus.Slow, (int)LANROREX_Statics.eBonus.Explode };
		Transform trsf = scrptGame.transform;

		GameObject goSpline = Engine.NewTemplate("SplineCoaster");
		goSpline.AddComponent<Animation>().AddClip(RideClip(trsf, 10f, 72), "idle");
		_scrptVariables.goSplineToInstantiateCoaster = goSpline;

		// the wagon at the ring's start, shown during the game
		scrptGame.trsfSammyWagon = Point(trsf, "Wagon", RingPoint(0), RingPoint(0.01f));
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

		// the creature rides with its coaster clip
		foreach (GameObject goCharacter in _scrptVariables.scrptCharacterSpawner.goCharactersToInstantiate)
			goCharacter.animation.AddClip(AnimClip("coaster", 1f, WrapMode.Loop), "coaster");
		return scrptGame;
	}
}
