/*
 * Runs the letter-tile puzzle. InstantiateTiles lays out one pooled tile per letter in shuffled
 * slots, and drags or RandomReveal move tiles between slots, which each tile's VisualIndex tracks.
 * After each move GameFinishCheck does one of two things. It saves the arrangement to PlayerPrefs,
 * or, once the slots spell the word, it clears that save, animates the tiles away and raises
 * OnQuestionSolvedEvent.
 */
using UnityEngine;
using System.Collections.Generic;
using System;
using UnityEngine.UI;
using System.Linq;


public class GamePlayPanel : BasePanel
{
	public delegate void OnQuestionSolvedDelegate();
	public event OnQuestionSolvedDelegate OnQuestionSolvedEvent;

	public Image         LogoImage;

	public Text          LevelText;
	public Slider        LevelProgressSlider;

	public Button        HintButton;
	public Button        BackButton;
	public Button        AskButton;

	public GameObject    TileType;

	public Text			 HintText;

	public GameObject    HelpArrow1;

	public SoundController SoundController;

	private List<Tile>   _tilePool;
	private List<Tile>   _tileList;
	/// <summary>
	/// -1 matches no game, so the first InstantiateTiles call always builds tiles.
	/// </summary>
	private int          _gameIndex = -1;
	/// <summary>
	/// Slot freed by the tile being dragged.
	/// </summary>
	private int          _emptyIndex;
	private float        _startingPositionX;
	private string 		 _originalStr;

	void Start() {
		_tilePool = new List<Tile>();

		for(int i=0; i<10; i++) {
			GameObject obj = Instantiate(TileType);
			obj.transform.SetParent(gameObject.transform);
			obj.SetActive(false);
			var tile = obj.GetComponent<Tile>();
			tile.OnBeginDragEvent += TileOnDragBegin;
			tile.OnDragEvent += TileOnDrag;
			tile.OnEndDragEvent += TileOnEndDrag;
			tile.Rect.localPosition = new Vector2(0f, 0f);
			tile.Rect.localScale = new Vector3(1f,1f,1f);
			_tilePool.Add (tile);
		}

		// Unity runs only this Start, so base.Start is called here to cache the rect and hide the
		// panel.
		base.Start();
	}

	/// <summary>
	/// Returns null once all ten tiles are active; deactivating a tile returns it to the pool.
	/// </summary>
	private Tile GetTileFromPool() {
		Tile t = null;

		for(int i=0; i<_tilePool.Count; i++) {
			if (_tilePool [i].gameObject.activeSelf == false) {
				t = _tilePool[i];
				t.gameObject.SetActive(true);
				break;
			}
		}

		return t;
	}

	public override void ResetAnimation(Action callback) {
		LeanTween.moveY (HintButton.GetComponent<RectTransform>(), -150f, .1f);
		LeanTween.moveY (AskButton.GetComponent<RectTransform>(), -150f, .1f).setOnComplete (callback);
	}

	public override void PlayAnimation() {
		LeanTween.moveY (HintButton.GetComponent<RectTransform>(), 10f, .5f).setEase (LeanTweenType.easeOutBack);
		LeanTween.moveY (AskButton.GetComponent<RectTransform>(), 10f, .5f).setDelay (.1f).setEase (LeanTweenType.easeOutBack);
	}

	public void InstantiateTiles(int gameIndex, string shuffle, string word, string placed) {
		if (_gameIndex != gameIndex) {
			_gameIndex = gameIndex;

			_originalStr = word;

			_tileList = new List<Tile>();

			// Centres 80-unit slots on x = 0: 5 letters give -(4 × 80) / 2 = -160, so the slots
			// sit at -160, -80, 0, 80 and 160.
			_startingPositionX = -(((word.Length - 1) * 80) / 2);

			for (int i = 0; i < word.Length; i++) {

				Tile tile = GetTileFromPool();

				// Tile i holds word[i] and goes to slot shuffle[i], one digit per letter. For
				// "CAT" with shuffle "201", C takes slot 2, A slot 0 and T slot 1.
				tile.Assign (word [i] + string.Empty, int.Parse (shuffle [i] + string.Empty), i);

				// An empty string means nothing is placed. Otherwise it holds one flag per letter,
				// in the form GameFinishCheck saves them.
				if(placed != string.Empty) {
					if(placed [i] == '1') {
						tile.Placed = true;
						tile.ShowPlacedAnimation (false);
					}
				}

				_tileList.Add (tile);

				// A delay of (slot + 1) / 100 s staggers the tiles left to right, and the last
				// letter's tween brings the buttons in.
				LeanTween.moveX (tile.Rect, _startingPositionX + (80 * int.Parse (shuffle [i] + string.Empty)), .4f).setDelay (0f + (int.Parse (shuffle [i] + string.Empty) + 1) / 100f).setEase (LeanTweenType.easeOutBack).setOnCompleteParam (i).setOnComplete ((object o) => {
					if ((int)o == (word.Length - 1)) {
						PlayAnimation();
					}
				});
			}

			SoundController.Play(SoundController.QuestionShow);
		} else {
			PlayAnimation();
		}
	}

	public void RandomReveal() {

		var list = _tileList.ToList ();

		var firstUnplacedIndex = -1;

		// One pass finds the first tile whose letter differs from the word's letter at its current
		// slot, so a duplicate letter counts as correct in either matching slot. The same pass
		// rewrites list into slot order. If no such tile exists, the index stays -1, so the board
		// must be unsolved.
		for (int i = 0; i < _tileList.Count; i++) {
			if (_tileList [i].StoredIndex != _tileList [i].VisualIndex && firstUnplacedIndex == -1) {
				if(_originalStr [_tileList [i].VisualIndex].ToString () != _tileList [i].LetterText.text) {
					firstUnplacedIndex = i;
				}
			}

			list [_tileList [i].VisualIndex] = _tileList [i];
		}

		var selectedTile = list [firstUnplacedIndex];

		var tOldIndex = selectedTile.VisualIndex;
		var tNewIndex = selectedTile.StoredIndex;

		// Swaps the chosen tile with the tile now in its StoredIndex slot, then swaps their list
		// entries so list stays in slot order.
		list [selectedTile.StoredIndex].VisualIndex = selectedTile.VisualIndex;
		selectedTile.VisualIndex = selectedTile.StoredIndex;

		selectedTile.Placed = true;

		Tile aux = list[tOldIndex];
		list[tOldIndex] = list[tNewIndex];
		list[tNewIndex] = aux;

		for (int i = 0; i < list.Count; i++) {

			list[i].VisualIndex = i;

			LeanTween.moveX (list[i].Rect, _startingPositionX + (80 * (i)), .2f).setEase (LeanTweenType.easeInCubic).setOnCompleteParam (i).setOnComplete ((object o) => {

				if(list[(int) o] == selectedTile) {
					selectedTile.ShowPlacedAnimation(true);
				}

				if((int) o == list.Count - 1) {
					GameFinishCheck();
				}
			});
		}
	}

	private void TileOnDragBegin(Tile tile) {
		for (int i = 0; i < _tileList.Count; i++) {
			if (_tileList [i] != tile) {
				_tileList[i].FocusOut ();
			} else {
				_emptyIndex = _tileList[i].VisualIndex;
			}
		}
	}

	/// <summary>
	/// Moves at most one unplaced tile per event into the empty slot, and that tile's old slot
	/// becomes the empty one. Until the drag ends, the dragged tile's VisualIndex is also held by
	/// the first tile moved.
	/// </summary>
	private void TileOnDrag(Tile tile, Vector2 position) {
		for (int i = 0; i < _tileList.Count; i++) {
			if (_tileList[i].Placed == false && _tileList[i] != tile) {
				if(_tileList[i].IsPositionUnder(position)) {
					_tileList[i].Rect.localPosition = new Vector2(_startingPositionX + (80 * _emptyIndex), 0);

					int temp = _tileList[i].VisualIndex;
					_tileList[i].VisualIndex = _emptyIndex;
					_emptyIndex = temp;

					SoundController.Play(SoundController.SlideTile);
					break;
				}
			}
		}
	}

	private void TileOnEndDrag(Tile tile, Vector2 position) {
		for (int i = 0; i < _tileList.Count; i++) {
			if (_tileList [i] != tile) {
				_tileList[i].FocusIn ();
			} else {
				// Dropping into the empty slot makes the slot numbers distinct again.
				_tileList[i].Rect.localPosition = new Vector2(_startingPositionX + (80 * _emptyIndex), 0);

				int temp = _tileList[i].VisualIndex;
				_tileList[i].VisualIndex = _emptyIndex;
				_emptyIndex = temp;
			}
		}

		GameFinishCheck ();
	}

	/// <summary>
	/// Collects each tile's slot digit and placed flag in word order, then spells the slots in
	/// order to compare with the word.
	/// </summary>
	private void GameFinishCheck() {
		string[] listLetters = new string[_tileList.Count];

		string strArrangeLetters = string.Empty;
        string placedString = string.Empty;

        for (int i = 0; i < _tileList.Count; i++) {

			if(_tileList[i].Placed) {
                placedString += "1";
            } else
            {
                placedString += "0";
            }
            strArrangeLetters += _tileList [i].VisualIndex;
		}

		for (int i = 0; i < _tileList.Count; i++) {
			listLetters[_tileList[i].VisualIndex] = _tileList[i].LetterText.text;
		}

		if (string.Join (string.Empty, listLetters) == _originalStr) {

			HelpArrow1.SetActive(false);

			PlayerPrefs.SetString ("VisualTilePos", string.Empty);
			PlayerPrefs.SetString ("HintUsed", string.Empty);

			ResetAnimation(null);

			SoundController.Play(SoundController.QuestionSolved);

			for (int i = 0; i < _tileList.Count; i++) {
				// Placed animations start after (slot + 1) / 18 s. The slides wait 1 + count / 15
				// s, which is 1.33 s for 5 tiles, and each tile is deactivated when it arrives.
				_tileList[i].showPlacedAnimationDelay = (_tileList[i].VisualIndex + 1f)/(18f);

				_tileList[i].Placed = true;

				_tileList[i].ShowPlacedAnimation(true);

				LeanTween.moveX (_tileList[i].Rect, 0, .3f).setEase (LeanTweenType.easeOutBack).setDelay (1f + (_tileList.Count / (15f))).setOnCompleteParam (i).setOnComplete ((object o) => {
					_tileList[(int) o].gameObject.SetActive(false);

					if((int) o == (_tileList.Count -1)) {
						HintText.text = string.Empty;
						OnQuestionSolvedEvent();
					}
				});
			}
		} else {
			SoundController.Play(SoundController.TileComeGo);

			// The format gameIndex_slots_flags matches InstantiateTiles's inputs. Game 7 with CAT
			// in slots 2, 0, 1 and nothing placed gives "7_201_000".
			PlayerPrefs.SetString ("VisualTilePos", _gameIndex + "_" + strArrangeLetters + "_" + placedString);
		}
	}
}
