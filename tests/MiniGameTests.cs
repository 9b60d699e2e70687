/*
 * tests the shared mini game behaviour on the roller coaster, driving a Runner from
 * GameRollerCoasterTests.Contact (true in most tests, false in the lite one) and asserting on
 * Time.timeScale, the text returned by runner.Show() and stored PlayerPrefs keys. Count and Plain
 * scan the active objects in Engine.AllObjects, Caught sets the game's bonus fields and then taps
 * targets until a bonus is ready, and Click turns a component's world position into a screen
 * click.
 */
using UnityEngine;
using Xunit;

// what every mini game shares, tried on the roller coaster: generic bonuses, pause, the lite cut
public class MiniGameTests
{
	static int Count(string _sName)
	{
		int i = 0;
		// the "(Clone)" part is stripped, so spawned copies count under the name they were made
		// from, which Caught matches against the bonus enum's name.
		foreach (GameObject go in Engine.AllObjects()) if (go.active && go.name.Replace("(Clone)", "") == _sName) i++;
		return i;
	}

	// targets that carry no generic bonus
	static int Plain()
	{
		int i = 0;
		// counts only targets whose AiBonusRollerCoaster has a null scrptBonus, so any target
		// still carrying a bonus is left out.
		foreach (GameObject go in Engine.AllObjects()) if (go.active && go.GetComponent<AiBonusRollerCoaster>() != null && go.GetComponent<AiBonusRollerCoaster>().scrptBonus == null) i++;
		return i;
	}

	// the roller coaster with one kind of bonus on its first two targets (at most two at once);
	// targets are shot until a bonus is held at the camera, ready to be tapped
	static AiBonus Caught(Runner _runner, LANROREX_Statics.eBonus _eBonus)
	{
		GAME_RollerCoaster scrptGame = _runner.Find("GAME_RollerCoaster").GetComponent<GAME_RollerCoaster>();
		// with only this kind available and a chance of 1, every generic bonus that pops is of
		// _eBonus; a timer of 0 lets the first one pop at once.
		scrptGame.tiGenericBonusAvailable = new[] { (int)_eBonus };
		scrptGame.fGenericBonusApparitionChance = 1f;
		scrptGame.fTimerPopBonus = 0f;
		_runner.Click(834, 120);
		_runner.Click(834, 120);
		_runner.Wait(8.5f);
		// the timer is raised only after the 8.5 s wait, before the check below expects exactly
		// two active objects named after the bonus.
		scrptGame.fTimerPopBonus = 1000f;
		_runner.Frames(1);
		Assert.Equal(2, Count(_eBonus.ToString()));

		AiBonus scrptReady = null;
		// at most ten taps; the loop stops on the first pass that finds a ready bonus, and returns
		// null if none is found, in which case Click throws on _scrpt.transform.
		for (int i = 0; i < 10 && scrptReady == null; i++)
		{
			_runner.Tap("Target");
			// when several bonuses are ready, the last one found wins.
			foreach (GameObject go in Engine.AllObjects()) if (go.active && go.GetComponent<AiBonus>() != null && go.GetComponent<AiBonus>().bReady) scrptReady = go.GetComponent<AiBonus>();
		}
		return scrptReady;
	}

	static void Click(Runner _runner, Component _scrpt)
	{
		Vector3 v = Camera.main.WorldToScreenPoint(_scrpt.transform.position);
		// only x and y are used; the z depth returned by WorldToScreenPoint is dropped.
		_runner.Click(v.x, v.y);
	}

	[Fact]
	public void ACaughtBonusGoesToTheCameraAndItsTapSlowsTimeThatEasesBack()
	{
		Runner runner = GameRollerCoasterTests.Contact(true);
		AiBonus scrptBonus = Caught(runner, LANROREX_Statics.eBonus.Slow);
		Assert.Equal(1f, Time.timeScale);
		Click(runner, scrptBonus);
		runner.Wait(1f);
		// one second after the tap the scale sits between 0.5 and 0.6, and after twelve more
		// seconds it is back to exactly 1.
		Assert.InRange(Time.timeScale, 0.5f, 0.6f);
		runner.Wait(12f);
		Assert.Equal(1f, Time.timeScale);
	}

	[Fact]
	public void AnExplodeBonusShootsEveryTargetButTheOtherBonusCarrier()
	{
		Runner runner = GameRollerCoasterTests.Contact(true);
		AiBonus scrptBonus = Caught(runner, LANROREX_Statics.eBonus.Explode);
		Assert.True(Plain() > 2);
		Click(runner, scrptBonus);
		// the other carrier still has its scrptBonus, so Plain never counted it, and zero here
		// means every other target was shot.
		Assert.Equal(0, Plain());
		// Unity's overloaded == makes a destroyed component compare equal to null.
		Assert.True(scrptBonus == null);
	}

	[Fact]
	public void PauseStopsTheGameAndQuitMiniGameAsksThenShowsTheResults()
	{
		Runner runner = GameRollerCoasterTests.Contact(true);
		GameRollerCoasterTests.Ride(runner);
		Time.timeScale = 0.5f;
		runner.Click(145, 708);
		// pausing takes the scale to 0, and resuming brings back a value between 0.5 and 0.9, not
		// 0.
		Assert.Equal(0f, Time.timeScale);
		Assert.Contains("\"Quit mini-game\"", runner.Show());
		runner.Click(740, 630);
		Assert.InRange(Time.timeScale, 0.5f, 0.9f);

		runner.Click(145, 708);
		runner.Click(512, 580);
		Assert.Contains("\"Stop this mini-game?\"", runner.Show());
		// this answer leaves the pause menu showing, and the one at 642 goes on to the results.
		runner.Click(382, 254);
		Assert.Contains("\"Quit mini-game\"", runner.Show());
		runner.Click(512, 580);
		runner.Click(642, 254);
		runner.Wait(7f);
		Assert.Contains("\"Results\"", runner.Show());
		// quitting this way leaves mini game 3's trophy at 0.
		Assert.Equal(0, PlayerPrefs.GetInt("0_structLevel_0_structMiniGame_3_iTrophy"));
	}

	[Fact]
	public void TheLiteBuildStopsAMiniGameAfterTenSecondsAndShowsTheScoreSoFar()
	{
		Runner runner = GameRollerCoasterTests.Contact(false);
		GameRollerCoasterTests.Ride(runner);
		runner.Tap("Target");
		runner.Wait(9.5f);
		Assert.Equal(0f, Time.timeScale);
		Assert.Contains("\"Want to keep playing? / Get the full version!\"", runner.Show());
		runner.Click(642, 254);
		// OpenURL never appears in the runner's output after this answer.
		Assert.DoesNotContain("[OpenURL]", runner.sbOut.ToString());
		runner.Wait(7f);
		Assert.Contains("\"Results\"", runner.Show());
		// the one tapped target leaves a stored score of 10.
		Assert.Equal(10, PlayerPrefs.GetInt("0_structLevel_0_structMiniGame_3_iScore"));
	}

	[Fact]
	public void InTheFullVersionATrophyInEachOfTheFirstFiveMiniGamesUnlocksTheNextLevel()
	{
		// each seed is key, type and value separated by tabs; trophies are set for mini games 0,
		// 1, 2 and 4, leaving index 3, the key the other tests read after this ride.
		Runner runner = GameRollerCoasterTests.Contact(true, "0_structLevel_0_structMiniGame_0_iTrophy\tint\t1", "0_structLevel_0_structMiniGame_1_iTrophy\tint\t1", "0_structLevel_0_structMiniGame_2_iTrophy\tint\t1", "0_structLevel_0_structMiniGame_4_iTrophy\tint\t1");
		GAME_RollerCoaster scrptGame = GameRollerCoasterTests.Ride(runner);
		for (int i = 0; i < 5; i++) GameRollerCoasterTests.Shoot(runner, scrptGame, 2f);
		runner.Click(145, 708);
		runner.Click(512, 580);
		runner.Click(642, 254);
		runner.Wait(3f);
		Assert.Contains("\"New world unlocked!\"", runner.Show());
		Assert.Contains("[BtnLevelArea_1]", runner.Show());
		runner.Wait(4f);
		Assert.Equal(1, PlayerPrefs.GetInt("0_structLevel_bDebloqued_1"));

		// from the level selection, these clicks lead on to loading Level1.
		runner.Click(590, 120);
		runner.Click(145, 708);
		runner.Click(512, 450);
		runner.Click(642, 254);
		runner.Wait(2f);
		runner.Click(800, 554);
		runner.Click(730, 220);
		runner.Click(600, 590);
		runner.Wait(1.5f);
		Assert.Equal("Level1", Application.loadedLevelName);
	}
}
