// Example host's mini game 0 (123Soleil): its own parts and values. The host is the count man at
// the end of three lanes; the creature walks down the middle one from the start line, two of the
// three concurrents (named by character index) down the others, and the light beside the count
// man shows green, orange, red. The concurrents, like the level's characters, get the walk clips
// and the placer that the game reads.
using UnityEngine;

public static partial class Scenes
{
	static readonly string[] ts123Clips = { "idlespecial", "idle", "stop123", "run123", "loose123", "loose" };

	// the clips a walker of the game plays (those it has already are kept) and its placer, the
	// point that stands on the start line
	static void Walker123(GameObject _go, AiPlayer _scrptPlayer)
	{
		Animation anim = _go.GetComponent<Animation>();
		if (anim == null) anim = _go.AddComponent<Animation>();
		foreach (string s in ts123Clips)
			if (anim[s] == null)
				anim.AddClip(AnimClip(s, 1f, s == "idlespecial" || s == "loose123" ? WrapMode.Once : WrapMode.Loop), s);
		Transform trsfPlacer = new GameObject("trsfPlacer").transform;
		trsfPlacer.parent = _go.transform;
		trsfPlacer.localPosition = Vector3.zero;
		if (_scrptPlayer != null) _scrptPlayer.trsfPlacer = trsfPlacer;
	}

	static GameObject Sound123(Transform _trsfGame, string _sName)
	{
		GameObject go = Point(_trsfGame, _sName, Vector3.zero, Vector3.forward).gameObject;
		AudioSource au = go.AddComponent<AudioSource>();
		au.clip = Clip(_sName, 1f);
		au.playOnAwake = false;
		return go;
	}

	static LANROREX_Game Game123Soleil(LANROREX_Variables _scrptVariables)
	{
		GAME_123Soleil scrptGame = MiniGame<GAME_123Soleil>(_scrptVariables, 0, new[] { 30, 50, 70 });
		// the generic bonuses this game handles
		scrptGame.tiGenericBonusAvailable = new[] { (int)LANROREX_Statics.eBonus.Choke };
		Transform trsf = scrptGame.transform;
		scrptGame.bCharacterActiveDuringGame = true;
		// the fast start sets the combo count to one
		scrptGame.iComboMax = 1;
		scrptGame.fPlayersSpeed = 0.25f;
		scrptGame.fConcurrentSpeed = 0.12f;

		// the count man faces the lanes; the line is 1.1 ahead of the start
		scrptGame.trsfCountMan = Point(trsf, "CountMan", new Vector3(0, 0, -1f), new Vector3(0, 0, 1));
		Animation animHost = scrptGame.trsfCharacter.GetComponent<Animation>();
		foreach (string s in new[] { "stand", "uturn", "uturnback", "look", "count", "catch" })
			animHost.AddClip(AnimClip(s, 1f, s == "uturn" || s == "uturnback" ? WrapMode.Once : WrapMode.Loop), s);

		scrptGame.trsfPlayerInitPos = Point(trsf, "PlayerInit", new Vector3(0, 0, 0.4f), new Vector3(0, 0, -1));
		scrptGame.trsfInitPos = new Transform[2];
		for (int i = 0; i < 2; i++)
		{
			float fX = i == 0 ? -0.5f : 0.5f;
			scrptGame.trsfInitPos[i] = Point(trsf, "ConcurrentInit" + i, new Vector3(fX, 0, 0.4f), new Vector3(fX, 0, -1));
		}
		scrptGame.trsfConcurrents = new Transform[3];
		for (int i = 0; i < 3; i++)
		{
			scrptGame.trsfConcurrents[i] = Point(trsf, i.ToString(), new Vector3(2.5f, 0, 0), new Vector3(2.5f, 0, 1));
			Walker123(scrptGame.trsfConcurrents[i].gameObject, null);
			scrptGame.trsfConcurrents[i].gameObject.SetActiveRecursively(false);
		}

		// the light, off until the count man starts
		AiFeu scrptFeu = Point(trsf, "Feu", new Vector3(0.4f, 1, -1.2f), new Vector3(0.4f, 1, 1)).gameObject.AddComponent<AiFeu>();
		scrptFeu.trsfFeuVert = Point(scrptFeu.transform, "FeuVert", new Vector3(0, -0.2f, 0), new Vector3(0, -0.2f, 1));
		scrptFeu.trsfFeuOrange = Point(scrptFeu.transform, "FeuOrange", Vector3.zero, Vector3.forward);
		scrptFeu.trsfFeuRouge = Point(scrptFeu.transform, "FeuRouge", new Vector3(0, 0.2f, 0), new Vector3(0, 0.2f, 1));
		scrptGame.scrptFeu = scrptFeu;
		scrptFeu.gameObject.SetActiveRecursively(false);

		scrptGame.goSoundWalk = Sound123(trsf, "SoundWalk");
		scrptGame.goSoundUTurn = Sound123(trsf, "SoundUTurn");
		scrptGame.goSoundDetect = Sound123(trsf, "SoundDetect");
		scrptGame.goSoundGoBack = Sound123(trsf, "SoundGoBack");
		return scrptGame;
	}
}
