/*
 * Drives the main menu. Home writes a fresh prefs file through StartUpTests.NewPrefs, starts a
 * Runner on it and waits until the home screen shows. LevelTests.Level builds on Home to reach a
 * level. Saved finds the settings component by its tag each time, so it always reads the copy that
 * is live at the moment. The tests cover sound, the rate pop-up, save slots, the single settings
 * object, progress, trophies, characters, the map and quitting, and they read their results from
 * PlayerPrefs and from the screen text.
 */
using System.IO;
using UnityEngine;
using Xunit;

public class MenuTests
{
	// the menu's home screen, the quality saved by an earlier launch; extra prefs as file lines
	public static Runner Home(params string[] tsPrefs)
	{
		string sPath = StartUpTests.NewPrefs();
		string sText = "Quality\tint\t7\n";
		// Each extra pref is appended as one line in the same tab-separated key, type and value
		// form as the Quality line.
		foreach (string s in tsPrefs) sText += s + "\n";
		File.WriteAllText(sPath, sText);
		Runner runner = new Runner(sPath, null);
		// The 8.5-second wait gives the launch time to reach the home screen before any click.
		runner.Wait(8.5f);
		return runner;
	}
	static LANROREX_SavedVariables Saved() { return GameObject.FindGameObjectWithTag("SavedVariables").GetComponent<LANROREX_SavedVariables>(); }

	[Fact]
	public void TheMuteButtonMutesAndTheUnmuteButtonUndoesIt()
	{
		Runner runner = Home();
		runner.Click(60, 715);
		Assert.True(AudioListener.pause);
		Assert.Equal(0f, AudioListener.volume);
		Assert.Contains("[btnSound2]", runner.Show());
		runner.Click(60, 715);
		Assert.False(AudioListener.pause);
		Assert.Equal(1f, AudioListener.volume);
		Assert.Contains("[btnSound1]", runner.Show());
	}

	[Fact]
	public void TheRatePopUpOnTheFifthLaunchRecordsTheAnswer()
	{
		// A stored count of 4 makes this launch the fifth, so the pop-up shows.
		Runner runner = Home("LaunchNumber\tint\t4");
		Assert.Contains("\"Rate it\"", runner.Show());
		runner.Click(762, 254);
		Assert.Equal(1, PlayerPrefs.GetInt("bRated"));
		Assert.Contains("\"Play\"", runner.Show());

		// A count of 9 makes this the tenth launch, the next fifth one, so the pop-up shows again.
		runner = Home("LaunchNumber\tint\t9");
		runner.Click(512, 254);
		Assert.Equal(1, PlayerPrefs.GetInt("bDontWantToRate"));

		runner = Home("LaunchNumber\tint\t4");
		runner.Click(262, 254);
		Assert.DoesNotContain("Rate it", runner.Show());
		// The third button records neither answer, so both flags stay at 0 and the pop-up can come
		// back.
		Assert.Equal(0, PlayerPrefs.GetInt("bRated") + PlayerPrefs.GetInt("bDontWantToRate"));
	}

	[Fact]
	public void RatePopUpComesEveryFifthLaunchUntilRatedOrDeclined()
	{
		Home();
		LANROREX_SavedVariables saved = Saved();
		PlayerPrefs.SetInt("LaunchNumber", 0);
		// Six calls in a row, starting from a count of 0, return true only on the fifth.
		Assert.Equal(new[] { false, false, false, false, true, false }, new[] { saved.DisplayRatePopup(), saved.DisplayRatePopup(), saved.DisplayRatePopup(), saved.DisplayRatePopup(), saved.DisplayRatePopup(), saved.DisplayRatePopup() });
		PlayerPrefs.SetInt("LaunchNumber", 4);
		saved.DontRateApplication();
		// Once the player declines, the call that would have been the fifth returns false.
		Assert.False(saved.DisplayRatePopup());
	}

	[Fact]
	public void ASlotIsChosenAndAnotherDeletedAfterConfirmation()
	{
		Runner runner = Home("0_money\tint\t500");
		runner.Click(800, 254);
		Assert.Contains("\"Slot 0 : 0%\" at 722,424", runner.Show());
		runner.Click(722, 274);
		// Choosing slot 1 stores 1 in CurPlayer; slot 0's 500 coins sit under the "0_" prefix, so
		// the money shown for slot 1 is 0.
		Assert.Equal(1, PlayerPrefs.GetInt("CurPlayer"));
		Assert.Contains("\"Slot 1 : 0%\"", runner.Show());
		Assert.Equal(0, Saved().iMoney);

		runner.Click(800, 254);
		runner.Click(962, 424);
		Assert.Contains("\"Erase this save?\"", runner.Show());
		runner.Click(382, 284);
		// Cancelling the erase keeps slot 0's 500 coins; confirming it sets them to 0.
		Assert.Equal(500, PlayerPrefs.GetInt("0_money"));
		runner.Click(962, 424);
		runner.Click(642, 284);
		Assert.Equal(0, PlayerPrefs.GetInt("0_money"));
	}

	[Fact]
	public void ASecondCopyOfTheSettingsGoesAwayAndTheFirstOneStays()
	{
		Runner runner = Home();
		LANROREX_SavedVariables saved = Saved();
		Object.Instantiate(Resources.Load("Tweaks/LANROREX_SavedVariables"));
		// One frame is enough for the extra copy to remove itself; the copy that is left is the
		// first one.
		runner.Frames(1);
		int iCount = 0;
		foreach (GameObject go in Engine.AllObjects()) if (go.GetComponent<LANROREX_SavedVariables>() != null) iCount++;
		Assert.Equal(1, iCount);
		Assert.Equal(saved, Saved());
	}

	[Fact]
	public void ProgressCountsTrophiesAndBoughtCharacters()
	{
		Home();
		PlayerPrefs.SetInt("2_structLevel_0_structMiniGame_0_iTrophy", 3);
		PlayerPrefs.SetInt("2_structLevel_1_structMiniGame_4_iTrophy", 3);
		// Only keys with the "2_" prefix count for slot 2: these two trophy entries give 4, and
		// one unlocked character raises that to 5.
		Assert.Equal(4, Saved().GetAvancement(2));
		PlayerPrefs.SetInt("2_structCharacter_bDebloqued_5", 1);
		Assert.Equal(5, Saved().GetAvancement(2));
	}

	[Fact]
	public void TheTrophiesScreenShowsEachLevelsTrophies()
	{
		Runner runner = Home("0_structLevel_1_structMiniGame_2_iTrophy\tint\t3");
		runner.Click(800, 404);
		// Level 1's trophy is not shown at first; it appears only after the next click.
		Assert.DoesNotContain("trophy_03", runner.Show());
		runner.Click(644, 660);
		Assert.Contains("[trophy_03] x=482 y=390", runner.Show());
		runner.Click(512, 80);
		Assert.Contains("\"Trophies\"", runner.Show());
	}

	[Fact]
	public void AnUnlockedCharacterIsChosenAndALockedOneOffersTheFullVersion()
	{
		Runner runner = Home();
		runner.Click(800, 554);
		runner.Click(650, 600);
		Assert.Equal(1, Saved().tCurstructCharacters.iIndice);
		// Choosing the unlocked character sets index 1 and shows the matching model.
		Assert.True(GameObject.Find("Ella").active);
		runner.Click(950, 600);
		Assert.Contains("\"This character is only / in the full version!\"", runner.Show());
		// A locked character in the lite build leaves the chosen index at 1.
		Assert.Equal(1, Saved().tCurstructCharacters.iIndice);
		runner.Click(382, 254);
		Assert.Contains("\"Annabelle\"", runner.Show());
	}

	[Fact]
	public void TheFullVersionBuysACharacterWithEnoughCoinsOnly()
	{
		Runner runner = Home("0_money\tint\t2000");
		Saved().bLiteVersion = false;
		runner.Click(800, 554);
		runner.Click(950, 600);
		Assert.Contains("\"Buy this character?\"", runner.Show());
		runner.Click(642, 254);
		// With 2000 coins, buying character 3 leaves 0, unlocks it and selects it.
		Assert.Equal(0, PlayerPrefs.GetInt("0_money"));
		Assert.Equal(1, PlayerPrefs.GetInt("0_structCharacter_bDebloqued_3"));
		Assert.Equal(3, Saved().tCurstructCharacters.iIndice);
		runner.Click(800, 600);
		Assert.Contains("\"Not enough coins!", runner.Show());
		// With 0 coins left, the next character cannot be bought and stays locked.
		Assert.Equal(0, PlayerPrefs.GetInt("0_structCharacter_bDebloqued_2"));
	}

	[Fact]
	public void TheMapLoadsAnUnlockedLevelAndSaysWhyAnotherIsLocked()
	{
		Runner runner = Home();
		runner.Click(800, 554);
		runner.Click(730, 220);
		runner.Click(600, 590);
		Assert.Contains("\"This world is only / in the full version!\"", runner.Show());
		// A locked world in the lite build offers to buy the full version; cancelling leaves the
		// map usable.
		Assert.Contains("\"Buy\"", runner.Show());
		runner.Click(382, 284);
		runner.Click(480, 450);
		runner.Wait(1.5f);
		// The unlocked world loads through LevelLoader within 1.5 seconds.
		Assert.Equal("Level0", Application.loadedLevelName);
		Assert.Contains("[scene] LevelLoader\n[scene] Level0", runner.sbOut.ToString().Replace("\r", ""));
	}

	[Fact]
	public void QuitAsksAndTheLiteBuildShowsItsUpsellScreen()
	{
		Runner runner = Home();
		runner.Click(800, 104);
		runner.Click(382, 284);
		// Cancelling the quit question returns to the home screen.
		Assert.Contains("\"Play\"", runner.Show());
		runner.Click(800, 104);
		runner.Click(642, 284);
		// Confirming the quit in the lite build shows the upsell screen instead of quitting at
		// once.
		Assert.Contains("[Screen_Out]", runner.Show());
		runner.Click(352, 380);
		runner.Wait(1f);
		Assert.True(Engine.bQuit);
		// The click on the upsell screen ends the game: Engine.bQuit is set and "[Quit]" is
		// written to the log.
		Assert.Contains("[Quit]", runner.sbOut.ToString());
	}
}
