/*
 * Base for UI panels: Start caches the RectTransform and hides the panel, subclasses override the
 * animation hooks, and InstantiatePanel builds one under a canvas.
 */
using UnityEngine;
using System;

public class BasePanel : MonoBehaviour
{
	[HideInInspector] public string BackActionString;

	private RectTransform _rectTransform;

	protected void Start() {
		_rectTransform = gameObject.GetComponent<RectTransform>();
		gameObject.SetActive(false);
	}

	public RectTransform Rect {
		get {
			return _rectTransform;
		}
	}

	/// <summary>
	/// With no animation, the callback runs at once, and a null callback is skipped.
	/// </summary>
	public virtual void ResetAnimation(Action callback) {
		if (callback != null) {
			callback();
		}
	}

	public virtual void PlayAnimation() {

	}

	public static GameObject InstantiatePanel(Canvas DefaultCanvas, GameObject type) {

		GameObject obj = Instantiate(type);

		obj.transform.SetParent(DefaultCanvas.transform);

		RectTransform rect = obj.GetComponent<RectTransform>();

		// Zero offsets put the edges on the anchors and the scale is reset to one. Making it the
		// first sibling draws it behind the canvas's other children.
		rect.offsetMin = Vector2.zero;
		rect.offsetMax = Vector2.zero;
		
		rect.localScale = Vector3.one;

		rect.transform.SetAsFirstSibling();

		return obj;
	}
}
