// Example host's mini game 6 (Palais): its own parts and values. An air-hockey table lies at the
// game's place, the player's end toward the start (local +z): the floor, the player's half below
// it, the walls with a gap at each end and a middle line that only stops the player's paddle, a
// goal in each gap, the player's paddle, the host's paddle on its line before its goal, the puck
// and the bonus spawner. The table and the host's goal show only during the game; the paddles,
// the puck and the player's goal are shown by the game itself.
using UnityEngine;

public static partial class Scenes
{
	// a box of the table on the named layer, placed in the game's frame
	static BoxCollider PalaisBox(Transform _trsfParent, string _sName, Vector3 _vLocal, Vector3 _vSize, string _sLayer)
	{
		Transform trsf = Point(_trsfParent, _sName, _vLocal, _vLocal + Vector3.forward);
		trsf.gameObject.layer = LayerMask.NameToLayer(_sLayer);
		BoxCollider box = trsf.gameObject.AddComponent<BoxCollider>();
		box.size = _vSize;
		return box;
	}

	// a round body on the table's surface: its collider floats just above the floor
	static Rigidbody PalaisBody(Transform _trsfGame, string _sName, Vector3 _vLocal, float _fRadius)
	{
		Transform trsf = Point(_trsfGame, _sName, _vLocal, _vLocal + Vector3.forward);
		SphereCollider sphere = trsf.gameObject.AddComponent<SphereCollider>();
		sphere.radius = _fRadius;
		sphere.center = new Vector3(0, 0.22f, 0);
		trsf.gameObject.AddComponent<MeshRenderer>();
		Rigidbody body = trsf.gameObject.AddComponent<Rigidbody>();
		body.useGravity = false;
		trsf.gameObject.active = false;
		return body;
	}

	static LANROREX_Game GamePalais(LANROREX_Variables _scrptVariables)
	{
		GAME_Palais scrptGame = MiniGame<GAME_Palais>(_scrptVariables, 6, new[] { 3, 15, 40 });
		// the generic bonuses this game handles
		scrptGame.tiGenericBonusAvailable = new[] { (int)LANROREX_Statics.eBonus.Slow, (int)LANROREX_Statics.eBonus.Invincible, (int)LANROREX_Statics.eBonus.Explode };
		Transform trsf = scrptGame.transform;
		scrptGame.iScoreLifeGiving = 10;
		scrptGame.bCharacterActiveDuringGame = true;
		scrptGame.trsfCharacter.localScale = new Vector3(1.5f, 1.5f, 1.5f);

		Transform trsfTable = Point(trsf, "Table", Vector3.zero, Vector3.forward);
		PalaisBox(trsfTable, "Floor", new Vector3(0, -0.05f, 0), new Vector3(2.4f, 0.1f, 5f), "MiniGameAsset");
		PalaisBox(trsfTable, "PlayerHalf", new Vector3(0, -0.05f, 1.25f), new Vector3(2.4f, 0.1f, 2.5f), "CollideWithPlayer");
		for (int i = -1; i <= 1; i += 2)
		{
			PalaisBox(trsfTable, "Wall", new Vector3(i * 1.45f, 0.25f, 0), new Vector3(0.5f, 0.7f, 6f), "NoLight");
			PalaisBox(trsfTable, "Wall", new Vector3(i * 0.85f, 0.25f, 2.75f), new Vector3(0.7f, 0.7f, 0.5f), "NoLight");
			PalaisBox(trsfTable, "Wall", new Vector3(i * 0.85f, 0.25f, -2.75f), new Vector3(0.7f, 0.7f, 0.5f), "NoLight");
		}
		PalaisBox(trsfTable, "MiddleLine", new Vector3(0, 0.25f, 0), new Vector3(2.4f, 0.7f, 0.1f), "NoLight").isTrigger = true;
		trsfTable.gameObject.SetActiveRecursively(false);

		// the goals fill the gaps; each one's local +x points out of the table
		AiGoal[] tGoals = new AiGoal[2];
		for (int i = 0; i < 2; i++)
		{
			Vector3 vGoal = new Vector3(0, 0.25f, i == 0 ? 2.75f : -2.75f);
			Transform trsfGoal = Point(trsf, i == 0 ? "GoalPlayer" : "GoalEnemy", vGoal, vGoal + new Vector3(i == 0 ? -1 : 1, 0, 0));
			trsfGoal.gameObject.AddComponent<BoxCollider>().size = new Vector3(0.5f, 0.7f, 1f);
			tGoals[i] = trsfGoal.gameObject.AddComponent<AiGoal>();
			tGoals[i].bPlayerGoal = i == 0;
			tGoals[i].scrptGamePalais = scrptGame;
			trsfGoal.gameObject.active = false;
		}
		scrptGame.scrptGoal = tGoals[0];

		Rigidbody bodyPuck = PalaisBody(trsf, "Puck", new Vector3(0, 0, 1f), 0.15f);
		scrptGame.scrptPalais = bodyPuck.gameObject.AddComponent<AiPalais>();
		scrptGame.trsfObjsToActivate = new[] { trsfTable, tGoals[1].transform };

		Rigidbody bodyPlayer = PalaisBody(trsf, "PaddlePlayer", new Vector3(0, 0, 2f), 0.2f);
		bodyPlayer.gameObject.tag = "Player";
		scrptGame.scrptPlayerPalais = bodyPlayer.gameObject.AddComponent<AiPlayerPalais>();
		scrptGame.scrptPlayerPalais.trsfParticleBoost = Point(bodyPlayer.transform, "Boost", Vector3.zero, Vector3.forward);

		Rigidbody bodyEnemy = PalaisBody(trsf, "PaddleEnemy", new Vector3(0, 0, -2f), 0.2f);
		bodyEnemy.drag = 15f;
		scrptGame.scrptEnemyPalais = bodyEnemy.gameObject.AddComponent<AiEnemyPalais>();
		scrptGame.scrptEnemyPalais.trsfParticleChocke = Point(bodyEnemy.transform, "ChokeParticle", Vector3.zero, Vector3.forward);

		scrptGame.trsfPalaisSpawner = Point(trsf, "PuckSpawner", new Vector3(0, 0, 1f), new Vector3(0, 0, 2f));
		scrptGame.trsfPlayerPalaisSpawner = Point(trsf, "PlayerSpawner", new Vector3(0, 0, 2f), new Vector3(0, 0, 3f));
		scrptGame.trsfEnemyPalaisSpawner = Point(trsf, "EnemySpawner", new Vector3(0, 0, -2f), new Vector3(0, 0, -1f));
		scrptGame.trsfPoint1 = Point(trsf, "EnemyLine1", new Vector3(-0.9f, 0, -2f), new Vector3(-0.9f, 0, -1f));
		scrptGame.trsfPoint2 = Point(trsf, "EnemyLine2", new Vector3(0.9f, 0, -2f), new Vector3(0.9f, 0, -1f));

		AiBonusPalaisSpawner scrptSpawner = Point(trsf, "BonusSpawner", Vector3.zero, Vector3.forward).gameObject.AddComponent<AiBonusPalaisSpawner>();
		scrptSpawner.trsfChild = new[] { Point(scrptSpawner.transform, "BonusPoint1", new Vector3(-0.6f, 0, 0.8f), new Vector3(-0.6f, 0, 1.8f)), Point(scrptSpawner.transform, "BonusPoint2", new Vector3(0.6f, 0, 0.8f), new Vector3(0.6f, 0, 1.8f)) };
		scrptGame.scrptBonusPalaisSpawner = scrptSpawner;
		return scrptGame;
	}
}
