/*
 * Question tile whose letter is stored only in its label text. Once revealed, it is recolored and
 * its button stops responding.
 */
using UnityEngine;
using UnityEngine.UI;

// ================================================================
//     Class QuestionTile
//     Vitural function of question tiles
// ================================================================
public class QuestionTile : MonoBehaviour
{
	// Image
    public Image RectangleImage;

    // Text
    public Text LetterText;

    // Letter
    public string Letter
    {
        get
        {
            // Letter reads and writes LetterText directly, with no separate backing field.
            return LetterText.text;
        }
        set
        {
            LetterText.text = value;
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
            // The assigned value is never read: any assignment darkens the tile and the letter,
            // disables the Button and sets the flag.
            RectangleImage.color = new Color(0.019607844f, 0.12941177f, 0.16078432f);
            LetterText.color = new Color(0.101960786f, 0.34901962f, 0.42745098f);

            // Button
            GetComponent<Button>().interactable = false;
            _revealed = true;
        }
    }
}
