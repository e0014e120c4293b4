/*
 * Main menu panel that holds its buttons, sound images and counters, and animates its four main
 * buttons out and in. AchiveButton, RankButton, the sound images and the counters are not animated
 * here.
 */
using UnityEngine;
using UnityEngine.UI;
using System;

// ================================================================
//     Class MainMenuPanel
//     Vitural function of main menu
// ================================================================
public class MainMenuPanel : BasePanel
{
	// Game logo
    public GameObject Logo;

	// Main button
    public Button PlayButton;
    public Button ConnectFbButton;
    public Button StoreButton;
    public Button SoundButton;

    // Social button
    public Button AchiveButton;
    public Button RankButton;
    
    // Sound image
    public GameObject SoundOnImage;
    public GameObject SoundOffImage;

    // Info
    public Text LevelCount;
    public Text HintCount;

	// Reset panel with animation
    public override void ResetAnimation(Action callback)
    {
        // Scales to (0,0,1) rather than zero so z stays 1.
        LeanTween.scale(PlayButton.GetComponent<RectTransform>(), new Vector3(0, 0, 1), 0.1f);
        LeanTween.scale(ConnectFbButton.GetComponent<RectTransform>(), new Vector3(0, 0, 1), 0.1f);
        LeanTween.scale(StoreButton.GetComponent<RectTransform>(), new Vector3(0, 0, 1), 0.1f);
        // All four tweens take 0.1 s, so only this last one needs to report completion.
        LeanTween.scale(SoundButton.GetComponent<RectTransform>(), new Vector3(0, 0, 1), 0.1f).setOnComplete(callback);
    }

	// Play panel animation
    public override void PlayAnimation()
    {
        // Each button starts at 1.1, overshoots with easeOutBack and settles at 1 over 0.5 s. Each
        // starts 0.05 s after the previous one: 0, 0.05, 0.1 and 0.15 s.
        LeanTween.scale(PlayButton.GetComponent<RectTransform>(), new Vector3(1, 1, 1), 0.5f).setFrom(new Vector3(1.1f, 1.1f, 1)).setEase(LeanTweenType.easeOutBack);
        LeanTween.scale(ConnectFbButton.GetComponent<RectTransform>(), new Vector3(1, 1, 1), 0.5f).setFrom(new Vector3(1.1f, 1.1f, 1)).setDelay(0.05f).setEase(LeanTweenType.easeOutBack);
        LeanTween.scale(StoreButton.GetComponent<RectTransform>(), new Vector3(1, 1, 1), 0.5f).setFrom(new Vector3(1.1f, 1.1f, 1)).setDelay(0.1f).setEase(LeanTweenType.easeOutBack);
        LeanTween.scale(SoundButton.GetComponent<RectTransform>(), new Vector3(1, 1, 1), 0.5f).setFrom(new Vector3(1.1f, 1.1f, 1)).setDelay(0.15f).setEase(LeanTweenType.easeOutBack);
    }
}
