// Stand-in for the Unity engine (UnityEngine), not the engine: a plain runtime with only the members
// the game calls. It keeps Unity's order of calls (a loaded scene's fields are set before any Awake;
// Awake and OnEnable as an object becomes active, Start once before its first Update, OnDisable as
// it goes inactive), runs frames in simulated time, keeps PlayerPrefs in a file, prints what it would
// play or open, and has no network and no social platform.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Text.Json;

namespace UnityEngine
{
	/// <summary>
	/// Unlike Unity, whose player loop runs frames by itself, frames pass here only when
	/// Engine.Frame or Engine.Run is called, each one a fixed step of simulated time.
	/// </summary>
	public class HideInInspector : Attribute {}

	public class Object
	{
		public string name;

		/// <summary>Copies a prefab with its children and components; references inside the prefab
		/// point at the copy. The copy joins the scene, so its Awake and OnEnable run here.</summary>
		public static T Instantiate<T>(T original) where T : Object
		{
			var map = new Dictionary<object, object>();
			// Only a GameObject is copied here: any other Object reaches Copy as null, while Unity
			// also copies a component with its whole object and returns the copy's component.
			GameObject copy = Engine.Copy(original as GameObject, null, map);
			copy.name += "(Clone)";
			foreach (Component c in map.Values.OfType<Component>()) {
				for (Type t = c.GetType(); t != null; t = t.BaseType) {
					foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)) {
						object v = f.GetValue(c);
						if (v != null && map.TryGetValue(v, out object mapped)) f.SetValue(c, mapped);
					}
				}
			}
			Engine.Enter(copy);
			return copy as T;
		}

		/// <summary>Only textures are destroyed here, and they hold nothing to free.</summary>
		public static void Destroy(Object obj) {}
	}

	public class GameObject : Object
	{
		public string tag = "Untagged";
		internal List<Component> components = new List<Component>();
		internal bool active = true, inScene;

		/// <summary>
		/// Every object gets a RectTransform here, where Unity gives a new GameObject a plain
		/// Transform.
		/// </summary>
		public GameObject(string name = "GameObject") {
			this.name = name;
			Attach(new RectTransform());
		}

		public Transform transform { get; private set; }
		public GameObject gameObject { get { return this; } }
		public bool activeSelf { get { return active; } }
		public bool activeInHierarchy { get { return active && (transform.parent == null || transform.parent.gameObject.activeInHierarchy); } }

		internal void Attach(Component c) {
			c.gameObject = this;
			components.Add(c);
			if (c is Transform t) transform = t;
		}

		public void SetActive(bool value) {
			bool was = activeInHierarchy;
			active = value;
			Engine.Changed(this, was);
		}

		public T GetComponent<T>() { return components.OfType<T>().FirstOrDefault(); }
		/// <summary>
		/// Inactive children are searched too, unlike Unity's default, which returns only
		/// components on active objects.
		/// </summary>
		public T GetComponentInChildren<T>() {
			return GetComponent<T>() ?? transform.children.Select(c => c.gameObject.GetComponentInChildren<T>()).FirstOrDefault(c => c != null);
		}
		public T AddComponent<T>() where T : Component { return (T)AddComponent(typeof(T)); }
		public Component AddComponent(Type type) {
			var c = (Component)Activator.CreateInstance(type);
			Attach(c);
			return c;
		}

		/// <summary>
		/// Inactive objects are found here too, unlike Unity, which returns only active ones.
		/// </summary>
		public static GameObject FindGameObjectWithTag(string tag) { return Engine.objects.FirstOrDefault(o => o.tag == tag); }
	}

	public class Component : Object
	{
		public GameObject gameObject { get; internal set; }
		public Transform transform { get { return gameObject.transform; } }
		public T GetComponent<T>() { return gameObject.GetComponent<T>(); }
		public T GetComponentInChildren<T>() { return gameObject.GetComponentInChildren<T>(); }
		internal virtual Component Clone() { return (Component)MemberwiseClone(); }
	}

	public class Behaviour : Component {}
	public class Canvas : Behaviour {}
	public class Camera : Behaviour {}

	public class MonoBehaviour : Behaviour
	{
		internal bool awoken, started;

		public void StartCoroutine(IEnumerator routine) { Engine.Resume(this, routine); }
		public void StartCoroutine(string methodName) { StartCoroutine((IEnumerator)Engine.Call(this, methodName)); }
		public static void print(object message) { Debug.Log(message); }
	}

	public class Transform : Component
	{
		public Vector3 localPosition;
		public Vector3 localScale = Vector3.one;
		internal List<Transform> children = new List<Transform>();
		public Transform parent { get; internal set; }

		/// <summary>Where it stands on the canvas: the local positions of it and its parents added.</summary>
		public Vector3 position { get { return parent == null ? localPosition : parent.position + localPosition; } }
		public int childCount { get { return children.Count; } }
		public Transform GetChild(int index) { return children[index]; }
		public int GetSiblingIndex() { return parent.children.IndexOf(this); }
		public void SetAsFirstSibling() { parent.children.Remove(this); parent.children.Insert(0, this); }
		public void SetAsLastSibling() { parent.children.Remove(this); parent.children.Add(this); }

		/// <summary>
		/// The local position stays as it was, unlike Unity's SetParent, which by default keeps the
		/// world position by changing the local one; a null parent also fails here, while Unity
		/// accepts it.
		/// </summary>
		public void SetParent(Transform p) {
			bool was = gameObject.activeInHierarchy;
			if (parent != null) parent.children.Remove(this);
			parent = p;
			p.children.Add(this);
			Engine.Changed(gameObject, was);
		}

		internal override Component Clone() {
			var t = (Transform)base.Clone();
			t.children = new List<Transform>();
			t.parent = null;
			return t;
		}
	}

	public class RectTransform : Transform
	{
		public Vector2 offsetMin, offsetMax;
	}

	/// <summary>The stand-in's runtime: the scene's objects, their calls, frames and coroutines.</summary>
	public static class Engine
	{
		internal static List<GameObject> objects = new List<GameObject>();
		static List<MonoBehaviour> behaviours = new List<MonoBehaviour>();
		static List<Routine> routines = new List<Routine>();
		static int frame;

		class Routine { public MonoBehaviour owner; public IEnumerator steps; public int frame; public float until; }

		/// <summary>Unloads the scene (its objects go inactive, as Unity does) and forgets all state.</summary>
		public static void Reset() {
			foreach (GameObject o in objects.Where(o => o.transform.parent == null).ToList()) o.SetActive(false);
			objects.Clear();
			behaviours.Clear();
			routines.Clear();
			Time.time = 0;
			LeanTween.Reset();
			Facebook.Unity.FB.Reset();
			OnePF.OpenIAB.Reset();
			PlayerPrefs.Reload();
		}

		/// <summary>Loads a scene whose fields are all set: Awake and OnEnable for what is active.</summary>
		public static void Load(params GameObject[] roots) {
			foreach (GameObject root in roots) Enter(root);
		}

		public static bool Busy { get { return routines.Count > 0 || LeanTween.Busy || behaviours.Any(b => !b.started && b.gameObject.activeInHierarchy); } }

		public static void Run(float seconds) {
			for (float end = Time.time + seconds; Time.time < end;) Frame();
		}

		/// <summary>One frame: Start for what hasn't started, Update, coroutines, tweens, then the
		/// coroutines waiting for the end of the frame.</summary>
		public static void Frame() {
			frame++;
			Time.time += Time.deltaTime;
			foreach (MonoBehaviour b in behaviours.ToList()) {
				if (!b.started && b.gameObject.activeInHierarchy) {
					b.started = true;
					if (Call(b, "Start") is IEnumerator steps) Resume(b, steps);
				}
			}
			foreach (MonoBehaviour b in behaviours.ToList()) {
				if (b.gameObject.activeInHierarchy) Call(b, "Update");
			}
			ResumeRoutines(false);
			LeanTween.Update();
			ResumeRoutines(true);
		}

		static void ResumeRoutines(bool endOfFrame) {
			foreach (Routine r in routines.ToList()) {
				if ((r.steps.Current is WaitForEndOfFrame) == endOfFrame && r.frame < frame && Time.time >= r.until) {
					routines.Remove(r);
					// Unity stops the coroutines of an object that has gone inactive.
					if (r.owner.gameObject.activeInHierarchy) Resume(r.owner, r.steps);
				}
			}
		}

		internal static void Resume(MonoBehaviour owner, IEnumerator steps) {
			if (steps.MoveNext()) {
				var wait = steps.Current as WaitForSeconds;
				routines.Add(new Routine { owner = owner, steps = steps, frame = steps.Current is WaitForEndOfFrame ? frame - 1 : frame, until = Time.time + (wait == null ? 0 : wait.seconds) });
			}
		}

		/// <summary>Calls a message method such as Awake, the one declared lowest in the type's line.</summary>
		internal static object Call(MonoBehaviour b, string method) {
			for (Type t = b.GetType(); t != typeof(MonoBehaviour); t = t.BaseType) {
				MethodInfo m = t.GetMethod(method, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly, Type.EmptyTypes);
				if (m != null) return m.Invoke(b, BindingFlags.DoNotWrapExceptions, null, null, null);
			}
			return null;
		}

		internal static GameObject Copy(GameObject original, Transform parent, Dictionary<object, object> map) {
			var copy = new GameObject(original.name) { tag = original.tag, active = original.active };
			copy.components.Clear();
			map[original] = copy;
			foreach (Component c in original.components) {
				Component cc = c.Clone();
				map[c] = cc;
				copy.Attach(cc);
			}
			if (parent != null) {
				copy.transform.parent = parent;
				parent.children.Add(copy.transform);
			}
			foreach (Transform child in original.transform.children) Copy(child.gameObject, copy.transform, map);
			return copy;
		}

		internal static void Enter(GameObject o) {
			foreach (GameObject go in Tree(o)) {
				go.inScene = true;
				objects.Add(go);
				behaviours.AddRange(go.components.OfType<MonoBehaviour>());
			}
			Changed(o, false);
		}

		static IEnumerable<GameObject> Tree(GameObject o) {
			return new[] { o }.Concat(o.transform.children.SelectMany(c => Tree(c.gameObject)));
		}

		internal static void Changed(GameObject o, bool was) {
			if (o.inScene && o.activeInHierarchy != was) Switch(o, !was);
		}

		static void Switch(GameObject o, bool on) {
			foreach (MonoBehaviour b in o.components.OfType<MonoBehaviour>().ToList()) {
				if (on && !b.awoken) {
					b.awoken = true;
					Call(b, "Awake");
				}
				Call(b, on ? "OnEnable" : "OnDisable");
			}
			foreach (Transform child in o.transform.children.ToList()) {
				if (child.gameObject.activeSelf) Switch(child.gameObject, on);
			}
		}
	}

	public static class Time
	{
		/// <summary>
		/// Every frame lasts exactly one thirtieth of a second here, whereas Unity's deltaTime is
		/// the measured length of the last frame.
		/// </summary>
		public static float deltaTime { get { return 1f / 30; } }
		public static float time { get; internal set; }
	}

	/// <summary>Kept in a JSON file: PLAYERPREFS names it, else playerprefs.json in the working folder.</summary>
	public static class PlayerPrefs
	{
		public static string FilePath = Environment.GetEnvironmentVariable("PLAYERPREFS") ?? "playerprefs.json";
		static Dictionary<string, string> values;

		static Dictionary<string, string> Values {
			get {
				return values ??= File.Exists(FilePath) ? JsonSerializer.Deserialize<Dictionary<string, string>>(File.ReadAllText(FilePath)) : new Dictionary<string, string>();
			}
		}

		internal static void Reload() { values = null; }
		public static int GetInt(string key, int defaultValue = 0) { return Values.TryGetValue(key, out string v) ? int.Parse(v) : defaultValue; }
		public static string GetString(string key, string defaultValue = "") { return Values.TryGetValue(key, out string v) ? v : defaultValue; }
		public static void SetInt(string key, int value) { SetString(key, value.ToString()); }
		public static void SetString(string key, string value) {
			Values[key] = value;
			File.WriteAllText(FilePath, JsonSerializer.Serialize(values));
		}
	}

	public static class Debug
	{
		public static void Log(object message) { Console.WriteLine(message); }
	}

	public static class Application
	{
		public static void OpenURL(string url) { Debug.Log("(opens " + url + ")"); }
	}

	public class AudioClip : Object
	{
		public AudioClip(string name) { this.name = name; }
	}

	public class AudioSource : Behaviour
	{
		public void PlayOneShot(AudioClip clip, float volumeScale) { Debug.Log("(plays " + clip.name + " at volume " + volumeScale + ")"); }
	}

	public class TextAsset : Object
	{
		public string text { get; }
		public TextAsset(string text) { this.text = text; }
	}

	/// <summary>No social platform here: sign-in and scores answer false.</summary>
	public static class Social
	{
		public static readonly LocalUser localUser = new LocalUser();
		public static void ReportScore(long score, string board, Action<bool> callback) { callback(false); }
		public static void ShowAchievementsUI() { Debug.Log("(no social platform here: no achievements to show)"); }
		public static void ShowLeaderboardUI() { Debug.Log("(no social platform here: no leaderboard to show)"); }

		public class LocalUser
		{
			public void Authenticate(Action<bool> callback) { callback(false); }
		}
	}

	public class WaitForSeconds
	{
		internal float seconds;
		public WaitForSeconds(float seconds) { this.seconds = seconds; }
	}

	public class WaitForEndOfFrame {}

	/// <summary>No network here: every request answers at once with no text.</summary>
	public class WWW : IDisposable
	{
		public WWW(string url) {}
		public void Dispose() {}
		public string text { get { return null; } }
		public Texture2D texture { get { return new Texture2D(8, 8); } }
	}

	public class WWWForm
	{
		internal Dictionary<string, string> fields = new Dictionary<string, string>();
		public void AddField(string fieldName, int i) { fields[fieldName] = i.ToString(); }
		public void AddBinaryData(string fieldName, byte[] contents, string fileName) { fields[fieldName] = fileName; }
	}

	public static class Screen
	{
		/// <summary>
		/// Fixed at 720 by 1280, where Unity gives the real screen's size.
		/// </summary>
		public static int width { get { return 720; } }
		public static int height { get { return 1280; } }
	}

	public enum TextureFormat { RGB24 }

	/// <summary>Blank: nothing is drawn here.</summary>
	public class Texture2D : Object
	{
		public int width { get; }
		public int height { get; }
		public Texture2D(int width, int height, TextureFormat format = TextureFormat.RGB24, bool mipChain = false) {
			this.width = width;
			this.height = height;
		}
		public void ReadPixels(Rect source, int destX, int destY) {}
		public void Apply() {}
		/// <summary>
		/// Gives an empty array, where Unity encodes the texture's pixels as PNG.
		/// </summary>
		public byte[] EncodeToPNG() { return new byte[0]; }
	}

	public class Sprite : Object
	{
		/// <summary>
		/// Returns an empty sprite and ignores its arguments, where Unity makes one from the given
		/// part of the texture.
		/// </summary>
		public static Sprite Create(Texture2D texture, Rect rect, Vector2 pivot) { return new Sprite(); }
	}

	public static class RectTransformUtility
	{
		/// <summary>For an overlay canvas centred on the screen.</summary>
		public static bool ScreenPointToLocalPointInRectangle(RectTransform rect, Vector2 screenPoint, Camera cam, out Vector2 localPoint) {
			localPoint = screenPoint - new Vector2(Screen.width / 2f, Screen.height / 2f) - (Vector2)rect.position;
			return true;
		}
	}

	public static class Mathf
	{
		public static float Abs(float f) { return Math.Abs(f); }
	}

	public struct Rect
	{
		public float x, y, width, height;
		public Rect(float x, float y, float width, float height) { this.x = x; this.y = y; this.width = width; this.height = height; }
	}

	public struct Vector2
	{
		public float x, y;
		public Vector2(float x, float y) { this.x = x; this.y = y; }
		public static Vector2 zero { get { return new Vector2(0, 0); } }
		public static Vector2 operator -(Vector2 a, Vector2 b) { return new Vector2(a.x - b.x, a.y - b.y); }
		public static implicit operator Vector3(Vector2 v) { return new Vector3(v.x, v.y, 0); }
		public static implicit operator Vector2(Vector3 v) { return new Vector2(v.x, v.y); }
	}

	public struct Vector3
	{
		public float x, y, z;
		public Vector3(float x, float y, float z = 0) { this.x = x; this.y = y; this.z = z; }
		public static Vector3 zero { get { return new Vector3(0, 0, 0); } }
		public static Vector3 one { get { return new Vector3(1, 1, 1); } }
		public static Vector3 operator +(Vector3 a, Vector3 b) { return new Vector3(a.x + b.x, a.y + b.y, a.z + b.z); }
		public static Vector3 operator -(Vector3 a, Vector3 b) { return new Vector3(a.x - b.x, a.y - b.y, a.z - b.z); }
		public static Vector3 operator *(Vector3 a, float f) { return new Vector3(a.x * f, a.y * f, a.z * f); }
	}

	public struct Color
	{
		public float r, g, b, a;
		public Color(float r, float g, float b, float a = 1) { this.r = r; this.g = g; this.b = b; this.a = a; }
		public static Color black { get { return new Color(0, 0, 0); } }
		public static Color white { get { return new Color(1, 1, 1); } }
	}
}
