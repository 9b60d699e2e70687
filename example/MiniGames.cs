// Example host's mini games: what every LANROREX_Game reads, the same for the seven. Each game
// stands 40 units from the start (game i at (i + 0.5) sevenths of a turn from straight ahead,
// clockwise), facing it, behind a trigger that the creature swims into; the
// cameras look at it from the side of the start, and the shower holds the three cups. Each
// game's own file adds its parts and values.
using UnityEngine;

public static partial class Scenes
{
	// a point of the game, placed in the game's frame (z toward the start) and facing the target
	static Transform Point(Transform _trsfGame, string _sName, Vector3 _vLocal, Vector3 _vLookLocal)
	{
		Transform trsf = new GameObject(_sName).transform;
		trsf.parent = _trsfGame;
		trsf.position = _trsfGame.TransformPoint(_vLocal);
		trsf.LookAt(_trsfGame.TransformPoint(_vLookLocal));
		return trsf;
	}

	// a point of a ring of the game's frame at a part of the turn; _fHill lifts it twice a turn
	static Vector3 RingPoint(Vector3 _vCenter, float _fRadius, float _fHill, float _fTurn)
	{
		float fAngle = _fTurn * 2f * Mathf.PI;
		return _vCenter + new Vector3(_fRadius * Mathf.Sin(fAngle), _fHill * Mathf.Sin(2f * fAngle), _fRadius * (float)System.Math.Cos(fAngle));
	}

	// the spline template of a ride: its idle clip carries it once round the ring in _fLength
	// seconds through _iKeys keys of position and rotation, its up along the way and its forward
	// to the sky (so its right is the way's left); it stands on the ring's start and runs when
	// the game plays it
	static GameObject RingSpline(string _sName, Transform _trsfGame, Vector3 _vCenter, float _fRadius, float _fHill, float _fLength, int _iKeys)
	{
		string[] tsProps = { "localPosition.x", "localPosition.y", "localPosition.z", "localRotation.x", "localRotation.y", "localRotation.z", "localRotation.w" };
		Keyframe[][] tKeys = new Keyframe[7][];
		for (int p = 0; p < 7; p++) tKeys[p] = new Keyframe[_iKeys + 1];
		Quaternion qPrev = Quaternion.identity;
		for (int i = 0; i <= _iKeys; i++)
		{
			float fTurn = (float)i / _iKeys;
			Vector3 vPos = _trsfGame.TransformPoint(RingPoint(_vCenter, _fRadius, _fHill, fTurn));
			Vector3 vWay = (_trsfGame.TransformPoint(RingPoint(_vCenter, _fRadius, _fHill, fTurn + 0.001f)) - vPos).normalized;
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

		GameObject go = Engine.NewTemplate(_sName);
		go.transform.position = new Vector3(tKeys[0][0].value, tKeys[1][0].value, tKeys[2][0].value);
		go.transform.rotation = new Quaternion(tKeys[3][0].value, tKeys[4][0].value, tKeys[5][0].value, tKeys[6][0].value);
		Animation anim = go.AddComponent<Animation>();
		anim.playAutomatically = false;
		anim.AddClip(clip, "idle");
		return go;
	}

	static T MiniGame<T>(LANROREX_Variables _scrptVariables, int _iIndice, int[] _tiTrophyValue) where T : LANROREX_Game
	{
		float fAngle = (_iIndice + 0.5f) * 2f * Mathf.PI / 7f;
		GameObject go = new GameObject(typeof(T).Name);
		go.transform.position = new Vector3(40f * Mathf.Sin(fAngle), 0, 40f * (float)System.Math.Cos(fAngle));
		go.transform.LookAt(Vector3.zero);
		Transform trsf = go.transform;
		BoxCollider box = go.AddComponent<BoxCollider>();
		box.isTrigger = true;
		box.size = new Vector3(4, 4, 4);

		T scrptGame = go.AddComponent<T>();
		scrptGame.scrptVariables = _scrptVariables;
		scrptGame.iMiniGameIndice = _iIndice;
		scrptGame.tiTrophyValue = _tiTrophyValue;
		scrptGame.iInitLives = 3;
		scrptGame.iMaxLive = 5;
		scrptGame.iComboMax = 5;
		scrptGame.iComboPointValue = 10;
		scrptGame.iScoreLifeGiving = 100;
		scrptGame.tiGenericBonusAvailable = new int[0];
		scrptGame.trsfObjsToActivate = new Transform[0];
		scrptGame.trsfObjsToDeactivateBeforeParty = new Transform[0];
		scrptGame.goFaderToInstantiate = FaderTemplate().gameObject;

		scrptGame.trsfCameraContact = Point(trsf, "CameraContact", new Vector3(0, 1.5f, 4), Vector3.zero);
		scrptGame.trsfCameraIntro = Point(trsf, "CameraIntro", new Vector3(0, 2, 5), Vector3.zero);
		scrptGame.trsfCameraGame = Point(trsf, "CameraGame", new Vector3(0, 3, 5), Vector3.zero);
		scrptGame.trsfPlayerPositionContact = Point(trsf, "PlayerContact", new Vector3(0, 0, 1), new Vector3(0, 0, 4));
		scrptGame.trsfPosPLayerEndGame = Point(trsf, "PlayerEndGame", new Vector3(0, 0, 1), new Vector3(0, 0, 4));
		scrptGame.trsfExitPosition = Point(trsf, "Exit", new Vector3(0, 0, 8), new Vector3(0, 0, 9));

		// the game's host character, and the shower that turns with the cup won
		scrptGame.trsfCharacter = Point(trsf, "Host", new Vector3(1.5f, 0, 0), new Vector3(1.5f, 0, 4));
		Animation animHost = scrptGame.trsfCharacter.gameObject.AddComponent<Animation>();
		animHost.AddClip(AnimClip("idle", 1f, WrapMode.Loop), "idle");
		scrptGame.trsfShower = Point(trsf, "Shower", new Vector3(-1.5f, 1, 0), new Vector3(-1.5f, 1, 4));
		scrptGame.trsfShower.gameObject.AddComponent<Animation>().AddClip(AnimClip("idle", 1f, WrapMode.Loop), "idle");
		AiCoupeSelector scrptCoupes = scrptGame.trsfShower.gameObject.AddComponent<AiCoupeSelector>();
		scrptCoupes.tTrsfCoupes = new Transform[3];
		for (int i = 0; i < 3; i++)
		{
			scrptCoupes.tTrsfCoupes[i] = Point(scrptGame.trsfShower, "Coupe" + (i + 1), new Vector3(0, 0.5f, 0), new Vector3(0, 0.5f, 1));
			scrptCoupes.tTrsfCoupes[i].gameObject.active = false;
		}
		scrptCoupes.trsfParticle = Point(scrptGame.trsfShower, "CoupeParticle", Vector3.zero, Vector3.forward);
		scrptGame.trsfShowerParticle = Point(scrptGame.trsfShower, "ShowerParticle", Vector3.zero, Vector3.forward);
		return scrptGame;
	}
}
