using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Shows a short message over the screen and hides it again after a moment.
/// </summary>
public class QuickMsgPanel : BasePanel
{
	public static QuickMsgPanel Instance;

	public Text MsgText;

	void Awake() {
		Instance = this;
	}

	public void Show(string message) {
		MsgText.text = message;
		gameObject.SetActive(true);
		transform.SetAsLastSibling();

		LeanTween.value(gameObject, 0f, 1f, 2f).setOnComplete(() => {
			gameObject.SetActive(false);
			transform.SetAsFirstSibling();
		});
	}
}
