/*
 * Plays the "Tube Slide" mini-game of level 0 and checks its protected state, score and lives
 * through reflection via Get. Play sets the item timer, starts the slide and checks that the state
 * is 4. Put builds a bonus or obstacle from a template at the creature, so effects can be tested
 * without waiting for spawns. Saved results are read from PlayerPrefs under sSlot.
 */
using System.Reflection;
using UnityEngine;
using Xunit;

public class GameCourseTubeTests
{
	const string sSlot = "0_structLevel_0_structMiniGame_2_";

	// level 0 with the creature swum into the tube's trigger: the contact window is up
	static Runner Contact(bool _bFullVersion) { return LevelTests.Contact("GAME_CourseTube", _bFullVersion); }

	// Continue, Play, and the countdown: the slide has just begun
	static GAME_CourseTube Play(Runner _runner, float _fTimerPopBonus)
	{
		GAME_CourseTube scrptGame = _runner.Find("GAME_CourseTube").GetComponent<GAME_CourseTube>();
		// The tests pass 2 where items must come during the game, and 1000 where items are placed
		// by hand with Put.
		scrptGame.fTimerPopBonus = _fTimerPopBonus;
		_runner.Click(834, 120);
		Assert.Contains("\"Play\"", _runner.Show());
		_runner.Click(834, 120);
		_runner.Wait(7.5f);
		// State 4 is the running game; the obstacle test expects 5 after the last life.
		Assert.Equal(4, Get(scrptGame, "iState"));
		return scrptGame;
	}

	// a bonus or an obstacle put by its own script on the creature's way, where the creature is
	static void Put(Runner _runner, GAME_CourseTube _scrptGame, Transform _trsfTemplate)
	{
		// The template is cloned, then wired with Setup to the creature, the small hit particle
		// and the game, and Init runs only after Setup.
		AiBonusCourseTube scrptBonus = ((Transform)Object.Instantiate(_trsfTemplate)).GetComponent<AiBonusCourseTube>();
		scrptBonus.Setup(_runner.Find("Ricky").transform, _scrptGame.scrptVariables.scrptParticles.trsfParticleHitSmall, _scrptGame, null);
		scrptBonus.Init();
	}

	static int Get(LANROREX_Game _scrptGame, string _sField)
	{
		return (int)typeof(LANROREX_Game).GetField(_sField, BindingFlags.Instance | BindingFlags.NonPublic).GetValue(_scrptGame);
	}

	[Fact]
	public void AGamePlayedToItsLastLifeSavesTheScoreAndTheTrophyOfItsThresholdsAndPaysItInCoins()
	{
		Runner runner = Contact(true);
		string sContact = runner.Show();
		Assert.Contains("\"Tube Slide\"", sContact);
		Assert.Contains("\":    500 points\"", sContact);
		GAME_CourseTube scrptGame = Play(runner, 2f);
		// nobody steers: the obstacles take the lives, later than the lite build's ten seconds
		for (int i = 0; i < 60 && !runner.Show().Contains("\"Replay\""); i++) runner.Wait(1f);
		int iScore = Get(scrptGame, "iScore");
		Assert.Equal(0, Get(scrptGame, "icurLives"));
		Assert.InRange(iScore, 250, 999);
		// The trophy count is the number of tiTrophyValue thresholds the score reaches, for
		// example 2 for a score between the second and third thresholds.
		int iTrophy = System.Array.FindAll(scrptGame.tiTrophyValue, iValue => iScore >= iValue).Length;
		Assert.Equal(iTrophy, Get(scrptGame, "iTrophy"));
		Assert.Equal(iScore, PlayerPrefs.GetInt(sSlot + "iScore"));
		Assert.Equal(iTrophy, PlayerPrefs.GetInt(sSlot + "iTrophy"));
		// Each trophy pays 100 coins, and no money is seeded.
		Assert.Equal(iTrophy * 100, PlayerPrefs.GetInt("0_money"));
		string sEnd = runner.Show();
		Assert.Contains("\"" + iScore + "\" at 762,280", sEnd);
		Assert.Contains("\"X" + iTrophy * 100 + "\"", sEnd);

		runner.Click(590, 120);
		runner.Wait(1.5f);
		// After Quit and 1.5 seconds the Tube object is gone and the creature is back at the exit.
		Assert.Null(runner.Find("Tube"));
		Assert.True((runner.Find("Ricky").transform.position - scrptGame.trsfExitPosition.position).magnitude < 0.01f);
	}

	[Fact]
	public void TheScoreGrowsWithTimeAndStartSpeedABonusAddsTenAndAPhaseSpeedsTheSlideUp()
	{
		Runner runner = Contact(false);
		GAME_CourseTube scrptGame = Play(runner, 1000f);
		Transform trsfPlayer = runner.Find("Ricky").transform;
		int iScore = Get(scrptGame, "iScore");
		Vector3 v = trsfPlayer.position;
		runner.Wait(1f);
		float fSlide = (trsfPlayer.position - v).magnitude;
		// At the start speed the score grows by about 25 points a second.
		Assert.InRange(Get(scrptGame, "iScore") - iScore, 24, 26);

		iScore = Get(scrptGame, "iScore");
		Put(runner, scrptGame, scrptGame.trsfBonusToInstantiate);
		runner.Wait(1f);
		// The same one second with the bonus gives about 35: roughly 25 from time and 10 from the
		// bonus.
		Assert.InRange(Get(scrptGame, "iScore") - iScore, 34, 36);
		Assert.Contains("\"Lives: 3\"", runner.Show());

		// past the first phase of five seconds the slide is 1.1 times faster
		runner.Wait(3.5f);
		v = trsfPlayer.position;
		runner.Wait(1f);
		Assert.InRange((trsfPlayer.position - v).magnitude / fSlide, 1.08f, 1.12f);
	}

	[Fact]
	public void EachBeamOrHoleTheCreatureMeetsCostsOneLifeAndTheLastLifeEndsTheGame()
	{
		Runner runner = Contact(true);
		GAME_CourseTube scrptGame = Play(runner, 1000f);
		// The first two malus templates are used in the order 0, 1, 0.
		int[] tiMalus = { 0, 1, 0 };
		for (int i = 0; i < 3; i++)
		{
			Assert.Equal(4, Get(scrptGame, "iState"));
			Put(runner, scrptGame, scrptGame.tTrsfMalus[tiMalus[i]]);
			runner.Wait(0.5f);
			// Each obstacle takes one life, leaving 2, 1 and 0.
			Assert.Equal(2 - i, Get(scrptGame, "icurLives"));
		}
		// The last life moves the state from 4 to 5.
		Assert.Equal(5, Get(scrptGame, "iState"));
	}

	[Fact]
	public void QuitAtTheContactWindowGoesBackToSwimmingAndSavesNothing()
	{
		Runner runner = Contact(false);
		GAME_CourseTube scrptGame = runner.Find("GAME_CourseTube").GetComponent<GAME_CourseTube>();
		runner.Click(590, 120);
		Assert.DoesNotContain("\"Continue\"", runner.Show());
		// No key under this mini-game's prefix may have been saved.
		Assert.DoesNotContain(sSlot, runner.Prefs());
		Transform trsfPlayer = runner.Find("Ricky").transform;
		Assert.True((trsfPlayer.position - scrptGame.trsfExitPosition.position).magnitude < 0.01f);
		runner.Hold(KeyCode.Space, 1f);
		Assert.True((trsfPlayer.position - scrptGame.trsfExitPosition.position).magnitude > 1f);
	}
}
