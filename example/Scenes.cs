// The example host's scenes: the objects, components, fields and prefabs that the game's scripts look up or bind. Art is blank.
using System.Collections.Generic;
using Achievements;
using UnityEngine;

public static class Scenes
{
	/// <summary>
	/// BuildMenu indexes this by each AchievementData.ID's integer value, so entry k must describe
	/// the ID whose value is k; an ID whose value is 16 or more would throw
	/// IndexOutOfRangeException there.
	/// </summary>
	static readonly string[] Descriptions = {
		"Fall flat on your face", "Bronze on 10 levels", "Silver on 10 levels", "Gold on 10 levels",
		"Fall into the water", "Fall off the world", "Complete every level", "Gold on every level",
		"Complete 2 levels", "Tip over", "Finish a level within 5 seconds", "Go really fast",
		"Find the bunny", "Find the koala", "Find the pallet", "Find the giraffe"
	};

	/// <summary>Registers "Menu"; the levels are registered once the menu's LevelConfig knows their names.</summary>
	public static void Register()
	{
		// Host.Start calls this before loading Menu and calls RegisterLevels only after Menu's
		// first frame.
		Engine.RegisterScene("Menu", BuildMenu);
	}

	public static void RegisterLevels()
	{
		// Dependencies.Get logs a warning and returns null when no LevelConfig is registered, and
		// reading Levels then throws, so this needs the Menu scene to have run.
		foreach (LevelData level in Dependencies.Get<LevelConfig>().Levels) {
			// Every level gets the same BuildLevel layout; only its scene name differs.
			Engine.RegisterScene(level.SceneName, BuildLevel);
		}
	}

	/// <summary>
	/// localPosition is set after the parent, so x, y and z are offsets from the parent, or world
	/// coordinates for a root object.
	/// </summary>
	static GameObject Obj(string name, Transform parent = null, float x = 0, float y = 0, float z = 0)
	{
		GameObject go = new GameObject(name);
		if (parent != null) {
			go.transform.parent = parent;
		}
		go.transform.localPosition = new Vector3(x, y, z);
		return go;
	}

	static GameObject Prefab(string name)
	{
		// Callers add children and components to the returned object after this call.
		return Engine.MakePrefab(new GameObject(name));
	}

	/// <summary>
	/// The TextMesh goes on a new child named name at x, y in the parent's space, so the parent
	/// itself gets no text.
	/// </summary>
	static TextMesh Text(string name, Transform parent, string text = "", float x = 0, float y = 0)
	{
		TextMesh mesh = Obj(name, parent, x, y).AddComponent<TextMesh>();
		mesh.text = text;
		return mesh;
	}

	/// <summary>
	/// Host.Click matches a TextMesh's text and walks up to the first ancestor with a Collider, so
	/// the Collider added here is what makes the button clickable; the label goes to InitButtonText
	/// while the child TextMesh starts empty, so a click by text only finds the button once that
	/// text has reached the mesh.
	/// </summary>
	static Button3D Button(GameObject go, string text = "")
	{
		go.AddComponent<Collider>();
		go.AddComponent<MeshRenderer>();
		Button3D button = go.AddComponent<Button3D>();
		button.TextField = Text("Text", go.transform);
		button.BtnBg = go.GetComponent<MeshRenderer>();
		button.DownTexture = new Texture2D(1, 1);
		button.InitButtonText = text;
		return button;
	}

	static Button3D Button(string name, Transform parent, string text, float x = 0, float y = 0)
	{
		return Button(Obj(name, parent, x, y), text);
	}

	static void BuildMenu()
	{
		// Main.Awake keeps the first Services object across scene loads and destroys any later
		// copy whole, so loading Menu again doesn't duplicate these components.
		GameObject services = Obj("Services");
		services.AddComponent<Main>();
		services.AddComponent<Persistent>();

		LevelConfig config = services.AddComponent<LevelConfig>();
		config.LoadingScreenPrefab = Prefab("LoadingScreen");
		Text("Label", config.LoadingScreenPrefab.transform, "Loading...");
		config.BronzeColor = new Color(0.8f, 0.5f, 0.2f);
		config.SilverColor = new Color(0.75f, 0.75f, 0.75f);
		config.GoldColor = new Color(1f, 0.84f, 0f);

		AchievementsManager achievements = services.AddComponent<AchievementsManager>();
		achievements.AchievementConf = new List<AchievementData>();
		// Adds one entry per ID from FacePlant to FindTheGiraffe in enum order, each named after
		// its member, e.g. FacePlant, with the matching Descriptions entry.
		for (AchievementData.ID id = AchievementData.ID.FacePlant; id <= AchievementData.ID.FindTheGiraffe; id++) {
			achievements.AchievementConf.Add(new AchievementData { Id = id, Name = id.ToString(), Description = Descriptions[(int)id] });
		}
		achievements.AchievedPrefab = Prefab("AchievementPopup");
		Text("AchiName", achievements.AchievedPrefab.transform);
		achievements.AchievedPrefab.AddComponent<DelayedDestroy>().Delay = 3f;

		AudioPlayer audio = services.AddComponent<AudioPlayer>();
		audio.SfxDatas = new List<AudioPlayer.SfxData>();
		// Only these three sounds get clips, each an empty AudioClip named after its ID, e.g.
		// Button.
		foreach (AudioPlayer.ID id in new[] { AudioPlayer.ID.Button, AudioPlayer.ID.LevelComplete, AudioPlayer.ID.Achievement }) {
			audio.SfxDatas.Add(new AudioPlayer.SfxData { Id = id, Clip = new AudioClip { name = id.ToString() } });
		}
		services.AddComponent<UnityTracking>();
		ExceptionInformer informer = services.AddComponent<ExceptionInformer>();
		informer.ErrorPrefab = Prefab("Error");
		informer.ErrorPrefab.AddComponent<TextMesh>();
		GameObject music = Obj("Music", services.transform);
		music.AddComponent<AudioSource>().clip = new AudioClip { name = "Music" };
		music.AddComponent<MusicPlayer>();

		// With orthographicSize 2 the camera sees 2 units above and below its centre, so menu
		// items placed between y -1.5 and 1 stay in view.
		GameObject cam = Obj("Main Camera", null, 0, 0, -10);
		// Camera.main picks the first active camera with this tag.
		cam.tag = "MainCamera";
		cam.AddComponent<Camera>().orthographicSize = 2f;

		Menu menu = Obj("Menu").AddComponent<Menu>();
		menu.Parent = menu.transform;
		GameObject stats = Obj("Stats", menu.transform);
		menu.HideWhenSubScreen.Add(stats);
		menu.LevelsCompleted = Text("LevelsCompleted", stats.transform, "", -1f, 0.6f);
		menu.MedalsAchieved = Text("MedalsAchieved", stats.transform, "", -1f, 0.3f);
		menu.Achievements = Text("Achievements", stats.transform, "", -1f, 0f);
		menu.WaveStats = Text("WaveStats", stats.transform, "", 0f, -1.5f);
		menu.ButtonPrefab = Prefab("Button");
		// Turns the shared prefab into a button with an empty label.
		Button(menu.ButtonPrefab);

		menu.LevelSelectScreenPrefab = Prefab("LevelSelectScreen");
		GameObject levelButton = Prefab("LevelButton");
		Button(levelButton);
		levelButton.AddComponent<SlideInOut>().TriggerOnStart = false;
		Text("Time", levelButton.transform, "", 0f, -0.3f);
		Obj("BtnCover", levelButton.transform);
		Text("Current", levelButton.transform, "Current", 0f, 0.3f);
		Text("Medal", levelButton.transform, "", 0.3f, 0.3f);
		menu.LevelSelectScreenPrefab.AddComponent<LevelSelectScreen>().ButtonPrefab = levelButton;

		menu.AchievementScreenPrefab = Prefab("AchievementScreen");
		GameObject box = Prefab("AchievementBox");
		// AchievementScreen instantiates this box once per configured achievement and calls
		// AchievementBox.Show on it, so the prefab must carry that component.
		AchievementBox boxScript = box.AddComponent<AchievementBox>();
		boxScript.Title = Text("Title", box.transform, "", 0f, 0.2f);
		boxScript.Description = Text("Description", box.transform, "", 0f, 0f);
		boxScript.Progress = Obj("Progress", box.transform, 0f, -0.2f).transform;
		boxScript.AchievedElement = Text("Achieved", box.transform, "Achieved", 0.6f, 0.2f).transform;
		menu.AchievementScreenPrefab.AddComponent<AchievementScreen>().BoxPrefab = box;

		menu.OptionsScreenPrefab = Prefab("OptionsScreen");
		menu.OptionsScreenPrefab.AddComponent<OptionsScreen>().ButtonPrefab = menu.ButtonPrefab;

		menu.AboutScreenPrefab = Prefab("CreditsScreen");
		menu.AboutScreenPrefab.AddComponent<MeshRenderer>();
		menu.AboutScreenPrefab.AddComponent<FadeInOut>();
		Text("Title", menu.AboutScreenPrefab.transform, "Credits", 0f, 1f);
		GameObject link = Obj("Link", menu.AboutScreenPrefab.transform);
		// The Collider sits on the same object as the Website TextMesh, so Host.Click's walk up
		// stops at once: "click Website" presses this link.
		link.AddComponent<Collider>();
		link.AddComponent<TextMesh>().text = "Website";
		link.AddComponent<URLOnClick>().URL = "https://example.com/";
		link.AddComponent<TrackOnClick>().TrackingID = "CreditsWebsite";

		Button("QuitButton", null, "Quit", 2f, -1.5f).gameObject.AddComponent<QuitButton>();
		Button3D premium = Button("PremiumButton", null, "Premium", -2f, -1.5f);
		premium.gameObject.AddComponent<PremiumButton>();
		premium.gameObject.AddComponent<DisableForPremiumGame>();

		Obj("Social").AddComponent<WSocial>();
	}

	public static void BuildLevel()
	{
		GameObject ground = Obj("Ground", null, 0, -0.5f, 0);
		ground.transform.localScale = new Vector3(100f, 1f, 100f);
		Collider groundCollider = ground.AddComponent<Collider>();
		// One Skidmarks object is shared by both wheels.
		Skidmarks skidmarks = Obj("Skidmarks").AddComponent<Skidmarks>();

		GameObject player = Obj("Player");
		// Host.Enter looks the player up by this tag and returns false for every name when no
		// object carries it.
		player.tag = "Player";
		player.AddComponent<Collider>();
		Player playerScript = player.AddComponent<Player>();
		playerScript.centerOfMass = Obj("CenterOfMass", player.transform, 0, -0.2f, 0).transform;
		// Wheels sit 0.3 either side of the player and 0.2 below it; both share the ground
		// collider and the skid marks.
		playerScript.wheelLeft = Wheel("WheelLeft", player, Player.Wheels.Left, -0.3f, groundCollider, skidmarks);
		playerScript.wheelRight = Wheel("WheelRight", player, Player.Wheels.Right, 0.3f, groundCollider, skidmarks);
		// A mask of -1 has every bit set, so every layer counts.
		Obj("FacePlant", player.transform, 0, 0.8f, 0.3f).AddComponent<FacePlantTrigger>().Mask = -1;

		// Starts at the same (0, 2, -5) as PositionOffset, measured from the player at the origin.
		GameObject cam = Obj("Main Camera", null, 0, 2, -5);
		cam.tag = "MainCamera";
		cam.AddComponent<Camera>();
		GameCamera gameCamera = cam.AddComponent<GameCamera>();
		gameCamera.Follower = player.transform;
		gameCamera.LookAt = player.transform;
		gameCamera.PositionOffset = new Vector3(0, 2, -5);
		gameCamera.KeepAboveColliderMask = -1;

		Game game = Obj("Game").AddComponent<Game>();
		// The start pose sits half a unit up and is turned 90 degrees about the vertical axis.
		game.StartPos = Obj("Start", null, 0, 0.5f, 0).transform;
		game.StartPos.rotation = Quaternion.Euler(0, 90, 0);
		GameObject goal = Obj("Goal", null, 20f, 0.5f, 0);
		goal.transform.localScale = new Vector3(2f, 2f, 2f);
		// Host's "enter Goal" sends OnTriggerEnter to this object, which sets the flag of the
		// Trigger that Game holds as Goal.
		goal.AddComponent<Collider>().isTrigger = true;
		game.Goal = goal.AddComponent<Trigger>();
		GoalPresentation presentation = goal.AddComponent<GoalPresentation>();
		presentation.ActiveMaterial = new Material();
		presentation.MeshesToChangeMat = new List<MeshRenderer> { goal.AddComponent<MeshRenderer>() };
		// StopWatch and InputHandler register themselves with Dependencies in Awake, so scripts
		// find them by type rather than through this object.
		game.gameObject.AddComponent<StopWatch>();
		game.gameObject.AddComponent<InputHandler>();

		GameObject water = Obj("Water", null, 0, -5f, 0);
		water.transform.localScale = new Vector3(100f, 1f, 100f);
		// Water sits 5 units below the ground as a trigger marked as the water failure; "enter
		// Water" reaches FailCollider the same way.
		water.AddComponent<Collider>().isTrigger = true;
		water.AddComponent<FailCollider>().ColliderFailType = FailCollider.FailType.Water;

		BuildHUD();
	}

	/// <summary>
	/// The WheelCollider is set grounded at build time, with a hit on the ground collider at the
	/// wheel's world position at that moment and an upward normal.
	/// </summary>
	static PlayerWheel Wheel(string name, GameObject player, Player.Wheels side, float x, Collider ground, Skidmarks skidmarks)
	{
		GameObject go = Obj(name, player.transform, x, -0.2f, 0);
		PlayerWheel wheel = go.AddComponent<PlayerWheel>();
		wheel.Side = side;
		wheel.PlayerBody = player.GetComponent<Rigidbody>();
		wheel.Wheel = go.AddComponent<WheelCollider>();
		wheel.Wheel.isGrounded = true;
		wheel.Wheel.groundHit = new WheelHit { collider = ground, point = go.transform.position, normal = Vector3.up };
		GameObject model = Obj("Model", go.transform);
		wheel.WheelModel = model.transform;
		wheel.WheelColliderModel = model.AddComponent<MeshCollider>();
		wheel.skidmarks = skidmarks;
		return wheel;
	}

	static void BuildHUD()
	{
		// The HUD camera sits 100 units to the side of the level, away from its geometry;
		// orthographicSize 1 shows one unit above and below its centre.
		GameObject hudCamera = Obj("HUD Camera", null, 100f, 0, 0);
		hudCamera.tag = "HUDCamera";
		Camera cam = hudCamera.AddComponent<Camera>();
		cam.orthographicSize = 1f;

		HUD hud = Obj("HUD").AddComponent<HUD>();
		hud.HUDCamera = cam;
		// HUD elements hang under the HUD camera through this container, so they keep their place
		// relative to it.
		hud.HUDContainer = Obj("Container", hudCamera.transform).transform;
		hud.TimeText = Text("Time", Obj("TimePanel", hud.HUDContainer, 0, 0.9f, 0.4f).transform, "0:00");
		hud.BestTimeText = Text("Best", Obj("BestPanel", hud.HUDContainer, 0, 0.9f, 0.4f).transform);
		hud.MenuButton = Button("MenuButton", hud.HUDContainer, "Pause", -1.5f, 0.9f);
		hud.ButtonPrefab = Prefab("Button");
		Button(hud.ButtonPrefab);
		hud.InputWheelLeft = Obj("InputWheelLeft", hud.HUDContainer, 0, -0.8f, 0.4f).transform;
		hud.InputWheelRight = Obj("InputWheelRight", hud.HUDContainer, 0, -0.8f, 0.4f).transform;

		GameObject menuPrefab = Prefab("GameMenu");
		GameMenu gameMenu = menuPrefab.AddComponent<GameMenu>();
		gameMenu.Background = Obj("Background", menuPrefab.transform).transform;
		gameMenu.ResumeBtn = Button("Resume", menuPrefab.transform, "", 0, 0.5f);
		gameMenu.RestartBtn = Button("Restart", menuPrefab.transform, "", 0, 0f);
		gameMenu.MenuBtn = Button("MainMenu", menuPrefab.transform, "", 0, -0.5f);
		// The sound switch sits at x -1 and the music switch at x 1, both at y -1.
		gameMenu.SfxBtn = AudioSwitch("Sound", menuPrefab.transform, AudioButton.Type.Sfx, -1f);
		gameMenu.MusicBtn = AudioSwitch("Music", menuPrefab.transform, AudioButton.Type.Music, 1f);
		hud.GameMenuPrefab = menuPrefab;

		GameObject completePrefab = Prefab("LvlComplete");
		LvlComplete complete = completePrefab.AddComponent<LvlComplete>();
		Transform panel = Obj("Panel", completePrefab.transform).transform;
		ScaleInOut panelAnim = panel.gameObject.AddComponent<ScaleInOut>();
		panelAnim.To = Vector3.one;
		panelAnim.Duration = 0.3f;
		complete.TimeLbl = Text("Time", panel, "", 0, 0.8f);
		complete.BestTimeLbl = Text("Best", panel, "", 0, 0.6f);
		complete.MedalLbl = Text("Medal", panel, "", 0, 0.4f);
		complete.GoldTime = Text("GoldTime", panel, "", -0.5f, 0.2f);
		complete.SilverTime = Text("SilverTime", panel, "", 0f, 0.2f);
		complete.BronzeTime = Text("BronzeTime", panel, "", 0.5f, 0.2f);
		complete.NextBtn = Button("Next", panel, "Next", 0.8f, -0.5f);
		complete.RestartBtn = Button("Restart", panel, "Restart", 0f, -0.5f);
		complete.MenuBtn = Button("Menu", panel, "Menu", -0.8f, -0.5f);
		hud.LevelCompletePrefab = completePrefab;
	}

	static Button3D AudioSwitch(string text, Transform parent, AudioButton.Type type, float x)
	{
		// The label is the same text as the object's name, so "click Sound" or "click Music" can
		// reach the switch once that label shows in its TextMesh.
		Button3D button = Button(text, parent, text, x, -1f);
		AudioButton audioButton = button.gameObject.AddComponent<AudioButton>();
		audioButton.BtnType = type;
		audioButton.IconRenderer = Obj("Icon", button.transform).AddComponent<MeshRenderer>();
		audioButton.OnTexture = new Texture2D(1, 1);
		audioButton.OffTexture = new Texture2D(1, 1);
		SlideInOut slide = button.gameObject.AddComponent<SlideInOut>();
		slide.From = 5f;
		slide.To = x;
		return button;
	}
}
