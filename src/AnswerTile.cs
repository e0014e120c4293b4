/*
 * Holds a tile's correct letter apart from the letter the player has placed. Setting PlacedLetter
 * also updates the label. Revealing the tile shows the correct letter and turns the circle green.
 */
using UnityEngine;
using UnityEngine.UI;

// ================================================================
//     Class AnswerTile
//     Vitural function of answer tiles
// ================================================================
public class AnswerTile : MonoBehaviour
{
    // Image
    public Image CircleImage;

    // Text
    public Text LetterText;

    // Original letter
    private string _originalLetter = string.Empty;
    public string OriginalLetter
    {
        get
        {
            return _originalLetter;
        }
        set
        {
            _originalLetter = value;
        }
    }

    // Place letter
    private string _placedLetter = string.Empty;
    public string PlacedLetter
    {
        get
        {
            return _placedLetter;
        }
        set
        {
            _placedLetter = value;
            // Only PlacedLetter writes to the label, so the screen always follows the placed
            // letter; assigning OriginalLetter changes nothing visible.
            LetterText.text = _placedLetter;
        }
    }

    // Reveal tile
    private bool _revealed = false;
    public bool Reveal
    {
        get
        {
            return _revealed;
        }
        set
        {
            // The assigned value is never read: any assignment turns the circle green, replaces
            // the label with the original letter over any placed one, and sets the flag to true.
            CircleImage.color = new Color(0.49411765f, 0.74509805f, 0.13333334f);
            LetterText.text = _originalLetter;
            _revealed = true;
        }
    }
}
