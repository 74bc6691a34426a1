/*
 * Exercises scene components (moving platforms, decorations, camera followers, rider animation,
 * screen helpers, water quality, touch input) and generic helpers (event dispatcher, pool, grid,
 * texture fills, enum map, futures). Each test builds its objects in code, steps frames through
 * the GameTest base and checks positions, flags and values. Only the water test calls StartGame;
 * the rest run without a started game. The small static helpers create positioned objects, compare
 * vectors within 0.1, and build straight-line curves that the platforms and animators use as
 * linear easing.
 */
using System;
using System.Collections.Generic;
using fenladex;
using fenladex.future;
using UnityEngine;
using Xunit;

public class PartsTests : GameTest
{
	/// <summary>
	/// Creates a bare GameObject at the given world position; omitted coordinates default to zero.
	/// </summary>
	static GameObject Go(string name, float x = 0, float y = 0, float z = 0)
	{
		GameObject go = new GameObject(name);
		go.transform.position = new Vector3(x, y, z);
		return go;
	}

	/// <summary>
	/// Passes when the two vectors are less than 0.1 apart, so positions reached by stepping frames
	/// need not match exactly; the message shows both values.
	/// </summary>
	static void Near(Vector3 expected, Vector3 actual)
	{
		Assert.True((expected - actual).magnitude < 0.1f, expected + " != " + actual);
	}

	/// <summary>
	/// Two-key curve from (0,0) to (1,end); Line(1) is the identity ramp used here as linear
	/// easing.
	/// </summary>
	static AnimationCurve Line(float end) { return new AnimationCurve(new Keyframe(0, 0), new Keyframe(1, end)); }

	[Fact]
	public void MovingPartsMoveAndAlign()
	{
		// The escalator sits at x=10 with a spline from the origin to x=2 and one-unit steps.
		// After 30 frames the steps are expected at 10.5 and 11.5, and after 66 more the second
		// step is at 10.6.
		GameObject escalator = Go("Escalator", 10);
		Escalator esc = escalator.AddComponent<Escalator>();
		esc.StepPrefab = Go("Step");
		esc.StepPrefab.AddComponent<Rigidbody>();
		esc.StepSize = Vector3.right;
		esc.Spline = new List<Transform> { Go("A").transform, Go("B", 2).transform };
		// The path is relative to the platform's start at (0,5,0), so its points are (0,5,0),
		// (1,5,0) and (1,6,0). With speed 1, linear easing and no idle, it is expected halfway
		// along the first leg, then on the second leg at y 5.57, then on the first leg again at x
		// 0.55.
		GameObject moving = Go("Moving", 0, 5);
		moving.AddComponent<Rigidbody>();
		PlatformMoving move = moving.AddComponent<PlatformMoving>();
		move.EaseCurve = Line(1);
		move.Path = new List<Vector3> { Vector3.zero, Vector3.right, new Vector3(1, 1, 0) };
		move.MoveSpeed = 1;
		move.IdleDuration = 0;
		move.PathRelativeToTransform = true;
		// With linear easing the rotating platform's up vector is expected to point left, then
		// down, then right, a quarter turn apart at each check.
		PlatformRotating rot = Go("Rotating").AddComponent<PlatformRotating>();
		rot.EaseCurve = Line(1);
		// The seat is a child collider of the chair, whose Rigidbody is on the parent; the back
		// has its own body and is turned 180 degrees about y. Both colliders are sent into the
		// field by message, as a trigger contact would be.
		GameObject field = Go("Field");
		field.AddComponent<AlignField>();
		GameObject chair = Go("Chair"), back = Go("Back"), seat = Go("Seat");
		seat.transform.parent = chair.transform;
		back.transform.rotation = Quaternion.Euler(0, 180, 0);
		Rigidbody chairBody = chair.AddComponent<Rigidbody>(), backBody = back.AddComponent<Rigidbody>();
		Collider seatCollider = seat.AddComponent<Collider>();
		field.SendMessage("OnTriggerEnter", seatCollider);
		field.SendMessage("OnTriggerEnter", back.AddComponent<Collider>());
		Frames(30);
		Rigidbody[] steps = escalator.GetComponentsInChildren<Rigidbody>();
		Near(new Vector3(10.5f, 0, 0), steps[0].position);
		Near(new Vector3(11.5f, 0, 0), steps[1].position);
		Near(new Vector3(0.5f, 5, 0), moving.transform.position);
		Near(Vector3.left, rot.transform.up);
		// Entering the field gives the chair a positive z velocity, while the reversed back gets
		// none.
		Assert.True(chairBody.velocity.z > 0);
		Assert.Equal(Vector3.zero, backBody.velocity);
		// After the seat leaves the field, the chair's velocity is captured and must stay
		// unchanged through the next 66 frames.
		field.SendMessage("OnTriggerExit", seatCollider);
		Vector3 left = chairBody.velocity;
		Frames(66);
		Near(new Vector3(10.6f, 0, 0), steps[1].position);
		Near(new Vector3(1, 5.57f, 0), moving.transform.position);
		Near(Vector3.down, rot.transform.up);
		Assert.Equal(left, chairBody.velocity);
		Frames(114);
		Near(Vector3.right, rot.transform.up);
		Near(new Vector3(0.55f, 5, 0), moving.transform.position);
	}

	[Fact]
	public void DecorationAnimates()
	{
		// The CurveAnimator starts at x=1 and its X curve ramps to 2; after 90 frames in all the
		// object is expected at x=2.
		CurveAnimator curve = Go("Curve", 1).AddComponent<CurveAnimator>();
		curve.Movement.Animate = true;
		curve.Movement.X = Line(2);
		// A 2x2 sheet with 4 frames. The mesh uvs (0,0)-(1,1) are expected to be rescaled to one
		// quarter cell, first (0.5,0.5)-(1,1), then with a uv[0] of (0.5,0) two frames later.
		// After the last frame the component is disabled.
		SpriteSheetAnimation sheet = Go("Sheet").AddComponent<SpriteSheetAnimation>();
		sheet.GetComponent<MeshFilter>().mesh.uv = new[] { Vector2.zero, Vector2.one };
		sheet.SheetWidth = sheet.SheetHeight = 2;
		sheet.NumFrames = 4;
		SmoothIdleAnim idle = Go("Idle").AddComponent<SmoothIdleAnim>();
		WaveController wave = Go("Wave").AddComponent<WaveController>();
		// The wave material's _AnimationTime is expected to read 1 after the first frame and 0 two
		// frames later.
		wave.WaveTextAnimRange = new Vector2(0, 2);
		Frames(1);
		Assert.Equal(new[] { new Vector2(0.5f, 0.5f), Vector2.one }, sheet.GetComponent<MeshFilter>().mesh.uv);
		Assert.Equal(1, wave.renderer.material.GetFloat("_AnimationTime"));
		Frames(2);
		Assert.Equal(new Vector2(0.5f, 0), sheet.GetComponent<MeshFilter>().mesh.uv[0]);
		Assert.Equal(0, wave.renderer.material.GetFloat("_AnimationTime"));
		Frames(1);
		Assert.False(sheet.enabled);
		Frames(86);
		Near(new Vector3(2, 0, 0), curve.transform.position);
		// The idle animation only has to have moved the object a small distance from the origin,
		// between 0.05 and 0.45.
		Assert.InRange(idle.transform.position.magnitude, 0.05f, 0.45f);
	}

	[Fact]
	public void DecorationSetsUpAndTimesOut()
	{
		// All the decoration parts share one object, so the MeshRenderer read later is the one
		// they configure. It ends hidden, with render queue 4005 (the Foreground order plus
		// OrderAdd 5) and a red material.
		GameObject deco = Go("Deco");
		deco.AddComponent<HideAfterStart>();
		SetRenderQueue queue = deco.AddComponent<SetRenderQueue>();
		queue.Order = SetRenderQueue.RenderQueue.Foreground;
		queue.OrderAdd = 5;
		deco.AddComponent<MaterialColorSet>().SetColor = Color.red;
		DelayedEnable delayed = deco.AddComponent<DelayedEnable>();
		Volume later = deco.AddComponent<Volume>();
		// The Volume stays disabled until the 0.5 delay has passed: it is still off after 20
		// frames and on after 35. The DelayedDestroy object is alive after 20 frames and gone
		// after 35.
		delayed.DelayedBehaviour = later;
		delayed.Delay = 0.5f;
		GameObject gone = Go("Gone");
		gone.AddComponent<DelayedDestroy>().Delay = 0.5f;
		Frames(20);
		MeshRenderer r = deco.GetComponent<MeshRenderer>();
		Assert.False(r.enabled);
		Assert.Equal(4005, r.material.renderQueue);
		Assert.Equal(Color.red, r.material.color);
		Assert.False(later.enabled);
		// Assert.True on a GameObject relies on UnityEngine.Object's implicit bool conversion,
		// which turns false once the object is destroyed.
		Assert.True(gone);
		Frames(15);
		Assert.True(later.enabled);
		Assert.False(gone);
	}

	[Fact]
	public void CameraAndFollowersTrackTheirTarget()
	{
		Transform target = Go("Target", 3, 1).transform;
		target.rotation = Quaternion.Euler(-30, 90, 0);
		GameObject ground = Go("Ground", -2);
		ground.transform.localScale = new Vector3(2, 6, 2);
		ground.AddComponent<Collider>();
		GameCamera cam = Go("Cam").AddComponent<GameCamera>();
		cam.Follower = cam.LookAt = target;
		cam.PositionOffset = new Vector3(0, 1, -5);
		cam.KeepAboveColliderMask = 1;
		Follower follow = Go("Follow").AddComponent<Follower>();
		follow.target = target;
		follow.followPosition = follow.followRotation = true;
		follow.positionOffset = Vector3.up;
		LookAt look = Go("Look").AddComponent<LookAt>();
		look.Target = target;
		look.Reverse = true;
		LookDirection dir = Go("Dir").AddComponent<LookDirection>();
		dir.RotParent = target;
		AvoidObjectOverlap avoid = Go("Avoid", 3).AddComponent<AvoidObjectOverlap>();
		avoid.Other = target.gameObject;
		SimpleAnchor anchor = Go("Anchor").AddComponent<SimpleAnchor>();
		anchor.Horizontal = SimpleAnchor.Align.Max;
		anchor.Offset = new Vector3(-1, 1, 0);
		anchor.CameraOverride = Go("Gui", 0, 0, -10).AddComponent<Camera>();
		Frames(2);
		// The Follower is expected at (3,1,0) plus the up offset, which is (3,2,0), facing the
		// target's forward. LookAt with Reverse faces away from the target, so from the origin its
		// forward is -(3,1,0) normalized. LookDirection takes only the 90-degree heading of its
		// RotParent, without the -30 pitch. AvoidObjectOverlap starts at x=3, on top of the
		// target, and is expected to be pushed to x=-7.
		Near(new Vector3(-2, 5, 0), cam.transform.position);
		Near(new Vector3(5, -4, 0).normalized, cam.transform.forward);
		Near(new Vector3(3, 2, 0), follow.transform.position);
		Near(target.forward, follow.transform.forward);
		Near(-new Vector3(3, 1, 0).normalized, look.transform.forward);
		Near(Vector3.right, dir.transform.forward);
		Near(new Vector3(-7, 0, 0), avoid.transform.position);
		// The anchor is aligned right with Offset (-1,1,0) and is expected at x = 5*16/9 - 1 and y
		// = -4. It is disabled once placed.
		Near(new Vector3(5f * 16 / 9 - 1, -4, 0), anchor.transform.position);
		Assert.False(anchor.enabled);
	}

	[Fact]
	public void RiderFollowsSpineAndChair()
	{
		// The spine bones start at 20 degrees about x and 50 about z; spineAngleX reads back 20,
		// while spineAngleZ settles at 30.
		SpineController spine = Go("Spine").AddComponent<SpineController>();
		spine.spineX = Go("X").transform;
		spine.spineX.localRotation = Quaternion.Euler(20, 0, 0);
		spine.spineZ = Go("Z").transform;
		spine.spineZ.localRotation = Quaternion.Euler(0, 0, 50);
		// The head maps axes across: fromX takes the spine's z angle and fromZ its x angle. Angles
		// 20 and 30 therefore give Euler(30,0,20), with y left out.
		CustomRotationFollower head = Go("Head").AddComponent<CustomRotationFollower>();
		head.target = spine;
		head.fromX = CustomRotationFollower.axis.z;
		head.fromY = CustomRotationFollower.axis.none;
		head.fromZ = CustomRotationFollower.axis.x;
		BackpackFollower pack = Go("Pack", 0, 1).AddComponent<BackpackFollower>();
		pack.target = spine;
		pack.Scales = new Vector2(0.02f, 0.01f);
		CharacterController rider = Go("Rider").AddComponent<CharacterController>();
		// The chair moves at 3 along x and spins at 10 about y. After 40 frames the first spine
		// bone is expected at yaw 49.5 and the last at 229.5, 180 degrees apart.
		rider.wheelchairBody = Go("Chair").AddComponent<Rigidbody>();
		rider.wheelchairBody.velocity = new Vector3(3, 0, 0);
		rider.wheelchairBody.angularVelocity = new Vector3(0, 10, 0);
		rider.spine = new List<Transform> { Go("S0").transform, Go("S1").transform, Go("S2").transform };
		Frames(40);
		Assert.Equal(20, spine.spineAngleX, 1);
		Assert.Equal(30, spine.spineAngleZ, 1);
		Near(Quaternion.Euler(30, 0, 20) * Vector3.up, head.transform.up);
		Near(new Vector3(0, 1.2f, 0.2f), pack.transform.position);
		Near(Quaternion.Euler(0, 49.5f, 0) * Vector3.forward, rider.spine[0].forward);
		Near(Quaternion.Euler(0, 229.5f, 0) * Vector3.forward, rider.spine[2].forward);
	}

	[Fact]
	public void ScreenHelpersSizeAndShadowText()
	{
		GameObject icon = Go("Icon");
		// A 100x50 inset must become a scale whose on-screen width is twice its height, matching
		// the inset's 2:1 shape. At 16:9 that gives x = 0.1*9/16 and y = 0.05.
		icon.AddComponent<GUITexture>().pixelInset = new Rect(0, 0, 100, 50);
		icon.AddComponent<DPIGUITexture>();
		Font font = new Font();
		GameObject title = Go("Title");
		title.AddComponent<GUIText>();
		TextWithShadow shadowed = title.AddComponent<TextWithShadow>();
		shadowed.shadowFont = font;
		GUIText label = Go("Label").AddComponent<GUIText>();
		// MakeShadows returns one shadow per label, parented to the label, offset by (2,-2) and
		// using the given font. TextWithShadow adds the same kind of shadow as a child, and
		// setText writes the text to both.
		GUIText copy = AssemblyCSharp.ShadowHelper.MakeShadows(new List<GUIText> { label }, font)[0];
		HUDFPS fps = Go("FPS").AddComponent<HUDFPS>();
		GUIText fpsText = fps.GuiTextfield = Go("FPSText").AddComponent<GUIText>();
		// Each FPS reading here covers 0.5 s. Two 0.25 s frames give 2/0.5 = "4.0" in red, and 32
		// frames of 1/64 s give 32/0.5 = "64.0" in green.
		Engine.Frame(0.25f);
		Engine.Frame(0.25f);
		Assert.Equal("4.0", fpsText.text);
		Assert.Equal(Color.red, fpsText.material.color);
		for (int i = 0; i < 32; i++) {
			Engine.Frame(1 / 64f);
		}
		Assert.Equal("64.0", fpsText.text);
		Assert.Equal(Color.green, fpsText.material.color);
		Near(new Vector3(0.1f * 9 / 16, 0.05f, 1), icon.transform.localScale);
		Assert.Equal(2, icon.transform.localScale.x * Screen.width / (icon.transform.localScale.y * Screen.height), 3);
		shadowed.setText("Go");
		GUIText[] texts = title.GetComponentsInChildren<GUIText>();
		Assert.Equal(2, texts.Length);
		Assert.All(texts, t => Assert.Equal("Go", t.text));
		Assert.Equal(new Vector2(2, -2), texts[1].pixelOffset);
		Assert.Same(label.transform, copy.transform.parent);
		Assert.Equal(new Vector2(2, -2), copy.pixelOffset);
		Assert.Same(font, copy.font);
	}

	[Fact]
	public void WaterTurnsSimpleOnSlowFramesAndStaysSo()
	{
		StartGame();
		// Adding WaterLOD provides a Water component. At a steady 60 FPS the water stays
		// Refractive, and 30 frames of 0.1 s switch it to Simple. After quitting and starting
		// again, new water is Simple from its first frame, so the choice carries over.
		Water water = Go("Water").AddComponent<WaterLOD>().GetComponent<Water>();
		Frames(200);
		Assert.Contains("AVG FPS: 60", Log);
		Assert.Equal(Water.WaterMode.Refractive, water.m_WaterMode);
		for (int i = 0; i < 30; i++) {
			Engine.Frame(0.1f);
		}
		Assert.Equal(Water.WaterMode.Simple, water.m_WaterMode);
		Engine.Quit();
		StartGame();
		water = Go("Water").AddComponent<WaterLOD>().GetComponent<Water>();
		Frames(1);
		Assert.Equal(Water.WaterMode.Simple, water.m_WaterMode);
	}

	/// <summary>
	/// Replaces the whole touch list and runs one frame with it.
	/// </summary>
	static void Touch(params Touch[] touches)
	{
		Input.touches = touches;
		Frames(1);
	}

	/// <summary>
	/// Builds one touch from a finger id, a screen position and a phase.
	/// </summary>
	static Touch At(int id, float x, float y, TouchPhase phase)
	{
		return new Touch { fingerId = id, position = new Vector2(x, y), phase = phase };
	}

	[Fact]
	public void JoystickFollowsTheTouchThatStartedOnIt()
	{
		GameObject pad = Go("Pad", 0, 0, 10);
		pad.transform.localScale = new Vector3(2, 2, 2);
		TouchJoystick stick = pad.AddComponent<TouchJoystick>();
		stick.InputCollider = pad.AddComponent<Collider>();
		stick.GuiCamera = Go("GuiCam").AddComponent<Camera>();
		stick.Stick = Go("Stick");
		// Finger 0 begins on the pad and drives it: x 676 gives a stick position of 0.5 to the
		// right and x 856 a full unit. The stick still reads finger 0 while finger 1 begins
		// elsewhere.
		Touch(At(0, 676, 360, TouchPhase.Began));
		Near(new Vector3(0.5f, 0, 0), stick.Position);
		Near(new Vector3(0.5f, 0, 10), stick.Stick.transform.position);
		Touch(At(0, 856, 360, TouchPhase.Moved), At(1, 1000, 576, TouchPhase.Began));
		Near(Vector3.right, stick.Position);
		// After finger 0 ends, a later Moved touch with the same id does not recapture the pad;
		// the position returns to zero and the knob to the pad's centre.
		Touch(At(0, 856, 360, TouchPhase.Ended));
		Touch(At(0, 856, 360, TouchPhase.Moved));
		Assert.Equal(Vector2.zero, stick.Position);
		Near(new Vector3(0, 0, 10), stick.Stick.transform.position);
	}

	/// <summary>
	/// A minimal event and listener pair; each listener records the DispatchIndex it was handed.
	/// </summary>
	class Ping : MeventBase { }

	class Ear : IMeventListener<Ping>
	{
		public List<int> Heard = new List<int>();
		public void OnMevent(Ping m) { Heard.Add(m.DispatchIndex); }
	}

	enum Kind { A, B, C }

	class FontMap : ObjectMap<Kind, Font> { }

	[Fact]
	public void HelpersKeepAndHandOut()
	{
		Ear a = new Ear(), b = new Ear();
		// Adding a twice still delivers to it once. DispatchIndex follows listener order within a
		// dispatch: a gets 0 and b gets 1 the first time, and after a is removed b gets 0.
		MeventDispatcher<Ping> events = MeventDispatcher<Ping>.Instance;
		events.AddListener(a);
		events.AddListener(a);
		events.AddListener(b);
		events.DispatchMevent(new Ping());
		events.RemoveListener(a);
		events.DispatchMevent(new Ping());
		Assert.Equal(new[] { 0 }, a.Heard);
		Assert.Equal(new[] { 1, 0 }, b.Heard);
		GameObject shelf = Go("Shelf");
		// The pool holds two copies of the Ball prefab parented to the shelf, and Next hands them
		// out in turn, so the third call returns the first again. Filling a pool of a non-object
		// type such as int throws.
		ObjectPool<GameObject> pool = new ObjectPool<GameObject>(2);
		pool.FillWithPrefab(Go("Ball"), shelf.transform);
		GameObject first = pool.Next();
		Assert.Same(shelf.transform, first.transform.parent);
		Assert.NotSame(first, pool.Next());
		Assert.Same(first, pool.Next());
		Assert.Throws<Exception>(() => new ObjectPool<int>(1).FillWithPrefab(first, null));
		// A 2x3 grid: Valid accepts x from 0 to 1 and y from 0 to 2. Each cell holds several
		// values, so Remove takes out just one of them and Clear empties the cell.
		GridContainer<string> grid = new GridContainer<string>(2, 3);
		grid.Add(1, 2, "a");
		grid.Add(1, 2, "b");
		grid.Remove(1, 2, "a");
		Assert.Equal(new[] { "b" }, grid.Get(1, 2));
		grid.Clear(1, 2);
		Assert.Empty(grid.Get(1, 2));
		Assert.True(grid.Valid(1, 2));
		Assert.False(grid.Valid(2, 0) || grid.Valid(0, 3));
		// FillRect(0,0,2,1) covers two pixels across and one up, so (1,0) is red and (0,1) stays
		// green. The radius-1 circle at (5,5) includes (5,6) but not (6,6), which is about 1.41
		// away.
		Texture2D tex = new Texture2D(8, 8);
		TextureUtil.FillEntire(tex, Color.green);
		TextureUtil.FillRect(tex, 0, 0, 2, 1, Color.red);
		TextureUtil.FillCircle(tex, 5, 5, 1, Color.blue);
		Assert.Equal(new[] { Color.red, Color.green, Color.blue, Color.green }, new[] { tex.GetPixel(1, 0), tex.GetPixel(0, 1), tex.GetPixel(5, 6), tex.GetPixel(6, 6) });
		Volume box = Go("Box", 10).AddComponent<Volume>();
		box.transform.localScale = new Vector3(1, 2, 3);
		// Each random point must lie within the box's centre (10,0,0) plus or minus its scale on
		// each axis.
		for (int i = 0; i < 20; i++) {
			Vector3 p = box.RandomPointInVolume();
			Assert.True(Mathf.Abs(p.x - 10) <= 1 && Mathf.Abs(p.y) <= 2 && Mathf.Abs(p.z) <= 3, p.ToString());
		}
		GameObject mapObject = Go("Map");
		// The map is filled while inactive and only then activated, so its Items are in place when
		// it wakes. Value 0 maps to the font, value 1 has no object and falls back to Default, an
		// unlisted value gives null, and the map registers itself with Dependencies.
		mapObject.SetActive(false);
		FontMap map = mapObject.AddComponent<FontMap>();
		Font font = new Font();
		map.Default = new Font();
		map.Items = new List<ObjectMapItem> { new ObjectMapItem { EnumValue = 0, Object = font }, new ObjectMapItem { EnumValue = 1 } };
		mapObject.SetActive(true);
		Assert.Same(font, map.Get(0));
		Assert.Same(map.Default, map.Get(1));
		Assert.Null(map.Get(2));
		Assert.Same(map, Dependencies.Get<ObjectMap<Kind, Font>>());
	}

	[Fact]
	public void FutureResolvesOrRejects()
	{
		// Resolve passes the value to Done, and Reject passes code, message and data to Error.
		// Both outcomes set HasResult; HasValue and HasError tell them apart.
		IPromise ok = new Future<int>(), bad = new Future<string>();
		object got = null;
		string why = null;
		ok.Future.Done += r => got = r;
		bad.Future.Error += (code, message, data) => why = code + message + data;
		ok.Resolve(7);
		bad.Reject(404, "lost", "!");
		Assert.Equal(7, got);
		Assert.True(ok.Future.HasValue && ok.Future.HasResult && !ok.Future.HasError);
		Assert.Equal("404lost!", why);
		Assert.True(bad.Future.HasError && bad.Future.HasResult && !bad.Future.HasValue);
	}
}
