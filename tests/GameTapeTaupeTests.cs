using System.Collections.Generic;
using System.Text.RegularExpressions;
using UnityEngine;
using Xunit;

public class GameTapeTaupeTests
{
	const string sScoreKey = "0_structLevel_0_structMiniGame_4_iScore";

	// level 0 in the full version, the creature swum into the tape taupe's trigger
	static Runner Contact() { return LevelTests.Contact("GAME_TapeTaupe", true); }

	// Continue, Play, and the countdown to the first frame of play
	static void Start(Runner _runner)
	{
		_runner.Click(834, 120);
		_runner.Click(834, 120);
		for (int i = 0; i < 300 && Moles().Count == 0; i++) _runner.Frames(1);
		_runner.Wait(6f);
	}

	static List<AiTaupe> Moles()
	{
		List<AiTaupe> l = new List<AiTaupe>();
		foreach (GameObject go in Engine.AllObjects()) if (go.active && go.GetComponent<AiTaupe>() != null) l.Add(go.GetComponent<AiTaupe>());
		return l;
	}

	static int Hud(Runner _runner, string _sLabel)
	{
		Match m = Regex.Match(_runner.Show(), "\"" + _sLabel + ": (\\d+)\"");
		return m.Success ? int.Parse(m.Groups[1].Value) : -1;
	}

	// the first mole up (its collider on) with the look asked for, or null
	static AiTaupe Up(bool _bMalus)
	{
		foreach (AiTaupe scrpt in Moles())
			if (scrpt.curCollider != null && scrpt.curCollider.enabled && scrpt.bMalus == _bMalus) return scrpt;
		return null;
	}

	// taps a good mole up, or lets a frame pass; true if it tapped
	static bool TapUp(Runner _runner)
	{
		AiTaupe scrpt = Up(false);
		if (scrpt == null) { _runner.Frames(1); return false; }
		Vector3 p = Camera.main.WorldToScreenPoint(scrpt.transform.position);
		_runner.Click(p.x, p.y);
		return true;
	}

	[Fact]
	public void QuitAtContactSavesNothingThenAGamePlayedToNoLivesSavesItsScoreTrophyAndCoins()
	{
		Runner runner = Contact();
		string sScreen = runner.Show();
		Assert.Contains("\"Pop-up Tap\"", sScreen);
		Assert.Contains("\":    50 points\"", sScreen);
		Assert.Contains("\":    150 points\"", sScreen);
		runner.Click(590, 120);
		runner.Wait(1f);
		Assert.False(PlayerPrefs.All().ContainsKey(sScoreKey));
		Assert.Contains("[btnPause]", runner.Show());
		Assert.DoesNotContain("\"Continue\"", runner.Show());

		runner.Click(145, 708);
		runner.Click(512, 580);
		runner.Click(850, 600);
		runner.Click(642, 254);
		Start(runner);
		Assert.Equal(3, Hud(runner, "Lives"));
		// five good moles and their combo, then none: the moles left to sink take the lives
		while (Hud(runner, "Score") < 50) TapUp(runner);
		for (int i = 0; i < 900 && Hud(runner, "Lives") != -1; i++) runner.Frames(1);
		Assert.Equal(60, PlayerPrefs.GetInt(sScoreKey));
		int iMoney = PlayerPrefs.GetInt("0_money");
		runner.Wait(7f);
		Assert.Equal(1, PlayerPrefs.GetInt("0_structLevel_0_structMiniGame_4_iTrophy"));
		Assert.Equal(iMoney + 100, PlayerPrefs.GetInt("0_money"));
		Assert.Contains("\"Results\"", runner.Show());
		Assert.Contains("\"X100\"", runner.Show());
		runner.Click(590, 120);
		Assert.Contains("[btnPause]", runner.Show());
		Assert.Empty(Moles());
	}

	[Fact]
	public void AMalusHitAndAMoleLeftToSinkCostALifeAndEachHundredPointsGiveOneBack()
	{
		Runner runner = Contact();
		Start(runner);
		while (Up(true) == null) TapUp(runner);
		int iScore = Hud(runner, "Score"), iLives = Hud(runner, "Lives");
		Vector3 p = Camera.main.WorldToScreenPoint(Up(true).transform.position);
		runner.Click(p.x, p.y);
		Assert.Equal(iLives - 1, Hud(runner, "Lives"));
		Assert.Equal(iScore, Hud(runner, "Score"));
		for (int i = 0; i < 300 && Hud(runner, "Lives") == iLives - 1; i++) runner.Frames(1);
		Assert.Equal(iLives - 2, Hud(runner, "Lives"));
		Assert.Equal(iScore, Hud(runner, "Score"));
		// a life comes back with the first good mole at 100 points or more, the next at 200
		for (int iLife = 1; iLife <= 2; iLife++)
		{
			while (Hud(runner, "Lives") == iLives - 3 + iLife)
			{
				Assert.True(Hud(runner, "Score") < 100 * iLife);
				TapUp(runner);
			}
			Assert.Equal(iLives - 2 + iLife, Hud(runner, "Lives"));
			Assert.InRange(Hud(runner, "Score"), 100 * iLife, 100 * iLife + 39);
		}
	}

	[Fact]
	public void EachPhaseRaisesTheMolesFaster()
	{
		Runner runner = Contact();
		Start(runner);
		Dictionary<AiTaupe, float> y = new Dictionary<AiTaupe, float>();
		// each phase's highest one-frame rise of a mole, read mid-phase, the good moles tapped as they come up
		float[] tfRise = new float[4];
		for (float fTime = 0; fTime < 40f; fTime += 1f / 30f)
		{
			foreach (AiTaupe scrpt in Moles())
			{
				float fY = scrpt.transform.position.y, fPrev;
				if (y.TryGetValue(scrpt, out fPrev) && fY > fPrev && fY - fPrev < 1f && fTime % 10f > 1f && fTime % 10f < 9f)
					tfRise[(int)(fTime / 10f)] = System.Math.Max(tfRise[(int)(fTime / 10f)], fY - fPrev);
				y[scrpt] = fY;
			}
			if (TapUp(runner)) { fTime += 2f / 30f; y.Clear(); }
		}
		Assert.True(Hud(runner, "Lives") > 0);
		// 10% faster each phase: 2 units a second, then 2.2, 2.42, 2.662
		Assert.InRange(tfRise[0] * 30f, 1.95f, 2.05f);
		Assert.InRange(tfRise[3] / tfRise[0], 1.32f, 1.34f);
		Assert.InRange(tfRise[2] / tfRise[1], 1.09f, 1.11f);
	}
}
