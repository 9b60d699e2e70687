/*
 * Drives the roller coaster mini game through a Runner, from swimming into its trigger on level 0
 * to the results and what they save in PlayerPrefs. Contact reaches the contact window by way of
 * LevelTests.Contact. Ride then holds back the game's bonus popping and clicks through to a
 * started ride. Shoot adds fresh targets along a single screen ray and clicks once, so every
 * target it adds is under that one click. The scoring tests call Ride before Shoot, because Shoot
 * reads the target prefab from the game component that Ride returns.
 */
using UnityEngine;
using Xunit;

public class GameRollerCoasterTests
{
	// level 0 with the creature swum into the roller coaster's trigger: the contact window
	public static Runner Contact(bool _bFull, params string[] _tsPrefs) { return LevelTests.Contact("GAME_RollerCoaster", _bFull, _tsPrefs); }

	// Continue, Play and the countdown: the ride has started; only its first target pops
	public static GAME_RollerCoaster Ride(Runner _runner)
	{
		GAME_RollerCoaster scrptGame = _runner.Find("GAME_RollerCoaster").GetComponent<GAME_RollerCoaster>();
		// Set before the two clicks, so it is already in place when the ride begins; the score and
		// life counts in the tests depend on no further targets appearing.
		scrptGame.fTimerPopBonus = 1000f;
		_runner.Click(834, 120);
		_runner.Click(834, 120);
		_runner.Wait(7.5f);
		return scrptGame;
	}

	// one click high on the left, through targets that stand on its ray at those distances
	internal static void Shoot(Runner _runner, GAME_RollerCoaster _scrptGame, params float[] _tfDistances)
	{
		// The ray runs through the same screen point that is clicked at the end, so a target put
		// anywhere along it lies under the click.
		Ray ray = Camera.main.ScreenPointToRay(new Vector3(200, 600, 0));
		foreach (float f in _tfDistances)
		{
			AiBonusRollerCoaster scrpt = Object.Instantiate(_scrptGame.goBonusToInstantiate).GetComponent<AiBonusRollerCoaster>();
			scrpt.Init(1f, false, Camera.main.transform, null, 0f);
			// Each target sits f units from the camera along the ray; distances 2, 3 and 4 give
			// three targets one behind another on the click's path.
			scrpt.transform.position = ray.GetPoint(f);
		}
		// A single click for all the targets is what makes a shot through three of them count as
		// one multi-shot.
		_runner.Click(200, 600);
	}

	[Fact]
	public void TheRideFromItsTriggerEndsWhenTheLivesRunOutAndSavesScoreTrophyAndCoins()
	{
		Runner runner = Contact(true);
		string sContact = runner.Show();
		Assert.Contains("\"Roller Coaster\"", sContact);
		Assert.Contains("\":    150 points\"", sContact);
		runner.Click(834, 120);
		Assert.Contains("Hit 3 in one shot", runner.Show());
		runner.Click(834, 120);
		runner.Wait(7.5f);
		Assert.Contains("\"Lives: 3\"", runner.Show());
		Transform trsfPlayer = runner.Find("Ricky").transform;
		Assert.Equal(trsfPlayer.GetComponent<AiRollerCoaster>(), Camera.main.GetComponent<AiCameraRollerCoaster>().scrptRollerCoaster);
		Vector3 vStart = trsfPlayer.position;
		int iMoney = PlayerPrefs.GetInt("0_money");
		// Twelve taps, half a second apart, keep the ride going long enough to carry the creature
		// more than five units.
		for (int i = 0; i < 12; i++) { runner.Tap("Target"); runner.Wait(0.5f); }
		Assert.True((trsfPlayer.position - vStart).magnitude > 5f);
		// The wagon staying within one unit of the creature shows that the creature rides in it.
		Assert.True((runner.Find("Wagon").transform.position - trsfPlayer.position).magnitude < 1f);

		int iWait = 0;
		while (!runner.Show().Contains("\"Results\"") && iWait++ < 60) runner.Wait(1f);
		string sResults = runner.Show();
		Assert.Contains("\"Results\"", sResults);
		int iScore = PlayerPrefs.GetInt("0_structLevel_0_structMiniGame_3_iScore");
		Assert.Equal(60, iScore);
		Assert.Contains("\"" + iScore + "\" at 762,280", sResults);
		Assert.Equal(1, PlayerPrefs.GetInt("0_structLevel_0_structMiniGame_3_iTrophy"));
		// A trophy of 1 pays 100 coins on top of what the creature had at the start of the ride.
		Assert.Equal(iMoney + 100, PlayerPrefs.GetInt("0_money"));

		runner.Click(834, 120);
		Assert.Contains("\"Roller Coaster\"", runner.Show());
		runner.Click(590, 120);
		Assert.Contains("[btnPause]", runner.Show());
		Assert.Null(runner.Find("Wagon"));
	}

	[Fact]
	public void OneShotThroughThreeTargetsAddsTheMultiShotBonusAndSpeedsTheRide()
	{
		Runner runner = Contact(false);
		GAME_RollerCoaster scrptGame = Ride(runner);
		runner.Wait(3f);
		// The first popped target was never shot, so by now it has cost a life.
		Assert.Contains("\"Lives: 2\"", runner.Show());

		Shoot(runner, scrptGame, 2f, 3f);
		Assert.Contains("\"Score: 20\"", runner.Show());
		Assert.Null(runner.Find("Target"));
		Assert.InRange(runner.Find("SplineCoaster").animation["idle"].speed, 0.55f, 0.552f);

		// 20 + 3 x 10 + the multi-shot's 30 + the combo's 10 for the fifth target in a row
		Shoot(runner, scrptGame, 2f, 3f, 4f);
		Assert.Contains("\"Score: 90\"", runner.Show());
	}

	[Fact]
	public void AMissedTargetCostsALifeAndStartsTheComboOver()
	{
		Runner runner = Contact(false);
		GAME_RollerCoaster scrptGame = Ride(runner);
		// Four single-target shots give 10 points each: 40 points, with no life lost yet.
		for (int i = 0; i < 4; i++) Shoot(runner, scrptGame, 2f);
		Assert.Contains("\"Score: 40\"", runner.Show());
		Assert.Contains("\"Lives: 3\"", runner.Show());
		runner.Wait(3f);
		// Waiting lets the first popped target go, which costs a life.
		Assert.Contains("\"Lives: 2\"", runner.Show());
		Shoot(runner, scrptGame, 2f);
		// The fifth hit adds only 10 points, to make 50, with no combo bonus; the miss started the
		// combo over.
		Assert.Contains("\"Score: 50\"", runner.Show());
	}

	[Fact]
	public void QuitAtTheContactWindowSavesNothing()
	{
		Runner runner = Contact(false);
		Assert.Contains("\"Roller Coaster\"", runner.Show());
		runner.Click(590, 120);
		Assert.Contains("[btnPause]", runner.Show());
		Assert.DoesNotContain("\"Roller Coaster\"", runner.Show());
		// No key for mini game 3 is written anywhere in the saved prefs.
		Assert.DoesNotContain("structMiniGame_3", runner.Prefs());
		runner.Hold(KeyCode.Space, 1f);
		// Holding Space after quitting moves the creature again, so swimming is back in control.
		Assert.True(runner.Find("Ricky").transform.position.z > -30f);
	}
}
