using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;

/// <summary>
/// One draggable letter of the puzzle. StoredIndex is the letter's place in the word, VisualIndex
/// the slot where it stands. A placed tile is locked and doesn't drag.
/// </summary>
public class Tile : MonoBehaviour, IBeginDragHandler, IDragHandler, IEndDragHandler
{
	public delegate void OnDragBeginDelegate(Tile tile);
	public delegate void OnDragDelegate(Tile tile, Vector2 position);

	public event OnDragBeginDelegate OnBeginDragEvent;
	public event OnDragDelegate OnDragEvent;
	public event OnDragDelegate OnEndDragEvent;

	public Image TileImage;
	public Text LetterText;

	[HideInInspector] public bool Placed;
	[HideInInspector] public int StoredIndex;
	[HideInInspector] public int VisualIndex;
	[HideInInspector] public float showPlacedAnimationDelay;

	private bool _dragging;

	public RectTransform Rect {
		get {
			return GetComponent<RectTransform>();
		}
	}

	public void Assign(string letter, int visualIndex, int storedIndex) {
		LetterText.text = letter;
		VisualIndex = visualIndex;
		StoredIndex = storedIndex;
		Placed = false;
		showPlacedAnimationDelay = 0f;
		TileImage.color = Color.white;
		Rect.localPosition = new Vector2(0f, 0f);
	}

	/// <summary>
	/// Colours the tile as locked, with a short pop after showPlacedAnimationDelay when animated.
	/// </summary>
	public void ShowPlacedAnimation(bool animated) {
		TileImage.color = new Color(0.49411765f, 0.74509805f, 0.13333334f);

		if (animated) {
			LeanTween.scale(Rect, Vector3.one, .3f).setFrom(new Vector3(1.2f, 1.2f, 1f)).setDelay(showPlacedAnimationDelay);
		}
	}

	public void FocusIn() {
		LeanTween.scale(Rect, Vector3.one, .1f);
	}

	public void FocusOut() {
		LeanTween.scale(Rect, new Vector3(.9f, .9f, 1f), .1f);
	}

	/// <summary>
	/// True when the position, in the panel's space, falls on this tile's slot (80 units wide).
	/// </summary>
	public bool IsPositionUnder(Vector2 position) {
		return Mathf.Abs(position.x - Rect.localPosition.x) < 40f && Mathf.Abs(position.y - Rect.localPosition.y) < 40f;
	}

	public void OnBeginDrag(PointerEventData eventData) {
		_dragging = !Placed;

		if (_dragging) {
			OnBeginDragEvent(this);
		}
	}

	public void OnDrag(PointerEventData eventData) {
		if (_dragging) {
			Vector2 position = LocalPosition(eventData);
			Rect.localPosition = position;
			OnDragEvent(this, position);
		}
	}

	public void OnEndDrag(PointerEventData eventData) {
		if (_dragging) {
			_dragging = false;
			OnEndDragEvent(this, LocalPosition(eventData));
		}
	}

	private Vector2 LocalPosition(PointerEventData eventData) {
		Vector2 position;
		RectTransformUtility.ScreenPointToLocalPointInRectangle(transform.parent as RectTransform, eventData.position, null, out position);
		return position;
	}
}
