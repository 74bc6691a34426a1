/*
 * Tests of play inside a level: each one starts the game, enters a level through LevelConfig and
 * drives it with host pushes, keys, clicks, trigger entries and frame steps, checking the player,
 * wheels, HUD, pause and completion menus, saved records and achievements. Host-side state such as
 * a wheel's ground hit or the player's transform is set directly to reach a case, and frame counts
 * give the scripts time to act between checks.
 */
using System.Linq;
using Achievements;
using UnityEngine;
using Xunit;

public class LevelTests : GameTest
{
	static int Achieved(AchievementData.ID id)
	{
		return Dependencies.Get<AchievementsManager>().GetAchievement(id).TimesAchieved;
	}

	[Fact]
	public void LevelStartPutsThePlayerOnTheStartAndTheClockShowsWholeSeconds()
	{
		StartWithTimes(12);
		EnterLevel(0);
		Transform start = Named("Start").transform;
		Assert.Equal(start.position, Find<Player>().transform.position);
		Assert.Equal(start.rotation, Find<Player>().transform.rotation);
		HUD hud = Find<HUD>();
		// The 12 seconds saved for the first level reads back as minutes and two-digit seconds.
		Assert.Equal("0:12", hud.BestTimeText.text);
		Frames(40);
		Assert.Equal("0:00", hud.TimeText.text);
		Frames(30);
		Assert.Equal("0:01", hud.TimeText.text);
	}

	[Fact]
	public void PushOnAHalfDrivesThatWheelAndStillnessBrakes()
	{
		StartGame();
		EnterLevel(0);
		Player player = Find<Player>();
		Host.Push("left", 0.02f, 10);
		Assert.True(player.wheelLeft.Wheel.motorTorque > 0);
		Assert.Equal(0f, player.wheelRight.Wheel.motorTorque);
		Assert.Equal(player.wheelLeft.IdleBrakeTorque, player.wheelLeft.Wheel.brakeTorque);

		// A push of zero on the right half counts as holding still: that wheel brakes to more than
		// twice its idle torque, and after 70 frames without input both wheels fall back to no
		// drive and idle braking.
		Host.Push("right", 0f, 5);
		Assert.True(player.wheelRight.Wheel.brakeTorque > player.wheelRight.IdleBrakeTorque * 2);
		Frames(70);
		Assert.Equal(0f, player.wheelLeft.Wheel.motorTorque);
		Assert.Equal(player.wheelRight.IdleBrakeTorque, player.wheelRight.Wheel.brakeTorque);
	}

	[Fact]
	public void WheelsTurnLeaveSkidMarksGripAndSpeedIsCapped()
	{
		StartGame();
		EnterLevel(0);
		Player player = Find<Player>();
		PlayerWheel wheel = player.wheelLeft;
		// Setting rpm directly, as the host does, must turn the visible wheel model within one
		// frame.
		wheel.Wheel.rpm = 60;
		Quaternion turned = wheel.WheelModel.localRotation;
		Frames(1);
		Assert.NotEqual(turned, wheel.WheelModel.localRotation);

		Skidmarks marks = Find<Skidmarks>();
		WheelHit hit = wheel.Wheel.groundHit;
		hit.sidewaysSlip = 1f;
		// WheelHit is a struct, so the changed copy only reaches the wheel once it is assigned
		// back to groundHit.
		wheel.Wheel.groundHit = hit;
		Frames(14);
		// Full sideways slip for 14 frames leaves two entries in the skid marks, the second with
		// lastIndex 0.
		Assert.Equal(2, marks.Count);
		Assert.Equal(0, marks[1].lastIndex);
		// Once the ground the wheel reports is tagged MovingPlatform, the same slip adds no
		// further marks.
		hit.collider.gameObject.tag = "MovingPlatform";
		Frames(14);
		Assert.Equal(2, marks.Count);

		// With the wheel off the ground and not turning, a push still gives the chair velocity
		// along the wheel's forward.
		wheel.Wheel.isGrounded = false;
		wheel.Wheel.rpm = 0;
		Host.Push("left", 0.02f, 10);
		Assert.True(Vector3.Dot(player.Velocity, wheel.transform.forward) > 0);

		wheel.Wheel.isGrounded = true;
		// (30, 0, 40) has magnitude 50, and one frame later the speed must equal MaxVelocity to
		// three decimals.
		player.rigidbody.velocity = new Vector3(30, 0, 40);
		Frames(1);
		Assert.Equal(player.MaxVelocity, player.Velocity.magnitude, 3);
	}

	[Fact]
	public void UpsideDownShowsFlipWhichRightsTheChair()
	{
		StartGame();
		EnterLevel(0);
		Player player = Find<Player>();
		// A roll of 180 degrees turns the chair upside down; Flip must appear only once it has
		// stayed so for between 100 and 130 frames, and clicking it leaves up.y above 0.99.
		player.transform.rotation = Quaternion.Euler(0, 0, 180);
		Frames(100);
		Assert.DoesNotContain("Flip", Texts());
		Frames(30);
		Assert.Contains("Flip", Texts());
		Click("Flip");
		Assert.True(player.transform.up.y > 0.99f);
		Assert.DoesNotContain("Flip", Texts());
	}

	[Fact]
	public void PauseMenuStopsTimeAndResumesRestartsOrLeaves()
	{
		StartGame();
		EnterLevel(0);
		// Pausing must set the time scale to 0, turn off input and show all three menu choices.
		Click("Pause");
		Frames(40);
		Assert.Equal(0f, Time.timeScale);
		Assert.False(Dependencies.Get<InputHandler>().InputEnabled);
		// Assert.Subset takes the superset first, so this passes when every one of the three
		// labels is among the shown texts.
		Assert.Subset(Texts().ToHashSet(), new[] { "Resume", "Restart", "Main Menu" }.ToHashSet());
		float time = Time.time;
		// With the time scale at 0, 60 frames must leave Time.time unchanged.
		Frames(60);
		Assert.Equal(time, Time.time);

		Click("Resume");
		Frames(50);
		Assert.Equal(1f, Time.timeScale);
		Assert.Null(Find<GameMenu>());
		Assert.True(Dependencies.Get<InputHandler>().InputEnabled);

		// Escape opens the same pause menu as the Pause button, and its Main Menu choice loads the
		// Menu scene.
		Host.Key(KeyCode.Escape);
		Frames(40);
		Click("Main Menu");
		Frames(50);
		Assert.Equal("Menu", Application.loadedLevelName);
	}

	[Fact]
	public void SoundAndMusicSwitchesFlipIconsAndAreReadBackAtTheNextStart()
	{
		StartGame();
		EnterLevel(0);
		Host.Key(KeyCode.Escape);
		Frames(40);
		// Single fails unless exactly one active audio button is of the Sfx type.
		AudioButton sfx = Engine.ActiveComponents<AudioButton>().Single(b => b.BtnType == AudioButton.Type.Sfx);
		Assert.Same(sfx.OnTexture, sfx.IconRenderer.material.mainTexture);
		Click("Sound");
		Click("Music");
		Assert.False(AudioSettings.SfxEnabled);
		Assert.Same(sfx.OffTexture, sfx.IconRenderer.material.mainTexture);
		Assert.False(Find<MusicPlayer>().GetComponent<AudioSource>().isPlaying);

		// The in-memory switches are set back on, so after the restart they can only be off
		// because the saved values were read.
		AudioSettings.SfxEnabled = AudioSettings.MusicEnabled = true;
		StartGame();
		Assert.False(AudioSettings.SfxEnabled);
		Assert.False(AudioSettings.MusicEnabled);
		// Turning music back on in memory restarts the music player within one frame.
		AudioSettings.MusicEnabled = true;
		Frames(1);
		Assert.True(Find<MusicPlayer>().GetComponent<AudioSource>().isPlaying);
	}

	[Fact]
	public void ReachingTheGoalSavesTheRecordAndShowsTheLevelComplete()
	{
		StartGame();
		EnterLevel(0);
		// 130 frames before the goal give a run that shows as 0:02 and is saved as 2 seconds.
		Frames(130);
		Host.Enter("Goal");
		Assert.False(Dependencies.Get<InputHandler>().InputEnabled);
		Assert.True(Dependencies.Get<InputHandler>().FullBrake);
		Frames(70);
		// The complete screen lists the run time, the new record, Gold and the times 0:08, 0:10
		// and 0:30, and colours the medal label with the gold colour.
		Assert.Subset(Texts().ToHashSet(), new[] { "Time: 0:02", "New Record!", "Gold", "0:08", "0:10", "0:30", "Next", "Restart", "Menu" }.ToHashSet());
		Assert.Equal(Dependencies.Get<LevelConfig>().GoldColor, Find<LvlComplete>().MedalLbl.renderer.material.color);
		Assert.Equal(2f, Dependencies.Get<Persistent>().GetLevelTime("Level_Tutorial"));
		PlayerWheel wheel = Find<Player>().wheelLeft;
		// The wheels keep braking well above idle while the complete screen is up.
		Assert.True(wheel.Wheel.brakeTorque > wheel.IdleBrakeTorque * 2);
		// 60 more frames leave the HUD clock at 0:02, so the clock stopped at the goal.
		Frames(60);
		Assert.Equal("0:02", Find<HUD>().TimeText.text);

		// Next does not switch scenes at once: the old level is still loaded right after the
		// click, and the second tutorial level 30 frames later.
		Click("Next");
		Assert.Equal("Level_Tutorial", Application.loadedLevelName);
		Frames(30);
		Assert.Equal("Level_Tutorial2", Application.loadedLevelName);
	}

	[Fact]
	public void SlowerRunKeepsTheBestAndLastLevelHasNoNextAndLevelFiveReportsGiftiz()
	{
		StartGame();
		// A best of 1 second is saved for Level_Extreme, the scene that index 20, the last of the
		// 21 levels, loads.
		Dependencies.Get<Persistent>().SetLevelTime(1, "Level_Extreme");
		EnterLevel(20);
		Frames(130);
		Host.Enter("Goal");
		Frames(70);
		// The slower run keeps the saved 1 second as the best, shown in brackets, and the last
		// level offers no Next.
		Assert.Contains("(Best: 0:01)", Texts());
		Assert.DoesNotContain("Next", Texts());
		Assert.Equal(1f, Dependencies.Get<Persistent>().GetLevelTime("Level_Extreme"));
		// Finishing this level writes no Giftiz line to the log, while finishing index 4, the
		// fifth level, does.
		Assert.DoesNotContain("Giftiz", Log);
		Click("Menu");
		Frames(30);
		Assert.Equal("Menu", Application.loadedLevelName);

		// Here the goal is entered right after loading, with no frames of driving.
		EnterLevel(4);
		Host.Enter("Goal");
		Frames(70);
		Assert.Contains("Giftiz", Log);
	}

	[Fact]
	public void FallingInTheWaterRespawnsAtTheStartAfterTheDelay()
	{
		StartGame();
		EnterLevel(0);
		Player player = Find<Player>();
		Vector3 fallen = new Vector3(3, -4, 0);
		// The player is first moved away from the start, so a respawn can be told apart from
		// staying put.
		player.transform.position = fallen;
		Host.Enter("Water");
		// The respawn waits: the player is still where it fell after 50 frames and back on the
		// start after 20 more, and the Swimmer achievement counts that one fall.
		Frames(50);
		Assert.Equal(fallen, player.transform.position);
		Frames(20);
		Assert.Equal(Named("Start").transform.position, player.transform.position);
		Assert.Equal(1, Achieved(AchievementData.ID.Swimmer));
	}

	[Fact]
	public void FailColliderTakesOnlyThePlayerAndUsesItsOverride()
	{
		StartGame();
		EnterLevel(0);
		// The first active FailCollider is expected to be the water's, since entering Water later
		// uses the override set here.
		FailCollider fail = Find<FailCollider>();
		fail.OverrideResetPosition = Named("Goal").transform;
		fail.Delay = 0;
		// SendMessage calls the trigger handler directly with the ground's collider, a non-player
		// object, which must neither count Swimmer nor move the player.
		fail.gameObject.SendMessage("OnTriggerEnter", Named("Ground").GetComponent<Collider>());
		Frames(2);
		Assert.Equal(0, Achieved(AchievementData.ID.Swimmer));
		Assert.Equal(Named("Start").transform.position, Find<Player>().transform.position);
		Host.Enter("Water");
		Frames(1);
		Assert.Equal(Named("Goal").transform.position, Find<Player>().transform.position);
	}
}
