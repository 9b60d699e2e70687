/*
 * boots the game through a Runner on a prefs path that has no file and follows the startup
 * sequence with timed waits, checking the screen text, the fader's alpha, the loaded scene name
 * and PlayerPrefs. The second test starts a second Runner on the same path to see what a later
 * launch does with what the first one stored.
 */
using System.IO;
using UnityEngine;
using Xunit;

public class StartUpTests
{
	public static string NewPrefs()
	{
		// GetTempFileName creates an empty file; deleting it leaves a unique path with nothing
		// behind it, so each Runner starts as on a first launch.
		string sPath = Path.GetTempFileName();
		File.Delete(sPath);
		return sPath;
	}

	[Fact]
	public void LogosThenLoaderThenTheMenuHomeScreen()
	{
		Runner runner = new Runner(NewPrefs(), null);
		runner.Wait(1f);
		Assert.Contains("[logoMimeno]", runner.Show());
		// the fade that starts at 1.4 s is half way up its 0.7 s a third of a second later
		runner.Wait(0.75f);
		Assert.InRange(runner.Find("Fader").guiTexture.color.a, 0.3f, 0.7f);
		runner.Wait(1.25f);
		Assert.Contains("[logoCanal]", runner.Show());
		runner.Wait(2f);
		Assert.Contains("[logonwaves]", runner.Show());
		runner.Wait(1.5f);
		// the waits add up to 6.5 s here, then 8 s for Menu and 24 s for the full home screen.
		Assert.Equal("LevelLoader", Application.loadedLevelName);
		Assert.Contains("\"Loading.", runner.Show());
		Assert.Equal("Menu", PlayerPrefs.GetString("LevelToLoad"));
		runner.Wait(1.5f);
		Assert.Equal("Menu", Application.loadedLevelName);
		Assert.Contains("\"Please wait", runner.Show());
		runner.Wait(16f);
		string sScreen = runner.Show();
		foreach (string s in new[] { "\"Play\"", "\"Trophies\"", "\"Slot 0 : 0%\"", "\"Quit\"", "[btnSound1]", "[Piece]", "\"0\"" })
			Assert.Contains(s, sScreen);
		Assert.DoesNotContain("Please wait", sScreen);
	}

	[Fact]
	public void AFirstLaunchSavesTheQualityAndALaterOneAppliesItAtOnce()
	{
		string sPrefs = NewPrefs();
		Runner runner = new Runner(sPrefs, null);
		runner.Wait(10f);
		// at 10 s nothing is stored, so the default -1 comes back; by 26 s Quality is 7.
		Assert.Equal(-1, PlayerPrefs.GetInt("Quality", -1));
		runner.Wait(16f);
		Assert.Equal(7, PlayerPrefs.GetInt("Quality", -1));

		runner = new Runner(sPrefs, null);
		// the second launch on the same prefs reaches the Menu within 9 s, skips the wait text and
		// has bloom enabled on the main camera.
		runner.Wait(9f);
		Assert.Equal("Menu", Application.loadedLevelName);
		string sScreen = runner.Show();
		Assert.Contains("\"Play\"", sScreen);
		Assert.DoesNotContain("Please wait", sScreen);
		Assert.True(GameObject.FindGameObjectWithTag("MainCamera").GetComponent<BloomAndLensFlares>().enabled);
	}
}
