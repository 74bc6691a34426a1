// Stand-in for the engine's player loop, driven by a host: scenes, messages, coroutines and object lifetimes.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
	public static class Engine
	{
		static readonly List<GameObject> objects = new List<GameObject>();
		static readonly Dictionary<string, Action> scenes = new Dictionary<string, Action>();
		static readonly List<string> sceneOrder = new List<string>();
		static readonly List<Routine> routines = new List<Routine>();
		static readonly List<KeyValuePair<Object, float>> destroyQueue = new List<KeyValuePair<Object, float>>();
		static readonly Dictionary<string, MethodInfo> methods = new Dictionary<string, MethodInfo>();
		static int building;
		static int frameCount;
		static float fixedTime;
		static string pendingScene;

		internal static bool InFixedUpdate;
		internal static event Action Updating;
		internal static event Action FrameEnded;
		internal static event Action Resetting;

		/// <summary>Set when the game called Application.Quit; the host then ends its run with Quit().</summary>
		public static bool QuitRequested { get; internal set; }

		public static void RegisterScene(string name, Action build)
		{
			if (!scenes.ContainsKey(name)) {
				sceneOrder.Add(name);
			}
			scenes[name] = build;
		}

		/// <summary>Keeps a game object out of the scene: it gets no messages, survives scene loads, and its copies are in the scene.</summary>
		public static GameObject MakePrefab(GameObject go)
		{
			go.prefab = true;
			return go;
		}

		/// <summary>Runs one frame of the given length in seconds.</summary>
		public static void Frame(float seconds)
		{
			LoadPendingScene();
			frameCount++;
			Time.unscaledDeltaTime = seconds;
			Time.scaledDeltaTime = seconds * Time.timeScale;
			Time.time += Time.scaledDeltaTime;
			Broadcast("Start", true);
			// The catch-up loop has no cap, so one long frame runs every fixed step that fits: a 1
			// second frame with 0.02 second steps runs 50 FixedUpdate calls. Unity limits a
			// frame's fixed steps by Time.maximumDeltaTime.
			while (fixedTime + Time.fixedDeltaTime <= Time.time + 0.00001f) {
				fixedTime += Time.fixedDeltaTime;
				InFixedUpdate = true;
				Broadcast("FixedUpdate", true);
				InFixedUpdate = false;
			}
			Broadcast("Update", true);
			RunRoutines(false);
			if (Updating != null) {
				Updating();
			}
			Broadcast("LateUpdate", true);
			RunRoutines(true);
			foreach (KeyValuePair<Object, float> pair in destroyQueue.ToArray()) {
				if (pair.Value <= Time.time) {
					destroyQueue.Remove(pair);
					DestroyNow(pair.Key);
				}
			}
			if (FrameEnded != null) {
				FrameEnded();
			}
		}

		/// <summary>Ends the run as the engine does: OnApplicationQuit to every object, and the player prefs saved.</summary>
		public static void Quit()
		{
			Broadcast("OnApplicationQuit", false);
			PlayerPrefs.Save();
		}

		/// <summary>Drops every object, scene load, coroutine and clock, so that a new run starts clean.</summary>
		public static void Reset()
		{
			foreach (GameObject go in objects.ToArray()) {
				go.destroyed = true;
				foreach (Component c in go.components) {
					c.destroyed = true;
				}
			}
			objects.Clear();
			routines.Clear();
			destroyQueue.Clear();
			pendingScene = null;
			QuitRequested = false;
			fixedTime = 0f;
			Time.time = 0f;
			Time.timeScale = 1f;
			Time.scaledDeltaTime = 0f;
			Application.platform = RuntimePlatform.LinuxPlayer;
			Application.loadedLevelName = null;
			Application.logCallback = null;
			if (Resetting != null) {
				Resetting();
			}
		}

		/// <summary>The components of type T on live scene objects that are active, Behaviours only when enabled.</summary>
		public static IEnumerable<T> ActiveComponents<T>() where T : Component
		{
			foreach (GameObject go in objects.ToArray()) {
				if (!InScene(go) || !go.activeInHierarchy) {
					continue;
				}
				foreach (Component c in go.components.ToArray()) {
					if (c is T && !c.destroyed && !(c is Behaviour && !((Behaviour)c).enabled)) {
						yield return (T)c;
					}
				}
			}
		}

		internal static void RequestLoad(string name) { pendingScene = name; }

		static void LoadPendingScene()
		{
			if (pendingScene == null) {
				return;
			}
			string name = pendingScene;
			pendingScene = null;
			Action build;
			if (!scenes.TryGetValue(name, out build)) {
				Debug.LogError("Level '" + name + "' couldn't be loaded because it is not registered");
				return;
			}
			foreach (GameObject go in objects.ToArray()) {
				if (go.transform.parent == null && !go.keep && !go.prefab) {
					DestroyNow(go);
				}
			}
			Application.loadedLevelName = name;
			Application.loadedLevel = sceneOrder.IndexOf(name);
			int first = objects.Count;
			building++;
			try {
				build();
			} finally {
				building--;
			}
			foreach (GameObject go in objects.GetRange(first, objects.Count - first)) {
				Awaken(go);
			}
			Broadcast("OnLevelWasLoaded", false, Application.loadedLevel);
		}

		internal static void Register(GameObject go) { objects.Add(go); }

		static bool InScene(GameObject go) { return !go.destroyed && !go.transform.root.gameObject.prefab; }

		internal static void Awaken(GameObject go)
		{
			if (building > 0 || !InScene(go) || !go.activeInHierarchy) {
				return;
			}
			foreach (Component c in go.components.ToArray()) {
				if (go.destroyed) {
					return;
				}
				if (!c.awoken && !c.destroyed) {
					c.awoken = true;
					if (c is MonoBehaviour) {
						Invoke((MonoBehaviour)c, "Awake", null);
					}
				}
			}
			foreach (Transform child in go.transform.children.ToArray()) {
				Awaken(child.gameObject);
			}
		}

		internal static Component AddComponent(GameObject go, Type type)
		{
			foreach (RequireComponent req in type.GetCustomAttributes(typeof(RequireComponent), true)) {
				if (go.GetComponent(req.m_Type0) == null) {
					AddComponent(go, req.m_Type0);
				}
			}
			Component c = (Component)Activator.CreateInstance(type, true);
			c.go = go;
			go.components.Add(c);
			if (building == 0 && InScene(go) && go.activeInHierarchy) {
				c.awoken = true;
				if (c is MonoBehaviour) {
					Invoke((MonoBehaviour)c, "Awake", null);
				}
			}
			return c;
		}

		static void Broadcast(string message, bool enabledOnly, object arg = null)
		{
			foreach (GameObject go in objects.ToArray()) {
				if (!InScene(go) || !go.activeInHierarchy) {
					continue;
				}
				foreach (Component c in go.components.ToArray()) {
					MonoBehaviour b = c as MonoBehaviour;
					if (b == null || !b.awoken || (enabledOnly && !b.enabled) || !go.activeInHierarchy) {
						continue;
					}
					if (enabledOnly && !b.started) {
						b.started = true;
						Invoke(b, "Start", null);
					}
					if (message != "Start") {
						Invoke(b, message, arg);
					}
				}
			}
		}

		/// <summary>Sends a message to one behaviour, found by name whatever its access; a returned IEnumerator runs as a coroutine.</summary>
		internal static void Invoke(MonoBehaviour b, string message, object arg)
		{
			if (b.destroyed || b.gameObject.destroyed) {
				return;
			}
			MethodInfo method = FindMethod(b.GetType(), message);
			if (method == null) {
				return;
			}
			try {
				object result = method.Invoke(b, method.GetParameters().Length == 0 ? null : new object[] { arg });
				if (result is IEnumerator) {
					StartCoroutine(b, (IEnumerator)result);
				}
			} catch (TargetInvocationException e) {
				Debug.LogException(e.InnerException);
			}
		}

		static MethodInfo FindMethod(Type type, string name)
		{
			string key = type.FullName + "." + name;
			MethodInfo found;
			if (methods.TryGetValue(key, out found)) {
				return found;
			}
			for (Type t = type; found == null && t != typeof(MonoBehaviour); t = t.BaseType) {
				foreach (MethodInfo m in t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)) {
					if (m.Name == name && m.GetParameters().Length <= 1) {
						found = m;
						break;
					}
				}
			}
			methods[key] = found;
			return found;
		}

		class Routine
		{
			public MonoBehaviour Owner;
			public IEnumerator Body;
			public Coroutine Handle = new Coroutine();
			public object Waiting;
			public float Until;
			public int Frame;
		}

		internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator body)
		{
			Routine r = new Routine { Owner = owner, Body = body };
			if (Step(r)) {
				routines.Add(r);
			}
			return r.Handle;
		}

		static bool Step(Routine r)
		{
			try {
				if (!r.Body.MoveNext()) {
					r.Handle.done = true;
					return false;
				}
			} catch (Exception e) {
				Debug.LogException(e);
				r.Handle.done = true;
				return false;
			}
			r.Waiting = r.Body.Current;
			r.Frame = frameCount;
			if (r.Waiting is WaitForSeconds) {
				r.Until = Time.time + ((WaitForSeconds)r.Waiting).seconds;
			}
			return true;
		}

		static void RunRoutines(bool endOfFrame)
		{
			foreach (Routine r in routines.ToArray()) {
				if (!r.Owner || !r.Owner.gameObject.activeInHierarchy) {
					routines.Remove(r);
					continue;
				}
				object w = r.Waiting;
				bool ready;
				if (w is WaitForEndOfFrame) {
					ready = endOfFrame;
				} else if (endOfFrame) {
					ready = false;
				} else if (w is WaitForSeconds) {
					ready = Time.time >= r.Until;
				} else if (w is WWW) {
					ready = ((WWW)w).isDone;
				} else if (w is Coroutine) {
					ready = ((Coroutine)w).done;
				} else {
					ready = frameCount > r.Frame;
				}
				if (ready && !Step(r)) {
					routines.Remove(r);
				}
			}
		}

		internal static Object Instantiate(Object original)
		{
			GameObject source = original is Component ? ((Component)original).gameObject : (GameObject)original;
			Dictionary<Object, Object> map = new Dictionary<Object, Object>();
			building++;
			GameObject copy;
			try {
				copy = Clone(source, null, map);
				copy.name = source.name + "(Clone)";
				copy.transform.localPosition = source.transform.position;
				copy.transform.localRotation = source.transform.rotation;
				foreach (KeyValuePair<Object, Object> pair in map) {
					if (pair.Key is Component && !(pair.Key is Transform)) {
						CopyFields((Component)pair.Key, (Component)pair.Value, map);
					}
				}
			} finally {
				building--;
			}
			Awaken(copy);
			return map[original];
		}

		static GameObject Clone(GameObject source, Transform parent, Dictionary<Object, Object> map)
		{
			GameObject go = new GameObject(source.name);
			go.tag = source.tag;
			go.layer = source.layer;
			go.SetActiveQuietly(source.activeSelf);
			map[source] = go;
			map[source.transform] = go.transform;
			go.transform.SetParentLocal(parent);
			go.transform.localPosition = source.transform.localPosition;
			go.transform.localRotation = source.transform.localRotation;
			go.transform.localScale = source.transform.localScale;
			foreach (Component c in source.components) {
				if (!(c is Transform)) {
					Component copy = (Component)Activator.CreateInstance(c.GetType(), true);
					copy.go = go;
					go.components.Add(copy);
					map[c] = copy;
				}
			}
			foreach (Transform child in source.transform.children) {
				Clone(child.gameObject, go.transform, map);
			}
			return go;
		}

		static void CopyFields(Component source, Component target, Dictionary<Object, Object> map)
		{
			bool engineType = source.GetType().Assembly == typeof(Engine).Assembly;
			for (Type t = source.GetType(); t != typeof(MonoBehaviour) && t != typeof(Behaviour) && t != typeof(Component); t = t.BaseType) {
				foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)) {
					// On user types, private fields marked SerializeField are skipped and public
					// readonly fields are copied; Unity copies SerializeField fields and leaves
					// readonly ones out.
					if ((f.IsPublic || engineType) && !f.IsNotSerialized && !typeof(Delegate).IsAssignableFrom(f.FieldType)) {
						f.SetValue(target, CopyValue(f.GetValue(source), map));
					}
				}
			}
			if (source is Behaviour) {
				((Behaviour)target).enabled = ((Behaviour)source).enabled;
			}
		}

		static object CopyValue(object value, Dictionary<Object, Object> map)
		{
			if (value == null || value is string) {
				return value;
			}
			if (value is Object) {
				Object mapped;
				return map.TryGetValue((Object)value, out mapped) ? mapped : value;
			}
			Type type = value.GetType();
			if (value is Array) {
				Array array = (Array)((Array)value).Clone();
				for (int i = 0; i < array.Length; i++) {
					array.SetValue(CopyValue(array.GetValue(i), map), i);
				}
				return array;
			}
			if (type.IsGenericType && type.GetGenericTypeDefinition() == typeof(List<>)) {
				IList list = (IList)Activator.CreateInstance(type);
				foreach (object item in (IList)value) {
					list.Add(CopyValue(item, map));
				}
				return list;
			}
			if (type.IsClass && type.IsDefined(typeof(SerializableAttribute), false) && !type.FullName.StartsWith("System.")) {
				object copy = Activator.CreateInstance(type, true);
				foreach (FieldInfo f in type.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic)) {
					f.SetValue(copy, CopyValue(f.GetValue(value), map));
				}
				return copy;
			}
			// Other values, such as dictionaries or instances of non-serializable classes, end up
			// shared by reference between original and copy. Unity does not serialize those, so
			// its clone keeps the value the field got when the clone was constructed.
			return value;
		}

		internal static void Destroy(Object obj, float delay)
		{
			if (obj) {
				destroyQueue.Add(new KeyValuePair<Object, float>(obj, Time.time + delay));
			}
		}

		internal static void DestroyNow(Object obj)
		{
			if (!obj) {
				return;
			}
			GameObject go = obj as GameObject;
			if (go == null) {
				// Destroying a Transform is not refused here and just drops it from the object's
				// list, whereas Unity refuses with an error and keeps the Transform.
				Component c = (Component)obj;
				// Only OnDestroy is sent, here and for whole objects below, while Unity first
				// sends OnDisable to an enabled behaviour on an active object.
				if (c.awoken && c is MonoBehaviour) {
					Invoke((MonoBehaviour)c, "OnDestroy", null);
				}
				c.destroyed = true;
				c.gameObject.components.Remove(c);
				return;
			}
			foreach (Transform child in go.transform.children.ToArray()) {
				DestroyNow(child.gameObject);
			}
			foreach (Component c in go.components.ToArray()) {
				if (c.awoken && c is MonoBehaviour) {
					Invoke((MonoBehaviour)c, "OnDestroy", null);
				}
				c.destroyed = true;
			}
			go.destroyed = true;
			go.transform.SetParentLocal(null);
			objects.Remove(go);
		}
	}
}
