/*
 * Popup layer that shows one of three dialogs (received hints, rating request, daily reward) over
 * a dimmed overlay. Each dialog drops in from y 700 and slides back out. Show moves only the
 * dialog itself. PlayAnimation activates the panel, draws it on top and fades the overlay to 0.7.
 * Hide finds the active dialog, animates it and the overlay away, then deactivates both. For the
 * reward dialog, Hide also credits the stored hint amount through GameController.
 */
using UnityEngine;
using UnityEngine.UI;
using System;

// ================================================================
//     Class PopupPanel
//     Vitural function of rating
// ================================================================
public class PopupPanel : BasePanel
{
    // Overlay
    public GameObject Overlay;

    // Received hint
    public GameObject ReceivedHintDialog;
    public Text ReceivedHintText;

    // Rating
    public GameObject RatingDialog;
    public Button RatingPostButton;
    public Button RatingBackButton;

    // Daily bonus
    public GameObject RewardDialog;
    public Text RewardCointText;
    public Text RewardNextCoin;
    public Button RewardContinueButton;

    // Sound
    public SoundController SoundController;

    /// <summary>
    /// All dialogs start inactive, because Hide uses activeSelf to tell which one is open.
    /// </summary>
    private void Start()
    {
        // Call Parent 
        base.Start();

        // Init UI
        ReceivedHintDialog.SetActive(false);
        RatingDialog.SetActive(false);
        RewardDialog.SetActive(false);

        // Subscribe press event
        RatingPostButton.onClick.AddListener(() => 
        {
            // Open rating link
            Application.OpenURL("market://details?id=com.zalreza.wordmaster");
            // The "Rating" pref is set to 1 as soon as the store page is opened.
            PlayerPrefs.SetInt("Rating", 1);

            // Hide current
            Hide();
        });
        RatingBackButton.onClick.AddListener(() => 
        {
            // Hide current
            Hide();
        });

    	// Reward continue button
        RewardContinueButton.onClick.AddListener(() => 
        {
            // Hide current
            Hide();
        });
    }

	/* Reset panel with animation */
    public override void ResetAnimation(Action callback)
    {
        // Parks all three dialogs at y 700 and fades the overlay out; the callback waits on the
        // overlay fade.
        LeanTween.moveY(RatingDialog.GetComponent<RectTransform>(), 700, 0.1f);
        LeanTween.moveY(ReceivedHintDialog.GetComponent<RectTransform>(), 700, 0.1f);
        LeanTween.moveY(RewardDialog.GetComponent<RectTransform>(), 700, 0.1f);
        LeanTween.alpha(Overlay.GetComponent<RectTransform>(), 0, 0.1f).setOnComplete(callback);
    }

	/* Play panel animation */
    public override void PlayAnimation()
    {
        // Activating the panel and making it the last sibling draws the popup above the other UI
        // under the same parent.
        this.gameObject.SetActive(true);
        this.gameObject.transform.SetAsLastSibling();
        LeanTween.alpha(Overlay.GetComponent<RectTransform>(), 0.7f, 0.5f);
    }

    /// <summary>
    /// Hint amount of the reward dialog now shown; it is credited and zeroed when that dialog is
    /// hidden.
    /// </summary>
    private int _rewardHintValue = 0;

    /* Reward daily bonus */
    public void ShowRewardDialog(int rewardCount)
    {
        // rewardCount indexes this seven-entry table, so it must be 0 to 6: 0 gives 3 hints and 6
        // gives 20.
        int[] rewards = { 3, 5, 7, 10, 12, 15, 20 };
        RewardCointText.text = "HINTS +" + rewards[rewardCount];
        RewardNextCoin.text = "More hints after 24 hours\nPlay everyday & earn free Hints";
        _rewardHintValue = rewards[rewardCount];
        Show(RewardDialog);
    }
    
	/* Show rating */
    public void ShowRatingDialog()
    {
        Show(RatingDialog);
    }

    // Show received hint
    public void ShowReceivedHintDialog(int hintCount)
    {
        ReceivedHintText.text = "0";
        Show(ReceivedHintDialog);

        // Score count
        LeanTween.value(this.gameObject, 1.0f, hintCount, 1.5f).setDelay(0.5f).setOnUpdate(
            (float value) =>
            {
                // The tween counts from 1 to hintCount over 1.5 s after a 0.5 s delay. Text and
                // sound change only when the integer part changes, so hintCount 5 shows +1 to +5
                // with one sound each.
                if (ReceivedHintText.text != "+" + (int)value)
                {
                    ReceivedHintText.text = "+" + (int)value;

                    // Play sound
                    this.SoundController.Play(this.SoundController.HintIncrement);
                }
            });
        // Over the same window the text shrinks from 1 to 0.8, and HintCollected plays when it
        // ends at 2 s.
        LeanTween.scale(ReceivedHintText.GetComponent<RectTransform>(), new Vector3(0.8f, 0.8f, 1), 1.5f).setDelay(0.5f).setFrom(Vector3.one).setEase(LeanTweenType.easeInBack).setOnComplete(() =>
        {
            // Play sound
            this.SoundController.Play(this.SoundController.HintCollected);
        });

        // Score grow and shrink
        LeanTween.scale(ReceivedHintText.GetComponent<RectTransform>(), Vector3.one, 0.5f).setDelay(2f).setEase(LeanTweenType.easeOutBack);
        // This 0-to-1 tween serves only as a timer: Hide runs 3.5 s after the call, once the text
        // has grown back to 1 at 2.5 s.
        LeanTween.value(this.gameObject, 0.0f, 1.0f, 1.0f).setDelay(2.5f).setOnComplete(Hide);
    }

    /* Show base dialog */
    void Show(GameObject go)
    {
        // Play sound
        this.SoundController.Play(this.SoundController.HintShow);

        go.SetActive(true);
        // The dialog enters from y 700 to 0 in 0.5 s.
        LeanTween.moveY(go.GetComponent<RectTransform>(), 0, 0.5f).setFrom(700).setEase(LeanTweenType.easeInBack);
    }
    
    /* Hide all popup popup */
    public void Hide()
    {
        // Play sound
        this.SoundController.Play(this.SoundController.HintHide);

        GameObject go = null;

        // Checked in the order rating, received hint, reward; only the first active one is
        // animated out.
        if (this.RatingDialog.activeSelf)
        {
            go = this.RatingDialog;
        }
        else if (this.ReceivedHintDialog.activeSelf)
        {
            go = this.ReceivedHintDialog;
        }
        else if (this.RewardDialog.activeSelf)
        {
            go = this.RewardDialog;
        }

        LeanTween.moveY(go.GetComponent<RectTransform>(), 700, 0.3f).setEase(LeanTweenType.easeOutBack);
        LeanTween.alpha(Overlay.GetComponent<RectTransform>(), 0, 0.3f).setOnComplete(() =>
        {
            // Deactivation waits for the overlay fade. The panel then becomes the first sibling,
            // so it is drawn behind the others.
            go.gameObject.SetActive(false);
            this.gameObject.SetActive(false);
            this.gameObject.transform.SetAsFirstSibling();

            // Update hint
            if (go == RewardDialog)
            {
                // Credited only when the reward dialog closes, then zeroed so a later Hide cannot
                // add it again.
                GameController.Instance.UpdateHintAfterPurchase(_rewardHintValue);
                _rewardHintValue = 0;
            }
        });
    }
}
