/*
 * Drives the "Lane Race" mini-game of level 0 and reads the score, lives and state from protected
 * fields of LANROREX_Game by reflection. Ride holds the arrow keys frame by frame to catch or
 * dodge the nearest item until one event happens. The lane of each item is kept in a dictionary
 * that the caller shares between rides. Results are checked on screen, in the prefs under sSaved
 * and by the creature's position after Quit.
 */
using System.Collections.Generic;
using System.Reflection;
using UnityEngine;
using Xunit;

public class GameCourseSimpleTests
{
	/// <summary>
	/// Prefix of mini-game 1's pref keys, ending in an underscore so that field names such as
	/// "iScore" append directly.
	/// </summary>
	const string sSaved = "0_structLevel_0_structMiniGame_1_";

	static GAME_CourseSimple Game(Runner _runner) { return _runner.Find("GAME_CourseSimple").GetComponent<GAME_CourseSimple>(); }
	static Vector3 Exit(Runner _runner) { return Game(_runner).trsfExitPosition.position; }
	// a protected int of the game: iScore, icurLives, iState (4 while it is played)
	static int Field(Runner _runner, string _sName) { return (int)typeof(LANROREX_Game).GetField(_sName, BindingFlags.NonPublic | BindingFlags.Instance).GetValue(Game(_runner)); }

	// level 0 (the full version when asked), the creature swum into the game's trigger
	static Runner Contact(bool _bFull) { return LevelTests.Contact("GAME_CourseSimple", _bFull); }

	// Continue, Play, and the countdown
	static void Play(Runner _runner)
	{
		_runner.Click(834, 120);
		_runner.Click(834, 120);
		_runner.Wait(7.5f);
	}

	// the creature's side offset from the path, positive to its right
	static float Side(Runner _runner)
	{
		Transform trsfPlayer = _runner.Find("Ricky").transform;
		// The dot product with the creature's right vector gives a signed lateral offset from its
		// wagon; in the arrows test, LeftArrow makes it negative.
		return Vector3.Dot(trsfPlayer.position - trsfPlayer.GetComponent<AiCourseSimple>().trsfWagon.position, trsfPlayer.right);
	}

	// rides until the game ends or the score or the lives change, steering for the nearest item
	// ahead: into its lane to catch it, or out of it; an item's lane (+1 left of the way) is read
	// when it shows, beside the spline that runs ahead
	static void Ride(Runner _runner, bool _bBonus, bool _bMalus, Dictionary<AiBonusCourseSimple, int> _dicLanes)
	{
		int iScore = Field(_runner, "iScore"), iLives = Field(_runner, "icurLives");
		// There are at most 900 frames, and the ride stops as soon as the state leaves 4 or the
		// score or lives change, so each call covers one catch, miss or end.
		for (int i = 0; i < 30 * 30 && Field(_runner, "iState") == 4 && Field(_runner, "iScore") == iScore && Field(_runner, "icurLives") == iLives; i++)
		{
			Transform trsfPlayer = _runner.Find("Ricky").transform, trsfAhead = _runner.Find("Trail").GetComponent<AiFollow>().trsfParent;
			AiBonusCourseSimple scrptNext = null;
			float fNext = float.MaxValue;
			foreach (GameObject go in Engine.AllObjects())
			{
				AiBonusCourseSimple scrpt = go.GetComponent<AiBonusCourseSimple>();
				if (scrpt == null) continue;
				// An item's lane is stored only the first time it is seen, rounded to a whole unit
				// against the trail's right vector (0.97 becomes 1), because later the item is no
				// longer beside the spline that runs ahead.
				if (!_dicLanes.ContainsKey(scrpt)) _dicLanes[scrpt] = (int)System.Math.Round(Vector3.Dot(go.transform.position - trsfAhead.position, trsfAhead.right));
				float f = Vector3.Dot(go.transform.position - trsfPlayer.position, trsfPlayer.forward);
				// Items up to 0.8 behind the creature still count, so it stays in the lane until
				// the item has passed; among them the one with the smallest forward distance wins.
				if (f > -0.8f && f < fNext) { fNext = f; scrptNext = scrpt; }
			}
			int iLane = scrptNext == null ? 0 : _dicLanes[scrptNext];
			// For an item that is not wanted, the target is the middle lane, or lane 1 when the
			// item itself is in the middle.
			if (scrptNext != null && !(scrptNext.bMalus ? _bMalus : _bBonus)) iLane = iLane == 0 ? 1 : 0;
			// A positive lane is held with LeftArrow and a negative one with RightArrow; no key
			// lets the creature drift back to the middle.
			Input.SetKeys(iLane == 0 ? new KeyCode[0] : new[] { iLane > 0 ? KeyCode.LeftArrow : KeyCode.RightArrow });
			_runner.Frames(1);
		}
		// The keys are released so that later frames are not steered.
		Input.SetKeys(new KeyCode[0]);
	}

	[Fact]
	public void FromItsTriggerToTheSavedResultWithTheComboTheExtraLifeAndTheTrophyAtTheirThresholds()
	{
		Runner runner = Contact(true);
		int iMoney = PlayerPrefs.GetInt("0_money");
		Assert.Contains("\"Lane Race\"", runner.Show());
		// The contact window lists the trophy thresholds, 50 and 100 points among them.
		Assert.Contains("\":    50 points\" at 780,384\n  [trophy_02] x=600 y=274 w=60 h=60\n  \":    100 points\"", runner.Show());
		runner.Click(834, 120);
		Assert.Contains("change lanes", runner.Show());
		runner.Click(834, 120);
		runner.Wait(3f);
		Assert.Contains("\"3\" at 512,512", runner.Show());
		runner.Wait(4.5f);
		Assert.Contains("\"Lives: 3\"", runner.Show());
		// The game camera must follow the player's script.
		Assert.Equal(runner.Find("Ricky").GetComponent<AiCourseSimple>(), Camera.main.GetComponent<AiCameraCourseSimple>().scrptCourseSimple);

		// each catch gives 10, the fifth also a combo of 10, and 100 points a life
		Dictionary<AiBonusCourseSimple, int> dicLanes = new Dictionary<AiBonusCourseSimple, int>();
		string sScores = "";
		// At most 20 rides, and they stop once the score reaches 100.
		for (int i = 0; i < 20 && Field(runner, "iScore") < 100; i++)
		{
			Ride(runner, true, false, dicLanes);
			sScores += Field(runner, "iScore") + "/" + Field(runner, "icurLives") + " ";
		}
		// The fifth catch jumps from 40 to 60 (10 plus a combo of 10), and reaching 100 raises the
		// lives from 3 to 4.
		Assert.Equal("10/3 20/3 30/3 40/3 60/3 70/3 80/3 90/3 100/4 ", sScores);

		// the bonuses that pass take the four lives, and the game ends
		for (int i = 0; i < 5; i++) Ride(runner, false, false, dicLanes);
		runner.Wait(7f);
		string sShow = runner.Show();
		Assert.Contains("\"Score:\" at 522,280\n  \"100\" at 762,280\n  [trophy_02] x=852 y=250", sShow);
		Assert.Contains("\"X200\"", sShow);
		Assert.Equal(100, PlayerPrefs.GetInt(sSaved + "iScore"));
		// A score of 100 gives two trophies, which pay 200 coins on top of the money held before.
		Assert.Equal(2, PlayerPrefs.GetInt(sSaved + "iTrophy"));
		Assert.Equal(iMoney + 200, PlayerPrefs.GetInt("0_money"));

		// Quit on the results screen puts the creature exactly at the exit position.
		runner.Click(590, 120);
		Assert.DoesNotContain("Results", runner.Show());
		Assert.Equal(Exit(runner), runner.Find("Ricky").transform.position);
	}

	[Fact]
	public void AMalusCaughtCostsTenPointsAndALifeAndABonusThatPassesALife()
	{
		Runner runner = Contact(true);
		Play(runner);
		Dictionary<AiBonusCourseSimple, int> dicLanes = new Dictionary<AiBonusCourseSimple, int>();
		int iScore, iLives;
		// Rides take both bonuses and maluses until one ends without a higher score, which is
		// taken to be the malus catch.
		do
		{
			iScore = Field(runner, "iScore");
			iLives = Field(runner, "icurLives");
			Ride(runner, true, true, dicLanes);
		}
		while (Field(runner, "iScore") > iScore);
		// The score must be at least 10 so that the loss of 10 points can be seen.
		Assert.True(iScore >= 10);
		Assert.Equal(iScore - 10, Field(runner, "iScore"));
		Assert.Equal(iLives - 1, Field(runner, "icurLives"));

		// Letting the next item pass costs a life but no points.
		Ride(runner, false, false, dicLanes);
		Assert.Equal(iScore - 10, Field(runner, "iScore"));
		Assert.Equal(iLives - 2, Field(runner, "icurLives"));
	}

	[Fact]
	public void TheArrowsTakeTheCreatureOneLaneAsideAtMostAndItComesBackToTheMiddle()
	{
		// Unlike Contact, this test starts from LevelTests.Level and reaches the game through four
		// clicks and a two-second wait before Play's clicks.
		Runner runner = LevelTests.Level();
		runner.Click(145, 708);
		runner.Click(512, 580);
		runner.Click(340, 600);
		runner.Click(642, 254);
		runner.Wait(2f);
		Play(runner);
		// Holding an arrow for a whole second still moves the creature only one lane, about one
		// unit from the wagon.
		runner.Hold(KeyCode.LeftArrow, 1f);
		Assert.InRange(Side(runner), -1.05f, -0.95f);
		runner.Hold(KeyCode.RightArrow, 1f);
		Assert.InRange(Side(runner), 0.95f, 1.05f);
		// With no key held, the creature returns to within 0.05 of the middle in one second.
		runner.Wait(1f);
		Assert.InRange(Side(runner), -0.05f, 0.05f);
	}

	[Fact]
	public void QuitAtTheContactWindowReturnsToExplorationWithNothingSaved()
	{
		Runner runner = Contact(false);
		runner.Click(590, 120);
		Assert.DoesNotContain("Lane Race", runner.Show());
		Assert.DoesNotContain(sSaved + "iIsAlreadyPlayed", runner.Prefs());
		Transform trsfPlayer = runner.Find("Ricky").transform;
		// Quit puts the creature exactly at the exit position, and Space then moves it more than
		// one unit from there.
		Assert.Equal(Exit(runner), trsfPlayer.position);
		runner.Hold(KeyCode.Space, 1f);
		Assert.True((Exit(runner) - trsfPlayer.position).magnitude > 1f);
	}
}
