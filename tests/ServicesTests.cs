/*
 * Tests outgoing web requests through a local fake HTTP proxy, plus analytics screen and event
 * logging, platform sign-in, store links, quitting, and objects that hide themselves by platform,
 * premium state or player progress.
 */
using System;
using System.Collections.Generic;
using System.Net;
using System.Net.Http;
using System.Net.Sockets;
using System.Text;
using System.Text.RegularExpressions;
using System.Threading;
using System.Threading.Tasks;
using UnityEngine;
using Xunit;

public class ServicesTests : GameTest
{
	/// <summary>
	/// Accepts one connection and reads header bytes up to the blank line. It then reads as many
	/// body bytes as Content-Length names (none if the header is absent), answers with the given
	/// status and text, and returns the raw head and body.
	/// </summary>
	static Tuple<string, byte[]> Serve(TcpListener l, int status, string text)
	{
		using (TcpClient c = l.AcceptTcpClient()) {
			NetworkStream s = c.GetStream();
			List<byte> h = new List<byte>();
			while (!Encoding.ASCII.GetString(h.ToArray()).EndsWith("\r\n\r\n")) {
				int b = s.ReadByte();
				if (b < 0) break;
				h.Add((byte)b);
			}
			string head = Encoding.ASCII.GetString(h.ToArray());
			Match m = Regex.Match(head, @"Content-Length: (\d+)", RegexOptions.IgnoreCase);
			byte[] body = new byte[m.Success ? int.Parse(m.Groups[1].Value) : 0];
			for (int n = 0; n < body.Length;) n += s.Read(body, n, body.Length - n);
			s.Write(Encoding.ASCII.GetBytes("HTTP/1.1 " + status + " Status\r\nContent-Length: " + text.Length + "\r\nConnection: close\r\n\r\n" + text));
			return Tuple.Create(head, body);
		}
	}

	Tuple<string, byte[]> Proxy(int status, string text, Action act, Func<bool> done)
	{
		// Port 0 lets the system pick a free loopback port. Pointing HttpClient's default proxy at
		// it routes the game's requests to Serve, so the head carries the full target URL.
		TcpListener l = new TcpListener(IPAddress.Loopback, 0);
		l.Start();
		IWebProxy old = HttpClient.DefaultProxy;
		HttpClient.DefaultProxy = new WebProxy("http://127.0.0.1:" + ((IPEndPoint)l.LocalEndpoint).Port);
		try {
			// The server runs on a worker task while frames are pumped with short sleeps, up to
			// 300 times, until done is true; the request must then arrive within 5 s. The old
			// proxy and the listener are restored in finally.
			Task<Tuple<string, byte[]>> t = Task.Run(() => Serve(l, status, text));
			act();
			for (int i = 0; i < 300 && !done(); i++) {
				Frames(1);
				Thread.Sleep(10);
			}
			Assert.True(t.Wait(5000), "no request");
			return t.Result;
		} finally {
			HttpClient.DefaultProxy = old;
			l.Stop();
		}
	}

	[Fact]
	public void LogRemotelyPostsDeviceDataAndMessage()
	{
		RemoteLogging logger = new GameObject("log").AddComponent<RemoteLogging>();
		WWW www = null;
		var r = Proxy(200, "ok", () => www = logger.LogRemotely("boom"), () => www.isDone);
		Assert.StartsWith("POST http://logs.example/http/log.php?type=error&productID=extreme_wheelchairing ", r.Item1);
		// The posted body is decoded as UTF-16 and holds name=value lines.
		string body = Encoding.Unicode.GetString(r.Item2);
		Assert.Contains("deviceModel=" + SystemInfo.deviceModel + "\n", body);
		Assert.Contains("graphicsMemorySize=0\n", body);
		Assert.Contains("graphicsPixelFillrate=-1\n", body);
		Assert.Contains("message=boom\n", body);
	}

	[Fact]
	public void TrackingLogsAnswerOrError()
	{
		FenladexTracking tracking = new GameObject("t").AddComponent<FenladexTracking>();
		// A 200 answer logs the result text; a 500 answer logs an error carrying the status.
		var r = Proxy(200, "fine", () => tracking.track("x", "app"), () => Log.Contains("WWW "));
		Assert.StartsWith("GET http://tracking.example/http/tracking.php?id=app_Android_x ", r.Item1);
		Assert.Contains("WWW result: fine", Log);
		Proxy(500, "bad", () => tracking.track("x", "app"), () => Log.Contains("WWW Error"));
		Assert.Contains("WWW Error: 500", Log);
	}

	[Fact]
	public void ScreensReportToAnalytics()
	{
		StartGame();
		Assert.Contains("GoogleAnalytics screen: MainMenu", Log);
		Assert.Contains("UnityAnalytics event: screen {screen=MainMenu}", Log);
		EnterLevel(0);
		Dependencies.Get<LevelConfig>().RestartLevel();
		Frames(4);
		// Restarting the level reports the start screen again, but the level-started event only
		// once.
		Assert.Equal(2, Regex.Matches(Log, "GoogleAnalytics screen: LevelStart_0").Count);
		Assert.Equal(2, Regex.Matches(Log, @"event: screen \{screen=LevelStart0\}").Count);
		Assert.Single(Regex.Matches(Log, @"event: level \{level=Level_0, type=Started\}"));
	}

	/// <summary>
	/// Switches to the iPhone platform and reloads the menu for one frame, which is where sign-in
	/// happens in these tests.
	/// </summary>
	static void IPhoneMenu()
	{
		Application.platform = RuntimePlatform.IPhonePlayer;
		Application.LoadLevel("Menu");
		Frames(1);
	}

	[Fact]
	public void SocialSignsInOnIPhoneAndReportsAchievements()
	{
		// On the default platform no sign-in happens and no progress is reported. After switching,
		// completing a level reports progress 100.
		StartGame();
		EnterLevel(0);
		Frames(70);
		Host.Enter("Goal");
		Frames(90);
		Assert.False(Social.localUser.authenticated);
		Assert.DoesNotContain("Social progress", Log);
		IPhoneMenu();
		Assert.True(Social.localUser.authenticated);
		EnterLevel(1);
		Frames(70);
		Host.Enter("Goal");
		Frames(90);
		Assert.Contains("Social progress: grp.Progress 100", Log);
	}

	[Fact]
	public void SocialFailureIsRememberedAndStopsSignIn()
	{
		StartGame();
		Persistent persistent = Dependencies.Get<Persistent>();
		// A failed auth callback stores socialFail, and the iPhone menu then no longer signs in.
		Named("Social").SendMessage("onAuth", false);
		Assert.True(persistent.HasKey("socialFail"));
		IPhoneMenu();
		Assert.False(Social.localUser.authenticated);
	}

	[Fact]
	public void PremiumOpensStorePageAndQuitQuitsOnce()
	{
		StartGame();
		// Premium opens a different store page for each platform. Two Quit clicks request quitting
		// and report the quit screen once.
		Click("Premium");
		Assert.Contains("Application.OpenURL: https://play.google.com/store/apps/details?id=YOUR_PACKAGE_ID", Log);
		Application.platform = RuntimePlatform.IPhonePlayer;
		Click("Premium");
		Assert.Contains("Application.OpenURL: http://itunes.apple.com/app/idYOUR_APP_ID", Log);
		Application.platform = RuntimePlatform.LinuxPlayer;
		Click("Premium");
		Assert.Contains("Application.OpenURL: http://premium-game.example/?ref=game", Log);
		Click("Quit");
		Click("Quit");
		Frames(3);
		Assert.True(Engine.QuitRequested);
		Assert.Single(Regex.Matches(Log, "screen: QuitButton"));
	}

	/// <summary>
	/// Creates an object with one component, lets the caller configure it, and runs a frame so the
	/// component acts before the check.
	/// </summary>
	static GameObject With<T>(Action<T> set = null) where T : Component
	{
		GameObject go = new GameObject("x");
		T c = go.AddComponent<T>();
		if (set != null) set(c);
		Frames(1);
		return go;
	}

	[Fact]
	public void DisablersHideTheirObject()
	{
		StartGame();
		// For a new player DisableForNewPlayers hides its object, and after ten saved times it
		// stays visible. Of the platform disablers, the Android one hides its object and the
		// iPhone one does not.
		Assert.False(With<DisableForNewPlayers>().activeSelf);
		Assert.False(With<DisableForPlatform>(d => d.Platform = RuntimePlatform.Android).activeSelf);
		Assert.True(With<DisableForPlatform>(d => d.Platform = RuntimePlatform.IPhonePlayer).activeSelf);
		Assert.True(With<DisableForPremiumGame>().activeSelf);
		StartWithTimes(10);
		Assert.True(With<DisableForNewPlayers>().activeSelf);
	}
}
