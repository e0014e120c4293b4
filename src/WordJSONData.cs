/// <summary>
/// One puzzle from the word list: the word, its clue and the shuffle, one digit per letter giving
/// the slot where that letter starts.
/// </summary>
public class WordJSONData
{
	public string word;
	public string hint;
	public string shuffle;
}
