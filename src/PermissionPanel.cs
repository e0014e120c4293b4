/*
 * Permission prompt whose body text is chosen by the Facebook permission name assigned to Type. It
 * has no animation of its own.
 */
using UnityEngine;
using UnityEngine.UI;
using System;

// ================================================================
//     Class PermissionPanel
//     Vitural function of permission panel
// ================================================================
public class PermissionPanel : BasePanel
{
	// Text
    public Text TitleText;
    public Text InfoText;

    // Button
    public Button CancelButton;
    public Button AllowButton;

    // Type
    private string _type;
    public string Type
    {
        get
        {
            return _type;
        }
        set
        {
            // Only "user_friends" and "publish_actions" change InfoText. Any other value is still
            // stored, but the previous text stays on screen.
            if (value == "user_friends")
            {
                InfoText.text = "Game needs your permission to get your friend's list.";
            }
            else if (value == "publish_actions")
            {
                InfoText.text = "<size=35>Game Needs your permission to save best score and post game image to ask friends for help.</size>\n<size=25><color=#178cc2ff>(Relax, we wont post anything without your permission.)</color></size>";
            }
            _type = value;
        }
    }

	// Reset panel with animation
    public override void ResetAnimation(Action callback)
    {
        // With nothing to animate, the callback runs at once, synchronously inside ResetAnimation.
        callback();
    }

	// Play panel animation
    public override void PlayAnimation()
    {
    }
}
