/*
 * Tests achievements, level progress and saving: unlocking through play, pop-ups shown one at a
 * time, restoring after a restart, reading an older binary save and writing it back, and clearing
 * a save while keeping the sound settings. Achievement looks up one entry from the registered
 * AchievementsManager.
 */
using System;
using System.Globalization;
using System.IO;
using System.Runtime.Serialization.Formatters.Binary;
using Achievements;
using UnityEngine;
using Xunit;

public class ProgressTests : GameTest
{
	static AchievementData Achievement(AchievementData.ID id)
	{
		return Dependencies.Get<AchievementsManager>().GetAchievement(id);
	}

	[Fact]
	public void AchievementsFirePopUpOneAfterAnotherAndAreRestored()
	{
		StartGame();
		EnterLevel(0);
		Player player = Find<Player>();
		// Speed 7 and a fall to y -31 unlock OffWorld and SpeedFreak in the same frame, but only
		// OffWorld's pop-up shows at first; SpeedFreak's appears after 95 frames.
		player.rigidbody.velocity = new Vector3(7, 0, 0);
		player.transform.position = new Vector3(0, -31, 0);
		Frames(1);
		Assert.Equal(1, Achievement(AchievementData.ID.OffWorld).TimesAchieved);
		Assert.Equal(1, Achievement(AchievementData.ID.SpeedFreak).TimesAchieved);
		Assert.Contains("OffWorld", Texts());
		Assert.DoesNotContain("SpeedFreak", Texts());
		Frames(95);
		Assert.Contains("SpeedFreak", Texts());
		Host.Key(KeyCode.B);
		Frames(95);
		Assert.DoesNotContain("FacePlant", Texts());

		// Restarting restores the counts; the third on-screen text is the achievements total.
		StartGame();
		Assert.Equal(1, Achievement(AchievementData.ID.OffWorld).TimesAchieved);
		Assert.Equal("Achievements: 2/16", Texts()[2]);
	}

	[Fact]
	public void FacePlantClumsyAndFindAchievementsFireInALevel()
	{
		StartGame();
		// The tutorial scene is replaced by the built level plus a koala trigger. Entering the
		// trigger twice still counts once and leaves the bunny achievement untouched.
		Engine.RegisterScene("Level_Tutorial", () => {
			Scenes.BuildLevel();
			GameObject koala = new GameObject("Koala");
			koala.AddComponent<LocationAchievementBehaviour>().AchievementID = AchievementData.ID.FindTheKoala;
			koala.GetComponent<Collider>().isTrigger = true;
		});
		EnterLevel(0);
		Host.Enter("Koala");
		Host.Enter("Koala");
		Assert.Equal(1, Achievement(AchievementData.ID.FindTheKoala).TimesAchieved);
		Assert.Equal(0, Achievement(AchievementData.ID.FindTheBunny).TimesAchieved);

		Transform face = Named("FacePlant").transform;
		face.position = new Vector3(0, 0.1f, 5);
		face.rotation = Quaternion.Euler(90, 0, 0);
		Frames(1);
		Assert.Equal(1, Achievement(AchievementData.ID.FacePlant).TimesAchieved);

		// Keeping the player upside down for 130 frames unlocks Clumsy.
		Find<Player>().transform.rotation = Quaternion.Euler(180, 0, 0);
		Frames(130);
		Assert.Equal(1, Achievement(AchievementData.ID.Clumsy).TimesAchieved);
	}

	[Fact]
	public void CompletingLevelsCountsTowardsMedalLevelAndHurryAchievements()
	{
		// Nine saved times mark levels 0 to 8 complete, and finishing level 9 quickly makes gold
		// on 10 of 21 levels. Level 10, finished after 1600 frames, raises AllLevels to 11/21 but
		// not the gold count.
		StartWithTimes(8, 10, 15, 15, 30, 15, 25, 25, 35);
		EnterLevel(9);
		Frames(65);
		Host.Enter("Goal");
		Frames(70);
		foreach (AchievementData.ID id in new[] { AchievementData.ID.LevelsAGold, AchievementData.ID.LevelsASilver, AchievementData.ID.LevelsABronze, AchievementData.ID.Progress, AchievementData.ID.InAHurry }) {
			Assert.Equal(1, Achievement(id).TimesAchieved);
		}
		Assert.Equal(0, Achievement(AchievementData.ID.AllLevels).TimesAchieved);
		Assert.Equal(10f / 21f, Achievement(AchievementData.ID.AllLevelsGold).ProgressPercent, 3);

		EnterLevel(10);
		Frames(1600);
		Host.Enter("Goal");
		Frames(70);
		Assert.Equal(10f / 21f, Achievement(AchievementData.ID.AllLevelsGold).ProgressPercent, 3);
		Assert.Equal(11f / 21f, Achievement(AchievementData.ID.AllLevels).ProgressPercent, 3);
	}

	[Fact]
	public void AchievementProgressIsRestoredWhereDecimalsAreWrittenWithAComma()
	{
		CultureInfo culture = CultureInfo.CurrentCulture;
		// The German culture writes decimals with a comma, and the saved progress must still read
		// back equal. The culture is restored in finally so later tests are unaffected.
		CultureInfo.CurrentCulture = new CultureInfo("de-DE");
		try {
			StartGame();
			EnterLevel(2);
			Frames(300);
			Host.Enter("Goal");
			Frames(70);
			float progress = Achievement(AchievementData.ID.Progress).ProgressPercent;
			Assert.True(progress > 0);
			StartGame();
			Assert.Equal(progress, Achievement(AchievementData.ID.Progress).ProgressPercent);
		} finally {
			CultureInfo.CurrentCulture = culture;
		}
	}

	[Fact]
	public void OldBinarySaveIsReadAndWrittenBackAsJson()
	{
		// Writes the older save format: BinaryFormatter graphs of the keys and of the values,
		// base64 encoded. After Save the old keys entry is empty, and the values survive another
		// start.
		PlayerPrefs.SetString("keys_base64", Base64(new[] { "l_Level_Tutorial", "sfx", "music", "achi" }));
		PlayerPrefs.SetString("values_base64", Base64(new object[] { 12f, 0, 1, "4,1,0&" }));
		PlayerPrefs.Save();
		StartGame();
		Assert.Equal("Levels Completed: 1/21", Texts()[0]);
		Assert.Equal("Achievements: 1/16", Texts()[2]);
		Assert.False(AudioSettings.SfxEnabled);

		Dependencies.Get<Persistent>().Save();
		Assert.Equal("", PlayerPrefs.GetString("keys_base64"));
		AudioSettings.SfxEnabled = true;
		StartGame();
		Assert.Equal("Levels Completed: 1/21", Texts()[0]);
		Assert.False(AudioSettings.SfxEnabled);
	}

	[Fact]
	public void ClearSavedGameForgetsProgressButKeepsTheSoundSettings()
	{
		// Music is turned off before clearing, then back on in memory. After a restart it is off
		// again, while no levels remain completed.
		StartWithTimes(12);
		AudioSettings.MusicEnabled = false;
		Dependencies.Get<Persistent>().clearSavedGame();
		AudioSettings.MusicEnabled = true;
		StartGame();
		Assert.Equal("Levels Completed: 0/21", Texts()[0]);
		Assert.False(AudioSettings.MusicEnabled);
	}

	static string Base64(object graph)
	{
		MemoryStream stream = new MemoryStream();
		new BinaryFormatter().Serialize(stream, graph);
		return Convert.ToBase64String(stream.ToArray());
	}
}
