/*
 * Parses a word array and a shuffle array from two JSON text assets at Start. GetWordByIndex pairs
 * the entries at the same index, so both arrays must reach that index, while Count reports only
 * the word array.
 */
using UnityEngine;
using SimpleJSON;

public class WordListController : MonoBehaviour
{
	public TextAsset JSONDataFile;
	public TextAsset JSONShuffleFile;

	private JSONArray WORDS;
	private JSONArray SHUFFLES;

	void Start() {
		WORDS = JSON.Parse(JSONDataFile.text) as JSONArray;
		SHUFFLES = JSON.Parse(JSONShuffleFile.text) as JSONArray;
	}

	public WordJSONData GetWordByIndex(int index) {
		return new WordJSONData() {
			word = WORDS[index]["Word"],
			hint = WORDS[index]["Hint"],
			shuffle = SHUFFLES[index]
		};
	}

	public int Count {
		get {
			return WORDS.Count;
		}
	}
}
