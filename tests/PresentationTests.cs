/*
 * Checks menu audio and button feedback, collision sounds, slide, scale and fade transitions, and
 * the on-screen error display. Each test steps frames and reads the GameTest log and on-screen
 * texts. Thrower and LooseBolt throw on every Update, feeding the error display with repeated
 * exceptions.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Xunit;

public class PresentationTests : GameTest
{
	class Thrower : MonoBehaviour
	{
		void Update() { throw new InvalidOperationException("Bad wheel"); }
	}

	class LooseBolt : MonoBehaviour
	{
		void Update() { throw new NullReferenceException("Bolt on the right armrest"); }
	}

	[Fact]
	public void MenuButtonClickPlaysButtonSoundAndShowsPressedTexture()
	{
		// With SFX off, a click plays nothing. Once SFX is on, clicking Back plays the Button
		// clip, shows DownTexture three frames later, and has cleared it three frames after that.
		StartGame();
		AudioSource source = Dependencies.Get<AudioPlayer>().GetComponent<AudioSource>();
		AudioSettings.SfxEnabled = false;
		Click("Achievements");
		Assert.Null(source.lastOneShot);
		AudioSettings.SfxEnabled = true;
		Frames(30);
		Button3D back = Engine.ActiveComponents<Button3D>().First(b => b.ButtonText == "Back");
		Click("Back");
		Assert.Equal("Button", source.lastOneShot.name);
		Assert.Contains("Services plays one shot Button", Log);
		Frames(3);
		Assert.Same(back.DownTexture, back.BtnBg.material.mainTexture);
		Frames(3);
		Assert.Null(back.BtnBg.material.mainTexture);
	}

	[Fact]
	public void PlayAudioPlaysItsIdAfterDelayButNeverWoosh()
	{
		// A Woosh clip is registered, so its absence from the log shows it was skipped even though
		// its data exists. The delayed LevelComplete is silent after 20 frames and has played
		// after 40.
		StartGame();
		AudioPlayer player = Dependencies.Get<AudioPlayer>();
		AudioSource source = player.GetComponent<AudioSource>();
		player.SfxDatas.Add(new AudioPlayer.SfxData { Id = AudioPlayer.ID.Woosh, Clip = new AudioClip { name = "Woosh" } });
		new GameObject("w").AddComponent<PlayAudio>().Id = AudioPlayer.ID.Woosh;
		PlayAudio play = new GameObject("p").AddComponent<PlayAudio>();
		play.Id = AudioPlayer.ID.LevelComplete;
		play.Delay = 0.5f;
		Frames(20);
		Assert.Null(source.lastOneShot);
		Frames(20);
		Assert.Equal("LevelComplete", source.lastOneShot.name);
		Assert.DoesNotContain("one shot Woosh", Log);
	}

	/// <summary>
	/// Adds an AudioSource on a new named child of the parent; the name shows in the log line,
	/// telling which source played.
	/// </summary>
	static AudioSource Source(string name, GameObject parent)
	{
		GameObject go = new GameObject(name);
		go.transform.parent = parent.transform;
		return go.AddComponent<AudioSource>();
	}

	[Fact]
	public void CollisionSoundChoosesUpDownOrSideByContactAndScalesVolume()
	{
		GameObject go = new GameObject("Chair");
		go.transform.localPosition = new Vector3(5, 1, 0);
		CollisionSoundExtra sound = go.AddComponent<CollisionSoundExtra>();
		sound.audioSourceUp = Source("Up", go);
		sound.audioSourceSide = Source("Side", go);
		sound.audioSourceDown = new List<AudioSource> { Source("Down", go), Source("Down", go) };
		Frames(1);
		// Sends one collision with the given downward speed and two contacts 0.2 apart starting at
		// (x,y), and returns only the log text written during that call.
		Func<float, float, float, string> hit = (speed, x, y) => {
			int before = Log.Length;
			Collision c = new Collision {
				relativeVelocity = new Vector3(0, -speed, 0),
				contacts = new[] { new ContactPoint { point = new Vector3(x, y, 0) }, new ContactPoint { point = new Vector3(x, y + 0.2f, 0) } }
			};
			go.SendMessage("OnCollisionEnter", c);
			return Log.Substring(before);
		};
		// With the chair at (5,1), speed 1.5 is too soft to play; 3 plays at volume 0.5 and 10 at
		// volume 1. A contact above the chair picks Up, one below picks Down, and one off to the
		// side picks Side. Turning the chair 180 degrees about z makes the upper contact pick
		// Down, and disabling SFX silences it.
		Assert.DoesNotContain("plays", hit(1.5f, 5, 2));
		Assert.Contains("Up plays no clip at volume 0.5", hit(3, 5, 2));
		Assert.Contains("Down plays no clip at volume 1", hit(10, 5, 0));
		Assert.Contains("Side plays no clip at volume 0.5", hit(3, 6, 1.1f));
		go.transform.localRotation = Quaternion.Euler(0, 0, 180);
		Assert.Contains("Down plays", hit(3, 5, 2));
		AudioSettings.SfxEnabled = false;
		Assert.DoesNotContain("plays", hit(3, 5, 2));
	}

	[Fact]
	public void SlideInWaitsDelayEasesOutAndRaisesDoneThenSlidesOutAndIsDestroyed()
	{
		// With a 0.5 s delay the object sits at From (-2) after 20 frames, is mid-ease after 45
		// and reaches To after 65, raising Done once. Sliding out with DestroyWhenDone raises Done
		// a second time and destroys the object.
		GameObject go = new GameObject("s");
		go.transform.localPosition = new Vector3(3, 5, 1);
		SlideInOut slide = go.AddComponent<SlideInOut>();
		slide.Axis = Holoville.HOTween.Axis.Y;
		slide.From = -2;
		slide.To = 0;
		slide.Delay = 0.5f;
		int done = 0;
		slide.Done += () => done++;
		Frames(20);
		Assert.Equal(new Vector3(3, -2, 1), go.transform.localPosition);
		Frames(25);
		Assert.InRange(go.transform.localPosition.y, -1f, -0.1f);
		Frames(20);
		Assert.Equal(new Vector3(3, 0, 1), go.transform.localPosition);
		Assert.Equal(1, done);
		Assert.True(go);
		slide.DestroyWhenDone = true;
		slide.StartAnim(Anim.InOut.Out);
		Frames(10);
		Assert.InRange(go.transform.localPosition.y, -0.2f, -0.01f);
		Frames(25);
		Assert.Equal(2, done);
		Assert.False(go);
	}

	[Fact]
	public void AutoAnimOutHandsOverToOverrideWhichFadesOutAfterDelayAndDestroys()
	{
		// The panel scales in, and AutoAnimOut hands its exit to the fade override. The fade stays
		// opaque through its 1 s DelayOut, then fades and destroys its own object while the panel
		// remains.
		GameObject panel = new GameObject("panel");
		ScaleInOut scale = panel.AddComponent<ScaleInOut>();
		scale.To = Vector3.one;
		scale.AutoAnimOut = true;
		scale.DestroyWhenDone = true;
		GameObject faded = new GameObject("fade");
		Material material = faded.AddComponent<MeshRenderer>().material;
		FadeInOut fade = faded.AddComponent<FadeInOut>();
		fade.TriggerOnStart = false;
		fade.DestroyWhenDone = true;
		fade.DelayOut = 1f;
		scale.AnimOutOverride = fade;
		// A FadeInOut with default settings fades in at start, as its partly transparent alpha
		// after one frame shows.
		GameObject shown = new GameObject("shown");
		Material shownMaterial = shown.AddComponent<MeshRenderer>().material;
		shown.AddComponent<FadeInOut>();
		Frames(1);
		Assert.InRange(shownMaterial.color.a, 0.01f, 0.5f);
		Assert.True(panel.transform.localScale.x < 0.5f);
		Frames(34);
		Assert.Equal(Vector3.one, panel.transform.localScale);
		Assert.Equal(1f, shownMaterial.color.a);
		Assert.Equal(1f, material.color.a);
		Frames(50);
		Assert.Equal(1f, material.color.a);
		Frames(45);
		Assert.Equal(0f, material.color.a);
		Assert.True(panel);
		Assert.False(faded);
	}

	[Fact]
	public void ErrorShowsWrappedOnScreenOnceAndIsReported()
	{
		StartGame();
		for (int i = 0; i < 2; i++) {
			// Two identical long errors are shown once, wrapped to lines of at most 70 characters
			// and at most 320 in all, and reported once.
			Debug.LogError("Brake failed " + new string('x', 80));
		}
		Frames(1);
		string[] shown = Texts().Where(t => t.Contains("Brake failed")).ToArray();
		Assert.Single(shown);
		Assert.All(shown[0].Split('\n'), line => Assert.True(line.Length <= 70, line));
		Assert.True(shown[0].Length <= 320);
		Assert.Single(Log.Split('\n').Where(l => l.StartsWith("GoogleAnalytics event: Exception, Brake failed")));
	}

	[Fact]
	public void SameExceptionFromUpdateOnSeveralFramesIsShownAndReportedOnce()
	{
		StartGame();
		GameObject bolt = new GameObject("bolt");
		bolt.AddComponent<LooseBolt>();
		// The bolt throws on three frames before it is destroyed, yet the exception is shown once
		// and reported once.
		Frames(3);
		UnityEngine.Object.Destroy(bolt);
		Frames(500);
		Assert.Single(Texts(), t => t.Contains("Bolt on the right armrest"));
		Assert.Single(Log.Split('\n'), l => l.StartsWith("GoogleAnalytics event: Exception, NullReferenceException: Bolt"));
	}

	[Fact]
	public void ExceptionInUpdateWaitsUntilTheFirstErrorHasBeenShownSevenSeconds()
	{
		StartGame();
		// The first error is still on screen when the Thrower starts. Its exception is reported at
		// once but shown only after the first error has been up about seven seconds, and then both
		// texts appear.
		Debug.LogError("First");
		Frames(60);
		new GameObject("t").AddComponent<Thrower>();
		Frames(60);
		Assert.Contains("GoogleAnalytics event: Exception, InvalidOperationException: Bad wheel", Log);
		Assert.DoesNotContain(Texts(), t => t.Contains("Bad wheel"));
		Frames(320);
		Assert.Single(Texts(), t => t.Contains("Bad wheel"));
		Assert.Single(Texts(), t => t.Contains("First"));
	}
}
