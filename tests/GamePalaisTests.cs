using UnityEngine;
using Xunit;

public class GamePalaisTests
{
	// level 0 with the creature swum into mini game 6's trigger, its contact window up
	static Runner Contact(bool _bFullVersion) { return LevelTests.Contact("GAME_Palais", _bFullVersion); }

	// the game past the contact and tutorial windows and the countdown
	static Runner Game(bool _bFullVersion)
	{
		Runner runner = Contact(_bFullVersion);
		runner.Click(834, 120);
		runner.Click(834, 120);
		runner.Wait(7.5f);
		return runner;
	}

	// the puck put still against the named goal
	static void Goal(Runner _runner, string _sGoal)
	{
		Transform trsfGoal = _runner.Find(_sGoal).transform;
		_runner.Find("Puck").transform.position = trsfGoal.position - trsfGoal.right * 0.35f - new Vector3(0, 0.25f, 0);
		_runner.Find("Puck").rigidbody.velocity = Vector3.zero;
		_runner.Wait(0.1f);
	}

	// a drag through points of the table (x, z in the game's frame); returns where the paddle ends
	static Vector3 Drag(Runner _runner, params float[] _tfXZ)
	{
		Transform trsfGame = _runner.Find("GAME_Palais").transform;
		Vector3 p = Vector3.zero;
		for (int i = 0; i < _tfXZ.Length; i += 2)
		{
			p = Camera.main.WorldToScreenPoint(trsfGame.TransformPoint(new Vector3(_tfXZ[i], 0, _tfXZ[i + 1])));
			if (i == 0) _runner.Press(p.x, p.y); else _runner.Move(p.x, p.y);
		}
		Vector3 vPaddle = trsfGame.InverseTransformPoint(_runner.Find("PaddlePlayer").transform.position);
		_runner.Release(p.x, p.y);
		return vPaddle;
	}

	[Fact]
	public void SwimmingInPlaysToTheResultsWhereTheTrophyIsSavedAndPaid()
	{
		Runner runner = Contact(true);
		string sContact = runner.Show();
		Assert.Contains("\"Air Hockey\"", sContact);
		Assert.Contains("\":    3 points\"", sContact);
		Assert.Contains("\":    40 points\"", sContact);
		runner.Click(834, 120);
		Assert.Contains("[TutoGame_6]", runner.Show());
		runner.Click(834, 120);
		runner.Wait(3f);
		Assert.Contains("\"3\" at 512,512", runner.Show());
		runner.Wait(4.5f);

		for (int i = 0; i < 3; i++) Goal(runner, "GoalEnemy");
		Assert.Contains("\"Score: 3\"", runner.Show());
		// the paddle dragged up to the middle line stays on its half; three goals against end the game
		runner.Wait(1f);
		Assert.InRange(Drag(runner, 0, 2, 0, 1.7f, 0, 1.5f, 0, 1.3f, 0, 1.1f, 1, -1).z, 0f, 0.1f);
		for (int i = 0; i < 3; i++)
		{
			runner.Wait(1.5f);
			Goal(runner, "GoalPlayer");
			if (i < 2) Assert.Contains("\"Lives: " + (2 - i) + "\"", runner.Show());
		}
		runner.Wait(7f);
		string sResults = runner.Show();
		Assert.Contains("\"Results\"", sResults);
		Assert.Contains("\"3\" at 762,280", sResults);
		Assert.Contains("\"X100\"", sResults);
		Assert.Equal(3, PlayerPrefs.GetInt("0_structLevel_0_structMiniGame_6_iScore"));
		Assert.Equal(1, PlayerPrefs.GetInt("0_structLevel_0_structMiniGame_6_iTrophy"));
		Assert.Equal(100, PlayerPrefs.GetInt("0_money"));
		// the host stood on the enemy's paddle during the game and is back in the game's place
		Transform trsfGame = runner.Find("GAME_Palais").transform;
		Assert.Equal(trsfGame, trsfGame.GetComponent<GAME_Palais>().trsfCharacter.parent);

		runner.Click(590, 120);
		Assert.Contains("[btnPause]", runner.Show());
		Assert.True((runner.Find("Ricky").transform.position - runner.Find("GAME_Palais").transform.Find("Exit").position).magnitude < 0.5f);
	}

	[Fact]
	public void QuitAtTheContactWindowGoesBackToSwimmingWithNothingSaved()
	{
		Runner runner = Contact(false);
		runner.Click(590, 120);
		Assert.Contains("[btnPause]", runner.Show());
		Assert.DoesNotContain("\"Continue\"", runner.Show());
		Assert.False(PlayerPrefs.All().ContainsKey("0_structLevel_0_structMiniGame_6_iScore"));
		Vector3 v = runner.Find("Ricky").transform.position;
		runner.Hold(KeyCode.Space, 1f);
		Assert.True((runner.Find("Ricky").transform.position - v).magnitude > 1f);
	}

	[Fact]
	public void GoalsStepTheComboAGoalAgainstCostsALifeAndTheComboAndEveryTenPointsGiveALifeBack()
	{
		Runner runner = Game(true);
		for (int i = 0; i < 5; i++) Goal(runner, "GoalEnemy");
		Assert.Contains("\"Score: 15\"", runner.Show());
		Assert.Contains("\"Lives: 3\"", runner.Show());
		// the score was 15 at the sixth goal: a life back, the next one at 20
		Goal(runner, "GoalEnemy");
		Assert.Contains("\"Lives: 4\"", runner.Show());
		Goal(runner, "GoalEnemy");
		Goal(runner, "GoalPlayer");
		Assert.Contains("\"Lives: 3\"", runner.Show());
		Assert.Contains("\"Score: 17\"", runner.Show());
		// the combo starts again: three goals make no step, the fifth makes the first step again
		for (int i = 0; i < 3; i++) Goal(runner, "GoalEnemy");
		Assert.Contains("\"Score: 20\"", runner.Show());
		Assert.Contains("\"Lives: 3\"", runner.Show());
		Goal(runner, "GoalEnemy");
		Assert.Contains("\"Lives: 4\"", runner.Show());
		Goal(runner, "GoalEnemy");
		Assert.Contains("\"Score: 32\"", runner.Show());

		for (int i = 0; i < 4; i++) Goal(runner, "GoalPlayer");
		runner.Wait(7f);
		Assert.Contains("\"32\" at 762,280", runner.Show());
		Assert.Contains("\"X200\"", runner.Show());
		Assert.Equal(2, PlayerPrefs.GetInt("0_structLevel_0_structMiniGame_6_iTrophy"));
		runner.Click(834, 120);
		Assert.Contains("\"Continue\"", runner.Show());
		Assert.Contains("\"32\" at 762,460", runner.Show());
	}

	[Fact]
	public void APressInAFrameWithNoPhysicsStepStillTakesThePaddle()
	{
		Runner runner = Game(true);
		// twice the frame rate: a physics step every other frame, the two presses a frame apart
		Engine.fFrame = 1f / 60f;
		try
		{
			for (int i = 0; i < 2; i++)
			{
				runner.Frames(1);
				float fX = i == 0 ? 0.5f : -0.5f;
				Assert.InRange(Drag(runner, 0, 2, fX, 1.5f, fX, 1.5f, fX, 1.5f, fX, 1.5f, fX, 1.5f, fX, 1.5f, fX, 1.5f, fX, 1.5f).x, fX - 0.2f, fX + 0.2f);
			}
		}
		finally
		{
			Engine.fFrame = 1f / 30f;
		}
	}

	[Fact]
	public void TheLiteCutTakesThePuckOffSoTheResultsShowTheScoreSaved()
	{
		Runner runner = Game(false);
		Goal(runner, "GoalEnemy");
		Transform trsfPuck = runner.Find("Puck").transform;
		runner.Wait(10f);
		Assert.Contains("\"No thanks\"", runner.Show());
		runner.Click(382, 254);
		// a puck still on the table would reach the host's goal after the score is saved
		Transform trsfGoal = runner.Find("GoalEnemy").transform;
		trsfPuck.position = trsfGoal.position - trsfGoal.right * 0.35f - new Vector3(0, 0.25f, 0);
		runner.Wait(7f);
		Assert.Contains("\"1\" at 762,280", runner.Show());
		Assert.Equal(1, PlayerPrefs.GetInt("0_structLevel_0_structMiniGame_6_iScore"));
	}

	[Fact]
	public void AnInvincibleBonusTakenByThePaddleBlocksThePlayersGoal()
	{
		Runner runner = Contact(true);
		GAME_Palais scrptGame = runner.Find("GAME_Palais").GetComponent<GAME_Palais>();
		scrptGame.tiGenericBonusAvailable = new[] { (int)LANROREX_Statics.eBonus.Invincible };
		scrptGame.fGenericBonusApparitionChance = 1f;
		runner.Click(834, 120);
		runner.Click(834, 120);
		AiBonus scrptBonus = null;
		for (int i = 0; i < 600 && scrptBonus == null; i++)
		{
			runner.Frames(1);
			foreach (GameObject go in Engine.AllObjects()) if (go.active && go.GetComponent<AiBonus>() != null) scrptBonus = go.GetComponent<AiBonus>();
		}
		Vector3 v = runner.Find("GAME_Palais").transform.InverseTransformPoint(scrptBonus.transform.position);
		Drag(runner, v.x, 2f, v.x, v.z + 0.3f, v.x, v.z - 0.3f);
		runner.Wait(0.5f);
		Assert.True(scrptBonus == null);
		string sLives = runner.Show().Contains("\"Lives: 3\"") ? "3" : "2";
		Goal(runner, "GoalPlayer");
		Assert.Contains("\"Lives: " + sLives + "\"", runner.Show());
	}
}
