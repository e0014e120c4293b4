using System;
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Each test starts as a first run: its own PlayerPrefs file and no Facebook file. It builds the
/// player's scene with Stage.Build and drives it with the player's tap and drag.
/// </summary>
public abstract class SceneTest : IDisposable
{
	protected SceneTest() {
		PlayerPrefs.FilePath = Path.Combine(Path.GetTempPath(), Guid.NewGuid() + ".json");
		Environment.SetEnvironmentVariable("FACEBOOK_STANDIN", null);
	}

	public void Dispose() {
		File.Delete(PlayerPrefs.FilePath);
		File.Delete(PlayerPrefs.FilePath + ".facebook");
	}

	protected static UserController User {
		get { return GameController.Instance.GetComponent<UserController>(); }
	}

	/// <summary>Starts the game as a player who has come back to word gameIndex.</summary>
	protected static void StartAt(int gameIndex) {
		PlayerPrefs.SetString("installedNow", "YES");
		PlayerPrefs.SetInt("GameHint", 10);
		PlayerPrefs.SetInt("GameIndex", gameIndex);
		PlayerPrefs.SetString("BonusDate", DateTime.Today.ToString("yyyy-MM-dd"));
		Stage.Build();
	}

	protected static void UseFacebookFile(string json) {
		string path = PlayerPrefs.FilePath + ".facebook";
		File.WriteAllText(path, json);
		Environment.SetEnvironmentVariable("FACEBOOK_STANDIN", path);
	}

	protected static string[] Tiles() {
		return Regex.Matches(Stage.View(), @"#\d+ (\w)").Select(m => m.Groups[1].Value).ToArray();
	}

	/// <summary>Drags each letter of the word on the screen into its place, as a player would.</summary>
	protected static void SolveWord() {
		int gameIndex = User.GameIndex;
		string word = GameController.Instance.GetComponent<WordListController>().GetWordByIndex(gameIndex).word;
		for (int slot = 0; slot < word.Length && User.GameIndex == gameIndex; slot++) {
			string[] tiles = Tiles();
			if (tiles[slot] != word[slot].ToString()) {
				Stage.Drag(Array.FindIndex(tiles, slot + 1, t => t == word[slot].ToString()) + 1, slot + 1);
			}
		}
		Assert.Equal(gameIndex + 1, User.GameIndex);
	}

	protected static string Output(Action action) {
		TextWriter console = Console.Out;
		var output = new StringWriter();
		Console.SetOut(output);
		try {
			action();
		} finally {
			Console.SetOut(console);
		}
		return output.ToString();
	}
}
