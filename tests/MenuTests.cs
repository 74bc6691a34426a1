/*
 * Tests of the main menu and of scene loading: the stats lines, the level select with its times,
 * medals and locks, the achievements screen, the credits with their fades, and when a level load
 * shows an ad. They act through host clicks and keys or LevelConfig calls and read back the texts,
 * components and log lines the game leaves.
 */
using System;
using System.Linq;
using System.Reflection;
using UnityEngine;
using Xunit;

public class MenuTests : GameTest
{
	[Fact]
	public void MenuShowsStatsAndButtonsAndServicesLiveOnce()
	{
		StartGame();
		// The first four texts are the three stats lines and their one-line join; 21 levels give
		// 63 = 21 × 3 medals.
		Assert.Equal(new[] {
			"Levels Completed: 0/21", "Medals Achieved: 0/63", "Achievements: 0/16",
			"Levels Completed: 0/21,   Medals Achieved: 0/63,   Achievements: 0/16"
		}, Texts().Take(4));
		Assert.Contains("Play", Texts());
		Assert.Contains("Achievements", Texts());
		Assert.Contains("Credits", Texts());

		LevelConfig config = Dependencies.Get<LevelConfig>();
		// Loading the Menu scene again must not duplicate Main or Persistent, and Dependencies
		// must still hand out the same LevelConfig.
		Application.LoadLevel("Menu");
		Frames(2);
		Assert.Single(Engine.ActiveComponents<Main>());
		Assert.Single(Engine.ActiveComponents<Persistent>());
		Assert.Same(config, Dependencies.Get<LevelConfig>());
	}

	[Fact]
	public void StatsCountMedalsByRank()
	{
		// Four levels saved at 8, 15, 40 and 80 seconds count as four completed levels and six
		// medals.
		StartWithTimes(8, 15, 40, 80);
		Assert.Equal("Medals Achieved: 6/63", Texts()[1]);
		Assert.Equal("Levels Completed: 4/21", Texts()[0]);
	}

	[Fact]
	public void NewPlayerGoesStraightIntoLevelOne()
	{
		StartGame();
		// With no saved times, Play goes straight into the first level, index 0, rather than to
		// the level buttons the next test sees.
		Click("Play");
		Frames(4);
		Assert.Equal("Level_Tutorial", Application.loadedLevelName);
		Assert.Equal(0, Dependencies.Get<LevelConfig>().CurrentLevel.LevelIndex);
	}

	[Fact]
	public void LevelSelectShowsTimesMedalsCoversAndLoadsAnOpenLevel()
	{
		StartWithTimes(7, 40);
		Click("Play");
		Frames(2);
		// Level buttons are picked out by their "#" labels, one for each of the 21 levels.
		Button3D[] buttons = Engine.ActiveComponents<Button3D>().Where(b => b.ButtonText.StartsWith("#")).ToArray();
		Assert.Equal(21, buttons.Length);
		Func<int, string, GameObject> child = (i, name) => buttons[i].transform.FindChild(name).gameObject;
		// Level 0 saved at 7 seconds shows 0:07 and a gold G, while level 1 at 40 seconds shows no
		// medal at all.
		Assert.Equal("0:07", child(0, "Time").GetComponent<TextMesh>().text);
		Assert.Equal("G", child(0, "Medal").GetComponent<TextMesh>().text);
		Assert.Equal(Dependencies.Get<LevelConfig>().GoldColor, child(0, "Medal").renderer.material.color);
		Assert.False(child(1, "Medal").activeSelf);
		Assert.Equal("--:--", child(2, "Time").GetComponent<TextMesh>().text);
		// The Current marker sits on index 2, the first level without a saved time, and the cover
		// sits on index 3, the level after it.
		Assert.Equal(new[] { false, false, true, false }, Enumerable.Range(0, 4).Select(i => child(i, "Current").activeSelf));
		Assert.Equal(new[] { false, false, false, true }, Enumerable.Range(0, 4).Select(i => child(i, "BtnCover").activeSelf));

		// #4 is covered, so clicking it leaves the Menu scene loaded; #3 opens Level_Stairs, the
		// same scene LoadLevel(2) loads further down.
		Click("#4");
		Frames(4);
		Assert.Equal("Menu", Application.loadedLevelName);
		Click("#3");
		Frames(4);
		Assert.Equal("Level_Stairs", Application.loadedLevelName);
	}

	[Fact]
	public void AchievementScreenShowsABoxPerAchievement()
	{
		StartGame();
		Achievements.AchievementsManager manager = Dependencies.Get<Achievements.AchievementsManager>();
		// TimesAchieved and ProgressPercent are set directly so the screen has one achieved and
		// one half-done achievement.
		manager.GetAchievement(Achievements.AchievementData.ID.Swimmer).TimesAchieved = 1;
		manager.GetAchievement(Achievements.AchievementData.ID.Progress).ProgressPercent = 0.5f;
		Click("Achievements");
		Frames(2);
		AchievementBox[] boxes = Engine.ActiveComponents<AchievementBox>().ToArray();
		Assert.Equal(16, boxes.Length);
		AchievementBox swimmer = boxes.Single(b => b.Title.text == "Swimmer");
		AchievementBox progress = boxes.Single(b => b.Title.text == "Progress");
		Assert.Equal("Fall into the water", swimmer.Description.text);
		// The progress bar's x scale follows progress: 1 for the achieved Swimmer, 0.5 for
		// Progress, whose achieved element stays hidden.
		Assert.Equal(1f, swimmer.Progress.localScale.x);
		Assert.True(swimmer.AchievedElement.gameObject.activeSelf);
		Assert.Equal(0.5f, progress.Progress.localScale.x);
		Assert.False(progress.AchievedElement.gameObject.activeSelf);
	}

	[Fact]
	public void CreditsLinkOpensAndBackOrEscapeFadeBackToMainMenu()
	{
		StartGame();
		Click("Credits");
		Frames(40);
		Assert.DoesNotContain("Levels Completed: 0/21", Texts());
		// Website both opens the link and logs an analytics event, whose screen=CreditsWebsite is
		// in the key=value form UnityAnalytics.CustomEvent logs.
		Click("Website");
		Assert.Contains("Application.OpenURL: https://example.com/", Log);
		Assert.Contains("screen=CreditsWebsite", Log);

		// Back fades to the main menu: ten frames in, the fade is partly transparent, and 30
		// frames later the fade object is gone and the menu texts are back.
		Click("Back");
		Frames(10);
		Material fade = Find<FadeInOut>().renderer.material;
		Assert.InRange(fade.color.a, 0.01f, 0.99f);
		Frames(30);
		Assert.Null(Find<FadeInOut>());
		Assert.Contains("Play", Texts());
		Assert.Contains("Levels Completed: 0/21", Texts());

		Click("Credits");
		Frames(40);
		// Escape on the credits screen also leads back to the main menu.
		Host.Key(KeyCode.Escape);
		Frames(40);
		Assert.DoesNotContain("Website", Texts());
		Assert.Contains("Credits", Texts());
	}

	[Fact]
	public void LoadingShowsTheLoadingScreenAndAnAdOnlyWhenDue()
	{
		StartWithTimes(10, 10, 10, 10);
		LevelConfig config = Dependencies.Get<LevelConfig>();
		// LoadLevel first shows the loading screen with no camera active, and the level scene
		// follows four frames later.
		config.LoadLevel(6);
		Assert.Empty(Camera.allCameras);
		Assert.Contains("Loading...", Texts());
		Frames(4);
		Assert.Equal("Level_Park", Application.loadedLevelName);
		Assert.Equal(6, config.CurrentLevel.LevelIndex);
		// No ad appears on this first load, though four levels are done.
		Assert.DoesNotContain("Advertisement shown", Log);

		// lastAdShownAt is private, so reflection sets it to 126 seconds ago to make an ad due.
		FieldInfo lastAd = typeof(LevelConfig).GetField("lastAdShownAt", BindingFlags.NonPublic | BindingFlags.Instance);
		lastAd.SetValue(config, DateTime.Now.AddSeconds(-126));
		config.RestartLevel();
		Frames(4);
		config.LoadMenu();
		Frames(1);
		config.LoadLevel(2);
		Frames(4);
		// Across the restart, the menu and the next level, exactly one log line is the ad line.
		Assert.Single(Log.Split('\n'), l => l == "Advertisement shown");
		Assert.Equal("Level_Stairs", Application.loadedLevelName);
	}

	[Fact]
	public void NoAdWithThreeLevelsDone()
	{
		StartWithTimes(10, 10, 10);
		LevelConfig config = Dependencies.Get<LevelConfig>();
		// Even with the earliest possible last-ad time, three completed levels bring no ad, where
		// the test above, with four, did.
		typeof(LevelConfig).GetField("lastAdShownAt", BindingFlags.NonPublic | BindingFlags.Instance).SetValue(config, DateTime.MinValue);
		EnterLevel(1);
		Assert.DoesNotContain("Advertisement shown", Log);
	}
}
