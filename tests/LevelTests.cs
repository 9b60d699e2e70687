/*
 * Builds level 0 for the tests of every mini game. Level goes from MenuTests.Home through the map
 * into the level, and Contact places the creature in front of a named mini game and swims it into
 * that game's trigger. The tests here check swimming and boosting, coins and chests, activators,
 * the pause menu and its map, and travel through the pause list. Every step is driven by clicks,
 * keys and waits on the Runner, so later steps depend on the earlier ones having finished.
 */
using UnityEngine;
using Xunit;

public class LevelTests
{
	// level 0 entered from the menu's map, past the two tutorial pages; extra prefs as file lines
	public static Runner Level(params string[] tsPrefs)
	{
		Runner runner = MenuTests.Home(tsPrefs);
		runner.Click(800, 554);
		runner.Click(730, 220);
		// The seed is set just before the level is chosen, so the random draws that the level
		// makes from then on repeat from one run to the next.
		Random.seed = 3;
		runner.Click(480, 450);
		// Six seconds are given for the level to load before the tutorial pages are clicked.
		runner.Wait(6f);
		runner.Click(512, 125);
		runner.Click(512, 180);
		runner.Wait(0.5f);
		return runner;
	}

	// level 0 with the creature swum into the named mini game's trigger from six units before it:
	// its contact window; the full version's rules when asked (set here, in test code only)
	public static Runner Contact(string _sGame, bool _bFull, params string[] _tsPrefs)
	{
		Runner runner = Level(_tsPrefs);
		// The version is switched after the level loads but before the creature reaches the
		// trigger, on the settings object found by its tag.
		if (_bFull) GameObject.FindGameObjectWithTag("SavedVariables").GetComponent<LANROREX_SavedVariables>().bLiteVersion = false;
		Transform trsfGame = runner.Find(_sGame).transform, trsfPlayer = runner.Find("Ricky").transform;
		// The point lies six units along the game's local z axis; LookAt then turns the creature
		// to face the game's origin, so two seconds of Space carry it into the trigger.
		trsfPlayer.position = trsfGame.TransformPoint(new Vector3(0, 0, 6));
		trsfPlayer.LookAt(trsfGame.position);
		runner.Hold(KeyCode.Space, 2f);
		return runner;
	}

	// distance swum in the second after holding the keys for four
	static float Speed(Runner _runner, params KeyCode[] _tKeys)
	{
		Transform trsfPlayer = _runner.Find("Ricky").transform;
		Input.SetKeys(_tKeys);
		// The keys are held for four seconds first, so the creature is at full speed before the
		// one-second measurement starts.
		_runner.Wait(4f);
		Vector3 v = trsfPlayer.position;
		_runner.Wait(1f);
		// Releasing every key afterwards means the next call, or the next step of the test, starts
		// from no input.
		Input.SetKeys(new KeyCode[0]);
		return (v - trsfPlayer.position).magnitude;
	}

	[Fact]
	public void SpaceSwimsTheArrowsSteerAndBoostDoublesTheSpeedAndPullsTheCameraBack()
	{
		Runner runner = Level();
		Assert.Contains("[btnPause]", runner.Show());
		Transform trsfPlayer = runner.Find("Ricky").transform;
		float fSwim = Speed(runner, KeyCode.Space);
		float fNear = (Camera.main.transform.position - trsfPlayer.position).magnitude;
		Assert.True(fSwim > 5f);
		Assert.True(trsfPlayer.position.z > 20f);

		runner.Hold(KeyCode.LeftArrow, 1f);
		Assert.True(trsfPlayer.forward.x < -0.5f);

		float fBoost = Speed(runner, KeyCode.RightShift);
		// A ratio between 1.8 and 2.2 accepts a boost of about twice the swimming speed; for
		// example, 6 units a second swimming against 12 boosted gives 2.0.
		Assert.InRange(fBoost / fSwim, 1.8f, 2.2f);
		Assert.True((Camera.main.transform.position - trsfPlayer.position).magnitude > fNear + 0.5f);
	}

	[Fact]
	public void ACoinPaysOneAndAChestPaysWhileItsTimerRuns()
	{
		Runner runner = Level();
		// Tap returns true only when it found something to tap; one coin raises the money from 0
		// to 1.
		Assert.True(runner.Tap("Coin"));
		Assert.Equal(1, PlayerPrefs.GetInt("0_money"));
		Assert.True(runner.Tap("Chest"));
		runner.Wait(0.5f);
		// Half a second after the chest is opened, it has not paid anything yet.
		Assert.Equal(1, PlayerPrefs.GetInt("0_money"));
		runner.Wait(4f);
		// The coin's 1 is taken off, so iPaid counts only what the chest paid; the HUD shows the
		// total, iPaid + 1.
		int iPaid = PlayerPrefs.GetInt("0_money") - 1;
		Assert.InRange(iPaid, 2, 7);
		Assert.Contains("\"" + (iPaid + 1) + "\" at 950,730", runner.Show());
	}

	[Fact]
	public void TheActivatorShowsItsChildrenOnlyWhileTheCreatureIsInside()
	{
		Runner runner = Level();
		Assert.Null(runner.Find("Fish"));
		// The keys stay held, so the creature swims on through the activator's zone and out again
		// within the three seconds that follow.
		Input.SetKeys(new[] { KeyCode.Space });
		while (runner.Find("Ricky").transform.position.z < 30f) runner.Frames(1);
		Assert.NotNull(runner.Find("Fish"));
		runner.Wait(3f);
		Assert.Null(runner.Find("Fish"));
	}

	[Fact]
	public void ThePauseMenuResumesAndConfirmsMenuChangeOfLevelAndQuit()
	{
		Runner runner = Level();
		runner.Click(145, 708);
		// The pause button stops time by setting the time scale to 0; resuming sets it back to 1.
		Assert.Equal(0f, Time.timeScale);
		runner.Click(740, 630);
		Assert.Equal(1f, Time.timeScale);
		Assert.Contains("[btnPause]", runner.Show());

		runner.Click(145, 708);
		runner.Click(512, 450);
		Assert.Contains("\"Back to the main menu?\"", runner.Show());
		runner.Click(382, 254);
		Assert.Contains("\"Change world\"", runner.Show());
		runner.Click(512, 320);
		runner.Click(302, 450);
		runner.Click(642, 254);
		runner.Wait(6f);
		Assert.Equal("Level0", Application.loadedLevelName);
		// Only the second half of the log is searched, so the LevelLoader and Level0 lines there
		// come from the change of world and not from the first load.
		Assert.Contains("[scene] LevelLoader\n[scene] Level0\n", runner.sbOut.ToString().Replace("\r", "").Substring(runner.sbOut.Length / 2));

		runner.Click(512, 125);
		runner.Click(512, 180);
		runner.Click(145, 708);
		runner.Click(512, 580);
		Assert.Contains("[IcoMiniGameTrophy_10]", runner.Show());
		runner.Click(512, 120);
		runner.Click(512, 190);
		runner.Click(642, 284);
		Assert.Contains("[Screen_Out]", runner.Show());

		// A fresh launch, so the path back to the main menu starts from an unpaused level.
		runner = Level();
		runner.Click(145, 708);
		runner.Click(512, 450);
		runner.Click(642, 254);
		runner.Wait(2f);
		Assert.Equal("Menu", Application.loadedLevelName);
	}

	[Fact]
	public void ThePauseMapOffersLevelZeroInTheLiteBuildAndUnlockedLevelsInTheFullOne()
	{
		// A pref line is a key, a type and a value separated by tabs; this one unlocks level 1.
		Runner runner = Level("0_structLevel_bDebloqued_1\tint\t1");
		runner.Click(145, 708);
		runner.Click(512, 320);
		runner.Click(420, 590);
		Assert.Contains("\"This world is only / in the full version!\"", runner.Show());
		runner.Click(382, 284);

		// The same click on the map gets the lite message before this switch and the travel
		// question after it.
		GameObject.FindGameObjectWithTag("SavedVariables").GetComponent<LANROREX_SavedVariables>().bLiteVersion = false;
		runner.Click(420, 590);
		Assert.Contains("\"Go to this world?\"", runner.Show());
		runner.Click(382, 254);
		runner.Click(600, 590);
		Assert.Contains("[cadreSmall]", runner.Show());
		Assert.DoesNotContain("\"Go to this world?\"", runner.Show());
		Assert.DoesNotContain("full version", runner.Show());
	}

	[Fact]
	public void ThePauseListTravelsToMiniGamesZeroToFourButNotToTheOneAlreadyPlayed()
	{
		Runner runner = Level();
		LANROREX_Variables scrptVariables = GameObject.FindGameObjectWithTag("ScriptVariables").GetComponent<LANROREX_Variables>();
		runner.Click(145, 708);
		runner.Click(512, 580);
		runner.Click(340, 600);
		runner.Click(642, 254);
		// The confirmed travel made mini game 1 the current one, and its contact window is
		// showing.
		Assert.Equal(1, scrptVariables.GetScprtCurMiniGame().iMiniGameIndice);
		Assert.Contains("\"Continue\"", runner.Show());

		runner.Click(145, 708);
		runner.Click(512, 580);
		runner.Click(340, 600);
		Assert.Contains("\"You are already / playing this mini-game!\"", runner.Show());
		Assert.DoesNotContain("\"Yes\"", runner.Show());
		runner.Click(382, 254);
		runner.Click(170, 380);
		Assert.Contains("\"This mini-game is only / in the full version!\"", runner.Show());
		Assert.DoesNotContain("\"Yes\"", runner.Show());
		runner.Click(382, 254);
		runner.Click(680, 600);
		runner.Click(642, 254);
		Assert.Equal(3, scrptVariables.GetScprtCurMiniGame().iMiniGameIndice);
		// After travelling to mini game 3, the time scale is back to 1, so the game is no longer
		// paused.
		Assert.Equal(1f, Time.timeScale);
	}
}
