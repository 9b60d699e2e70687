/*
 * Runs the "Red Light, Green Light" mini-game of level 0 through the Runner and checks screen
 * text, saved prefs and the game's own objects. Contact brings up the contact window and Game goes
 * on to the first green light. WalkOnGreen then taps only while the FeuVert object exists. Results
 * are read from PlayerPrefs under the sSlot prefix, and one test reads a concurrent's private
 * state delegate through reflection.
 */
using System.Reflection;
using UnityEngine;
using Xunit;

public class Game123SoleilTests
{
	/// <summary>
	/// Prefix of this mini-game's pref keys; the tests append "_iScore", "_iTrophy" or
	/// "_iIsAlreadyPlayed" to it.
	/// </summary>
	const string sSlot = "0_structLevel_0_structMiniGame_0";

	// level 0 with the creature swum into the game's trigger: the contact window shows
	static Runner Contact(bool _bFull, params string[] tsPrefs)
	{
		Runner runner = LevelTests.Contact("GAME_123Soleil", _bFull, tsPrefs);
		Assert.Contains("\"Red Light, Green Light\"", runner.Show());
		return runner;
	}

	// past the contact and tutorial windows and the countdown
	static Runner Game(bool _bFull, params string[] tsPrefs)
	{
		Runner runner = Contact(_bFull, tsPrefs);
		runner.Click(834, 120);
		runner.Click(834, 120);
		// The wait is long enough that the first green light is already on when FeuVert is looked
		// up, so the assert below fails if the countdown gets longer.
		runner.Wait(7.2f);
		Assert.NotNull(runner.Find("FeuVert"));
		return runner;
	}

	// taps the lower screen while the light is green, for the given seconds or until the results
	static void WalkOnGreen(Runner _runner, float _fSeconds)
	{
		// f counts loop passes in steps of 0.1, not game time: 60f allows at most 600 passes, each
		// being one click or three frames, and the loop stops early once "Replay" shows on the
		// results screen.
		for (float f = 0; f < _fSeconds && !_runner.Show().Contains("\"Replay\""); f += 0.1f)
		{
			// Taps happen only on green; a tap on red makes the host catch the creature, as the
			// second test shows.
			if (_runner.Find("FeuVert") != null) _runner.Click(512, 300);
			else _runner.Frames(3);
		}
	}

	[Fact]
	public void TheFirstToTheLineEndsTheGameAndTheScoreAndTrophyAreSavedAndPaid()
	{
		Runner runner = Game(true);
		WalkOnGreen(runner, 60f);
		string sScreen = runner.Show();
		Assert.Contains("\"Replay\"", sScreen);
		int iScore = PlayerPrefs.GetInt(sSlot + "_iScore");
		int iTrophy = PlayerPrefs.GetInt(sSlot + "_iTrophy");
		Assert.Contains("\"" + iScore + "\" at 762,280", sScreen);
		// One trophy for each threshold of 30, 50 and 70 reached, so a score of 55 gives 1 + 1 + 0
		// = 2.
		Assert.Equal((iScore >= 30 ? 1 : 0) + (iScore >= 50 ? 1 : 0) + (iScore >= 70 ? 1 : 0), iTrophy);
		Assert.True(iTrophy > 0);
		// No money is seeded in the prefs, so the balance is exactly 100 coins per trophy.
		Assert.Equal(iTrophy * 100, PlayerPrefs.GetInt("0_money"));
		// Replay brings back the contact window, where the record now appears on the line at
		// 762,460 instead of the result line at 762,280.
		runner.Click(834, 120);
		Assert.Contains("\"" + iScore + "\" at 762,460", runner.Show());
	}

	[Fact]
	public void WalkingWhileTheCountManLooksSendsTheCreatureBackAndCostsItsScore()
	{
		Runner runner = Game(true);
		Ai123Soleil scrptPlayer = runner.Find("Ricky").GetComponent<Ai123Soleil>();
		WalkOnGreen(runner, 5f);
		while (runner.Find("FeuRouge") == null) runner.Frames(1);
		float fDistance = scrptPlayer.GetDistance();
		// The score must be above 20 before the tap so that its drop to zero can be seen.
		Assert.True(scrptPlayer.fScore > 20f);
		runner.Click(512, 300);
		Assert.True(runner.Find("Host").animation.IsPlaying("catch"));
		runner.Wait(2f);
		// The creature is pushed back by 0.25 to 0.4 of distance, but not to the start, since more
		// than 0.1 remains.
		Assert.InRange(fDistance - scrptPlayer.GetDistance(), 0.25f, 0.4f);
		Assert.True(scrptPlayer.GetDistance() > 0.1f);
		Assert.Equal(0f, scrptPlayer.fScore);
	}

	[Fact]
	public void AConcurrentAboutToStartStaysPutWhenTheGameEndsMeanwhile()
	{
		Runner runner = Game(true);
		// StateMethod is a private delegate, and the name of its target method tells which state a
		// concurrent is in.
		FieldInfo fiState = typeof(Ai123Soleil).GetField("StateMethod", BindingFlags.NonPublic | BindingFlags.Instance);
		Ai123Soleil scrptWaiting = null;
		// Up to 300 frames are allowed to catch a concurrent in its start delay; the inner scan
		// keeps the last match it finds in each frame.
		for (int i = 0; i < 300 && scrptWaiting == null; i++)
		{
			runner.Frames(1);
			foreach (GameObject go in Engine.AllObjects())
			{
				Ai123Soleil scrpt = go.GetComponent<Ai123Soleil>();
				if (scrpt != null && ((System.Delegate)fiState.GetValue(scrpt)).Method.Name == "EnterDelayEnterWalk") scrptWaiting = scrpt;
			}
		}
		// the creature reaches the line while that concurrent's random start delay runs
		runner.Find("GAME_123Soleil").GetComponent<GAME_123Soleil>().SomeOneWon(runner.Find("Ricky").transform);
		// The position is taken after SomeOneWon, so if the delay expiring started the walk, the
		// position after one second would differ.
		Vector3 v = scrptWaiting.transform.position;
		runner.Wait(1f);
		Assert.Equal(v, scrptWaiting.transform.position);
	}

	[Fact]
	public void ALowerScoreKeepsTheRecordAndStillPaysItsTrophy()
	{
		// Prefs are seeded as "key\ttype\tvalue": a record of 90, three trophies and the
		// already-played flag.
		Runner runner = Game(true, sSlot + "_iScore\tint\t90", sSlot + "_iTrophy\tint\t3", sSlot + "_iIsAlreadyPlayed\tint\t1");
		WalkOnGreen(runner, 5f);
		runner.Wait(0.5f);
		// After about five seconds of walking the floored score is between 30 and 49, which passes
		// only the first trophy threshold.
		int iScore = Mathf.FloorToInt(runner.Find("Ricky").GetComponent<Ai123Soleil>().fScore);
		Assert.InRange(iScore, 30, 49);
		// There are no more taps, so the game has to end without the creature during this wait.
		runner.Wait(60f);
		string sScreen = runner.Show();
		Assert.Contains("\"" + iScore + "\" at 762,280", sScreen);
		Assert.Contains("\"90\" at 762,460", sScreen);
		// The record of 90 and its 3 trophies stay, yet 100 coins are paid for the one trophy this
		// lower score earns.
		Assert.Equal(90, PlayerPrefs.GetInt(sSlot + "_iScore"));
		Assert.Equal(3, PlayerPrefs.GetInt(sSlot + "_iTrophy"));
		Assert.Equal(100, PlayerPrefs.GetInt("0_money"));
	}

	[Fact]
	public void QuitAtTheContactWindowReturnsToExplorationWithNothingSaved()
	{
		Runner runner = Contact(false);
		runner.Click(590, 120);
		Assert.DoesNotContain("\"Continue\"", runner.Show());
		// Prefs() lists the saved keys, and none of this level's mini-game keys may have been
		// written.
		Assert.DoesNotContain("structMiniGame", runner.Prefs());
		Transform trsfPlayer = runner.Find("Ricky").transform;
		Vector3 v = trsfPlayer.position;
		// Holding Space must move the creature more than one unit, which shows that swimming
		// control is back.
		runner.Hold(KeyCode.Space, 1f);
		Assert.True((trsfPlayer.position - v).magnitude > 1f);
	}

	[Fact]
	public void AFastStartMayBringAChokeBonusWhoseTapSendsTheConcurrentsBack()
	{
		Runner runner = Game(true);
		// A chance of 1 makes the bonus appear whenever the game offers one.
		runner.Find("GAME_123Soleil").GetComponent<GAME_123Soleil>().fGenericBonusApparitionChance = 1f;
		// a tap as each green light comes, until one is the first start
		AiBonus scrptBonus = null;
		// bGreen is taken before the frame, so the tap comes only on the frame where FeuVert has
		// just appeared, once per green light, for up to 900 frames.
		for (int i = 0; i < 900 && scrptBonus == null; i++)
		{
			bool bGreen = runner.Find("FeuVert") != null;
			runner.Frames(1);
			if (!bGreen && runner.Find("FeuVert") != null) runner.Click(512, 300);
			// Inactive objects are skipped, so only a bonus that is showing counts.
			foreach (GameObject go in Engine.AllObjects()) if (go.active && go.GetComponent<AiBonus>() != null) scrptBonus = go.GetComponent<AiBonus>();
		}
		Assert.Equal((int)LANROREX_Statics.eBonus.Choke, scrptBonus.iBonusType);
		Assert.True(scrptBonus.bReady);
		runner.Wait(1f);
		System.Collections.Generic.List<Ai123Soleil> lstConcurrents = new System.Collections.Generic.List<Ai123Soleil>();
		// The concurrents are the active Ai123Soleil objects other than the player's clone, and
		// exactly two are expected.
		foreach (GameObject go in Engine.AllObjects()) if (go.active && go.GetComponent<Ai123Soleil>() != null && go.name != "Ricky(Clone)") lstConcurrents.Add(go.GetComponent<Ai123Soleil>());
		Assert.Equal(2, lstConcurrents.Count);
		float fBefore = lstConcurrents[0].GetDistance() + lstConcurrents[1].GetDistance();
		Assert.True(fBefore > 0f);
		// The bonus is tapped at its world position projected to the screen.
		Vector3 v = Camera.main.WorldToScreenPoint(scrptBonus.transform.position);
		runner.Click(v.x, v.y);
		runner.Wait(1f);
		// The Unity-style == null is true for a destroyed object, so this checks that the tap
		// removed the bonus.
		Assert.True(scrptBonus == null);
		Assert.True(lstConcurrents[0].GetDistance() + lstConcurrents[1].GetDistance() < fBefore);
	}
}
