// The start: a console program doing the engine's part. It builds the objects the game's scene
// would hold (a Canvas; the MainCamera object with the game's controllers; a prefab for each panel
// with a child for each UI field it declares), loads them, runs frames, takes typed commands and
// prints the screen as text after each.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Text;
using System.Text.RegularExpressions;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public static class Stage
{
	static Canvas _canvas;

	public static void Main() {
		Build();
		Console.Write(View());
		string line;
		while ((line = Console.ReadLine()) != null) {
			string[] words = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
			if (words.Length == 0) continue;
			if (words[0] == "quit") break;
			if (words[0] == "tap" && words.Length == 2) {
				Tap(words[1]);
			} else if (words[0] == "drag" && words.Length == 3 && int.TryParse(words[1], out int from) && int.TryParse(words[2], out int to)) {
				Drag(from, to);
			} else if (words[0] == "wait" && words.Length == 2 && float.TryParse(words[1], NumberStyles.Float, CultureInfo.InvariantCulture, out float seconds)) {
				Engine.Run(seconds);
				Settle();
			} else {
				Console.WriteLine("commands: tap NAME, drag FROM TO, wait SECONDS, quit");
				continue;
			}
			Console.Write(View());
		}
	}

	/// <summary>Builds and loads a new scene, as a fresh start of the game, and runs it until it settles.</summary>
	public static void Build() {
		Engine.Reset();
		_canvas = new GameObject("Canvas").AddComponent<Canvas>();

		var camera = new GameObject("Main Camera") { tag = "MainCamera" };
		camera.AddComponent<AudioSource>();
		var sound = camera.AddComponent<SoundController>();
		foreach (FieldInfo f in typeof(SoundController).GetFields().Where(f => f.FieldType == typeof(AudioClip))) f.SetValue(sound, new AudioClip(f.Name));
		camera.AddComponent<UserController>();
		var wordList = camera.AddComponent<WordListController>();
		wordList.JSONDataFile = new TextAsset(File.ReadAllText(Path.Combine(AppContext.BaseDirectory, "Data", "Words.json")));
		wordList.JSONShuffleFile = new TextAsset(File.ReadAllText(Path.Combine(AppContext.BaseDirectory, "Data", "Shuffles.json")));
		var game = camera.AddComponent<GameController>();
		game.DefaultCanvas = _canvas;
		Fill(game);

		Engine.Load(_canvas.gameObject, camera);
		// The panels hide themselves in the first frame.
		Engine.Frame();
		Settle();
	}

	static GameObject Prefab(Type type) {
		var prefab = new GameObject(type.Name);
		Fill(prefab.AddComponent(type));
		return prefab;
	}

	/// <summary>Gives each UI field a child object of its name, and each XType field the prefab of X.
	/// A panel's children stand in a column, other objects' in a row; a dialog holds the fields named
	/// after it (RatingDialog holds RatingPostButton).</summary>
	static void Fill(Component component) {
		FieldInfo[] fields = component.GetType().GetFields(BindingFlags.Public | BindingFlags.Instance);
		for (int i = 0; i < fields.Length; i++) {
			FieldInfo f = fields[i];
			Type type = f.FieldType;
			if (type == typeof(GameObject) && f.Name.EndsWith("Type")) {
				f.SetValue(component, Prefab(component.GetType().Assembly.GetType(f.Name[..^4])));
			} else if (type == typeof(GameObject) || type.Namespace == "UnityEngine.UI") {
				var child = new GameObject(f.Name);
				FieldInfo dialog = fields.Take(i).FirstOrDefault(d => d.Name.EndsWith("Dialog") && f.Name.StartsWith(d.Name[..^6]));
				child.transform.SetParent(dialog == null ? component.transform : ((GameObject)dialog.GetValue(component)).transform);
				child.transform.localPosition = component is BasePanel ? new Vector3(0, 500 - 60 * i) : new Vector3(60 * i, 0);
				if (type == typeof(Button)) new GameObject("Label").AddComponent<Text>().transform.SetParent(child.transform);
				f.SetValue(component, type == typeof(GameObject) ? child : child.AddComponent(type));
			}
		}
	}

	/// <summary>Runs frames until no animation, wait or start is left (at most two minutes of game
	/// time). A panel that comes and goes meanwhile, such as a short message, is printed as it last stood.</summary>
	public static void Settle(List<Transform> atStart = null) {
		atStart = atStart ?? Panels().ToList();
		for (int i = 0; i < 3600; i++) {
			Dictionary<Transform, string> before = Panels().Except(atStart).ToDictionary(p => p, p => View(new[] { p }));
			Engine.Frame();
			foreach (Transform gone in before.Keys.Except(Panels())) Console.Write(before[gone]);
			if (!Engine.Busy) break;
		}
	}

	/// <summary>The active panels, the top-most first.</summary>
	static IEnumerable<Transform> Panels() {
		for (int i = _canvas.transform.childCount - 1; i >= 0; i--) {
			Transform panel = _canvas.transform.GetChild(i);
			if (panel.gameObject.activeSelf) yield return panel;
		}
	}

	/// <summary>What a panel shows, in reading order: buttons, tiles, texts, sliders and bare objects.</summary>
	static IEnumerable<Transform> OnScreen(Transform panel) {
		return Shown(panel).OrderByDescending(t => Math.Round(t.position.y)).ThenBy(t => t.position.x);
	}

	static IEnumerable<Transform> Shown(Transform parent) {
		foreach (Transform t in Enumerable.Range(0, parent.childCount).Select(parent.GetChild)) {
			if (!t.gameObject.activeSelf) continue;
			bool leaf = t.GetComponent<Button>() != null || t.GetComponent<Tile>() != null || t.GetComponent<Text>() != null || t.GetComponent<Slider>() != null || t.childCount == 0;
			if (!leaf) {
				foreach (Transform c in Shown(t)) yield return c;
			} else if (t.GetComponent<Image>() == null) {
				yield return t;
			}
		}
	}

	/// <summary>The screen as text: each active panel, top-most first, a line for each row it shows.</summary>
	public static string View(IEnumerable<Transform> panels = null) {
		var text = new StringBuilder();
		int tileNumber = 0;
		foreach (Transform panel in panels ?? Panels()) {
			text.AppendLine("== " + panel.gameObject.name.Replace("(Clone)", string.Empty) + " ==");
			foreach (var row in OnScreen(panel).GroupBy(t => Math.Round(t.position.y))) {
				text.Append(" ");
				foreach (Transform t in row) {
					string name = t.gameObject.name;
					Tile tile = t.GetComponent<Tile>();
					Button button = t.GetComponent<Button>();
					if (tile != null) {
						text.Append(" #" + ++tileNumber + " " + tile.LetterText.text + (tile.Placed ? "*" : string.Empty));
					} else if (button != null) {
						string label = Plain(button.GetComponentInChildren<Text>().text);
						text.Append(" [" + name + (label == string.Empty ? string.Empty : ": " + label) + "]");
					} else if (t.GetComponent<Text>() != null) {
						text.Append(" " + name + ": " + Plain(t.GetComponent<Text>().text));
					} else if (t.GetComponent<Slider>() != null) {
						text.Append(" " + name + ": " + t.GetComponent<Slider>().value.ToString(CultureInfo.InvariantCulture));
					} else {
						text.Append(" <" + name + ">");
					}
				}
				text.AppendLine();
			}
		}
		return text.ToString();
	}

	static string Plain(string text) {
		return Regex.Replace(text, "<[^>]*>", string.Empty).Replace("\n", " / ");
	}

	/// <summary>Taps the top-most active button of that name.</summary>
	public static void Tap(string name) {
		List<Transform> atStart = Panels().ToList();
		Button button = atStart.SelectMany(OnScreen).Select(t => t.GetComponent<Button>()).FirstOrDefault(b => b != null && b.gameObject.name == name);
		if (button == null) {
			Console.WriteLine("no button " + name + " on the screen");
		} else if (button.interactable) {
			button.onClick.Invoke();
		}
		Settle(atStart);
	}

	/// <summary>Drags the from-th tile on the screen (reading order, from 1) to where the to-th
	/// stands, in small steps as a finger does.</summary>
	public static void Drag(int from, int to) {
		List<Transform> atStart = Panels().ToList();
		List<Transform> tiles = atStart.SelectMany(OnScreen).Where(t => t.GetComponent<Tile>() != null).ToList();
		if (from < 1 || to < 1 || from > tiles.Count || to > tiles.Count) {
			Console.WriteLine("no such tile");
			return;
		}
		var centre = new Vector3(UnityEngine.Screen.width / 2f, UnityEngine.Screen.height / 2f);
		Vector3 start = tiles[from - 1].position + centre;
		Vector3 end = tiles[to - 1].position + centre;
		Tile tile = tiles[from - 1].GetComponent<Tile>();
		int steps = (int)(Math.Abs(end.x - start.x) / 20) + 1;

		tile.OnBeginDrag(new PointerEventData { position = start });
		for (int i = 1; i <= steps; i++) {
			tile.OnDrag(new PointerEventData { position = start + (end - start) * ((float)i / steps) });
			Engine.Frame();
		}
		tile.OnEndDrag(new PointerEventData { position = end });
		Settle(atStart);
	}
}
