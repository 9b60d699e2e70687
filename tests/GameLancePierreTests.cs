/*
 * Tests the "Slingshot" mini-game of level 0 through the Runner: Enter opens its contact window,
 * and Play goes through the tutorial and countdown. Pull presses on the stone at its screen
 * position, drags it to a point and releases it. The tests check lives, score, results and saved
 * prefs under sSlot.
 */
using UnityEngine;
using Xunit;

public class GameLancePierreTests
{
	/// <summary>
	/// Prefix of mini-game 5's pref keys.
	/// </summary>
	const string sSlot = "0_structLevel_0_structMiniGame_5_";

	// level 0 with the creature swum into the slingshot game's trigger: its contact window shows
	static Runner Enter(bool _bFullVersion) { return LevelTests.Contact("GAME_LancePierre", _bFullVersion); }

	// Continue, Play, then the fade, the host's cheer and the countdown
	static void Play(Runner _runner)
	{
		_runner.Click(834, 120);
		Assert.Contains("[TutoGame_5]", _runner.Show());
		_runner.Click(834, 120);
		_runner.Wait(7.5f);
	}

	// presses on the stone, drags it to the point, holds it there a while and lets go
	static void Pull(Runner _runner, float _fX, float _fY)
	{
		// The stone's world position is projected to the screen so that the press lands on it.
		Vector3 v = Camera.main.WorldToScreenPoint(_runner.Find("Pierre").transform.position);
		_runner.Press(v.x, v.y);
		_runner.Move(_fX, _fY);
		// The stone is held at the pulled point for 0.6 seconds before release.
		_runner.Wait(0.6f);
		_runner.Release(_fX, _fY);
	}

	[Fact]
	public void EachThrowUsesALifeAndTheLastGivesTheResultsWithTheScoreTrophyAndCoinsSaved()
	{
		Runner runner = Enter(true);
		string sShow = runner.Show();
		Assert.Contains("\"Slingshot\"", sShow);
		Assert.Contains("\":    20 points\"", sShow);
		Assert.Contains("\":    80 points\"", sShow);
		Play(runner);
		Assert.Contains("\"Lives: 3\"", runner.Show());

		Pull(runner, 636, 236);
		runner.Wait(5f);
		Assert.Contains("\"Score: 10\"", runner.Show());
		Assert.Contains("\"Lives: 2\"", runner.Show());
		Pull(runner, 636, 236);
		runner.Wait(5f);
		Assert.Contains("\"Lives: 1\"", runner.Show());
		// The third pull aims four pixels to the right, and its longer wait covers the last throw
		// and the results.
		Pull(runner, 640, 236);
		runner.Wait(12f);

		sShow = runner.Show();
		Assert.Contains("\"Results\"", sShow);
		Assert.Contains("\"X100\"", sShow);
		// A score of 20 reaches the first threshold: one trophy and 100 coins.
		Assert.Equal(20, PlayerPrefs.GetInt(sSlot + "iScore"));
		Assert.Equal(1, PlayerPrefs.GetInt(sSlot + "iTrophy"));
		Assert.Equal(100, PlayerPrefs.GetInt("0_money"));

		// Replay shows the contact window with the new record; Quit there goes back to swimming
		runner.Click(834, 120);
		// Replay shows the new record of 20 on the record line.
		Assert.Contains("\"20\" at 762,460", runner.Show());
		runner.Click(590, 120);
		// The pause button and the missing lives counter show that swimming is back.
		Assert.Contains("[btnPause]", runner.Show());
		Assert.DoesNotContain("Lives", runner.Show());
	}

	[Fact]
	public void AShortPullLetsTheStoneBackWithoutUsingALifeAndALongerOneThenThrows()
	{
		Runner runner = Enter(false);
		Play(runner);
		Transform trsfPierre = runner.Find("Pierre").transform;
		Vector3 vRest = trsfPierre.position;

		// This pull is too short: the stone settles back within 0.05, gravity stays off and no
		// life is used.
		Pull(runner, 606, 300);
		runner.Wait(2f);
		Assert.True((trsfPierre.position - vRest).magnitude < 0.05f);
		Assert.False(trsfPierre.rigidbody.useGravity);
		Assert.Contains("\"Lives: 3\"", runner.Show());

		Pull(runner, 636, 236);
		runner.Wait(0.5f);
		// The longer pull throws the stone more than three units within half a second, and a life
		// is gone once it lands.
		Assert.True((trsfPierre.position - vRest).magnitude > 3f);
		runner.Wait(4.5f);
		Assert.Contains("\"Lives: 2\"", runner.Show());
	}

	[Fact]
	public void TheGameEndsWhenEveryBoxIsDownBonusBoxesAsideAndTheScoreGivesTheTopTrophy()
	{
		Runner runner = Enter(true);
		Play(runner);
		Vector3 vFall = runner.Find("Fall").transform.position;
		foreach (Transform trsfBox in runner.Find("Boxes").transform)
			if (!trsfBox.GetComponent<AiCaisse>().bBonus)
			{
				// Each box that is not a bonus is moved to the Fall point, with a frame after each
				// so the fall is counted.
				trsfBox.position = vFall;
				runner.Frames(1);
			}
		runner.Frames(1);
		// The boxes that are down give 90 points with all three lives left.
		Assert.Contains("\"Score: 90\"", runner.Show());
		Assert.Contains("\"Lives: 3\"", runner.Show());

		runner.Wait(9f);
		Assert.Contains("\"Results\"", runner.Show());
		Assert.Equal(90, PlayerPrefs.GetInt(sSlot + "iScore"));
		// 90 points give three trophies and 300 coins.
		Assert.Equal(3, PlayerPrefs.GetInt(sSlot + "iTrophy"));
		Assert.Equal(300, PlayerPrefs.GetInt("0_money"));
	}

	[Fact]
	public void QuitAtTheContactWindowGoesBackToSwimmingWithNothingSaved()
	{
		Runner runner = Enter(false);
		runner.Click(590, 120);
		Assert.DoesNotContain("Slingshot", runner.Show());
		Assert.Contains("[btnPause]", runner.Show());
		Transform trsfPlayer = runner.Find("Ricky").transform;
		Vector3 v = trsfPlayer.position;
		runner.Hold(KeyCode.Space, 1f);
		Assert.True((trsfPlayer.position - v).magnitude > 2f);
		// Quit saves no key of this mini-game and pays no coins.
		Assert.DoesNotContain("MiniGame_5", runner.Prefs());
		Assert.Equal(0, PlayerPrefs.GetInt("0_money"));
	}
}
