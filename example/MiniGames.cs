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
