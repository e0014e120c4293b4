/*
 * Level-up screen that animates its texts, buttons and high-score list in and out, and sets the
 * Facebook button's label and mode from the friend score list. ResetLevel writes the level text
 * and returns the button to connect mode. ResetHighScore either builds the score rows or re-tweens
 * existing rows to their new ranks, then picks invite, inform or share. UpdateAfterFacebookLogin
 * switches to invite once a login exists. The chosen mode and the passed friend's id stay in the
 * public fields fbCurrentType and skippedFriendId.
 */
using UnityEngine;
using UnityEngine.UI;
using System;
using System.Collections.Generic;
using Facebook.Unity;

// ================================================================
//     Class LevelUpPanel
//     Vitural function of level up panel
// ================================================================
public class LevelUpPanel : BasePanel
{
	// Game logo
    public Image Logo;

	// Text
    public Text LevelUpText;
    public Text HintEarnedText;

	// Button
    public Button ContinueButton;
    public Button FBButton;

	// Highscore
    public GameObject HighScoresUI;
    public GameObject HighScoreContainer;
    public GameObject InfoText;
    public GameObject ScoreItemType;

	// Current FB button type
    public enum FbButtonType { CONNECT, INVITE, SHARE, INFORM }
    /// <summary>
    /// Kept as an int, so every comparison casts FbButtonType; the enum's declaration order fixes
    /// the numbers 0 to 3 noted here.
    /// </summary>
    public int fbCurrentType = (int)FbButtonType.CONNECT;   // 0: connect, 1: invite, 2: share, 3: inform

    // Reset panel with animation
    public override void ResetAnimation(Action callback)
    {
        // Snaps everything to its hidden pose in 0.1 s: the texts scale to zero, the buttons drop
        // to y -400 and the score list slides right to x 450.
        LeanTween.scale(LevelUpText.GetComponent<RectTransform>(), Vector3.zero, 0.1f);
        LeanTween.scale(HintEarnedText.GetComponent<RectTransform>(), Vector3.zero, 0.1f);
        LeanTween.moveY(ContinueButton.GetComponent<RectTransform>(), -400, 0.1f);
        LeanTween.moveY(FBButton.GetComponent<RectTransform>(), -400, 0.1f);
        // All five tweens share the 0.1 s duration, so the callback on this last one fires when
        // the whole panel is hidden.
        LeanTween.moveX(HighScoresUI.GetComponent<RectTransform>(), 450, 0.1f).setOnComplete(callback);
    }

	// Play panel animation
    public override void PlayAnimation()
    {
        // Staggered entry: the level text grows at once, the hint text after 0.2 s, and the
        // buttons rise at 0.3 s and 0.4 s. The score list slides in after 2 s.
        LeanTween.scale(LevelUpText.GetComponent<RectTransform>(), Vector3.one, 0.3f);
        LeanTween.scale(HintEarnedText.GetComponent<RectTransform>(), Vector3.one, 0.3f).setDelay(0.2f);
        LeanTween.moveY(ContinueButton.GetComponent<RectTransform>(), 0, 0.3f).setDelay(0.3f);
        LeanTween.moveY(FBButton.GetComponent<RectTransform>(), 0, 0.3f).setDelay(0.4f);
        LeanTween.moveX(HighScoresUI.GetComponent<RectTransform>(), 0, 0.5f).setDelay(2.0f);
    }

	// Update level information
    public string skippedFriendId = string.Empty;
    /// <summary>
    /// Resets only the texts, InfoText and the button mode; existing score rows and skippedFriendId
    /// are left untouched.
    /// </summary>
    public void ResetLevel(int levelValue)
    {
        // Example: levelValue 7 gives two rich-text lines, LEVEL UP at size 47 and 7 at size 94.
        LevelUpText.text = "<size=47>LEVEL UP</size>\n<size=94>" + levelValue + "</size>";
        HintEarnedText.text = "<size=20><color=#ffffffff>YOU HAVE EARNED</color></size>\n<size=40><color=#f14e51ff>+3 HINTS</color></size>";

    	// Reset button text
        FBButton.GetComponentInChildren<Text>().text = "<size=28>CONNECT WITH FACEBOOK</size>";

    	// Hide high score
        InfoText.SetActive(true);
    	fbCurrentType = (int)FbButtonType.CONNECT;
    }

	// Update high score
    public void ResetHighScore(List<FbFriend> list, List<FbFriend> lastList)
    {
    	// Show high score
    	InfoText.SetActive(false);
        // A null or empty list leaves InfoText hidden and the button label and mode unchanged.
        if (list != null && list.Count > 0)
        {
        	string skippedFriendName = string.Empty;
            // Rows are placed 80 units apart from y -45: row 0 at -45, row 1 at -125, row 2 at
            // -205.
            int nextPosY = -45;

        	// Init high score
        	if (HighScoreContainer.transform.childCount == 0)
        	{
        		// First call, when the container is empty: one row is instantiated from
        		// ScoreItemType per list entry, in list order.
        		for (int i = 0; i < list.Count; i++)
        		{
        			GameObject item = GameObject.Instantiate(ScoreItemType);
	                item.transform.SetParent(HighScoreContainer.transform);
	                RectTransform rt = item.GetComponent<RectTransform>();
	                // SetParent keeps the world transform by default, so scale and local position
	                // are set explicitly after parenting.
	                rt.localScale = Vector3.one;
	                rt.localPosition = new Vector3(160, nextPosY);
	                ScoreItem itemScript = item.GetComponent<ScoreItem>();
	                itemScript.Assign(list[i]);
	                nextPosY -= 80;
        		}
        	}

        	// Update high score
        	else
        	{
        		// Replace items
	        	for (int i = 0, imax = HighScoreContainer.transform.childCount; i < imax; i++)
	            {
	            	// On later calls, each existing row looks up its user's new index in the list
	            	// by uid. A row whose child position differs from that index swaps places with
	            	// the row at that index by tween. The child order itself never changes.
	            	ScoreItem itemScript = HighScoreContainer.transform.GetChild(i).GetComponent<ScoreItem>();
	            	int listIndex = list.FindIndex(x => x.uid == itemScript.uid);
	                if (listIndex != i)
	                {
	                	// Replace source item
	                	itemScript.LevelText.text = list[listIndex].score + string.Empty;

	                	// Setup skipped friend
	                	skippedFriendName = list[i].name;
	                	// The passed friend is whoever now holds this rank in the new list. If
	                	// several rows move, the last one processed wins.
	                	skippedFriendId = list[i].uid;

	                	// Replace
	                	LeanTween.moveY(HighScoreContainer.transform.GetChild(i).GetComponent<RectTransform>(), nextPosY - listIndex * 80, 0.5f);
	                	// Here nextPosY is still -45, since no rows were created. Example: at i =
	                	// 1 with listIndex 0, child 1 moves to -45 and child 0 moves to -125.
	                	LeanTween.moveY(HighScoreContainer.transform.GetChild(listIndex).GetComponent<RectTransform>(), nextPosY - i * 80, 0.5f);
	                }
	            }
        	}

        	// Update button and button behaviour
            if (list.Count == 1)
            {
                // A one-entry list means invite, even if a friend was passed.
                fbCurrentType = (int)FbButtonType.INVITE;
            }
            else if (skippedFriendName != string.Empty)
            {
            	// A friend was passed in this update, so the button offers to inform them.
            	fbCurrentType = (int)FbButtonType.INFORM;
            }
            else if (HighScoreContainer.transform.GetChild(0).GetComponent<ScoreItem>().uid == AccessToken.CurrentAccessToken.UserId)
            {
                // Otherwise the row at child index 0 is compared with the logged-in user's id; a
                // match selects share.
                fbCurrentType = (int)FbButtonType.SHARE;
            }
            else
            {
                fbCurrentType = (int)FbButtonType.INVITE;
            }

            // Change the FB button text
            switch (fbCurrentType)
            {
                // Every branch above yields INVITE, INFORM or SHARE, so CONNECT needs no case
                // here.
                case (int)FbButtonType.INVITE:
                    FBButton.GetComponentInChildren<Text>().text = "<size=18><color=#ffa800ff>EARN UP TO 30 FREE HINTS!</color></size>\n<size=28><color=#ffffffff>INVITE MORE FRIENDS</color></size>";
                    break;
                case (int)FbButtonType.INFORM:
                	string nameOnly = skippedFriendName;
                	// Only the first word of the name is shown: "Ann Lee" becomes "Ann", and a
                	// name without a space is used whole.
                	int indexOfSpace = skippedFriendName.IndexOf(" ");
                    if (indexOfSpace != -1)
					{
    					nameOnly = skippedFriendName.Substring(0, indexOfSpace);
					}
                	FBButton.GetComponentInChildren<Text>().text = "<size=18><color=#ffa800ff>YOU HAVE JUST BEAT " + nameOnly +"</color></size>\n<size=28><color=#ffffffff>INFORM " + nameOnly +"</color></size>";
                    break;
                case (int)FbButtonType.SHARE:
                	FBButton.GetComponentInChildren<Text>().text = "<size=18><color=#ffa800ff>BRAG ABOUT YOURSELF!</color></size>\n<size=28><color=#ffffffff>SHARE WITH FRIENDS</color></size>";
                    break;
            }
        }
    }

    // Update Facebook button after user connects with FB
    public void UpdateAfterFacebookLogin()
    {
        // While not logged in this does nothing, leaving connect mode and its label in place.
        if (FB.IsLoggedIn)
        {
            fbCurrentType = (int)FbButtonType.INVITE;
            FBButton.GetComponentInChildren<Text>().text = "<size=18><color=#ffa800ff>EARN UP TO 30 FREE HINTS!</color></size>\n<size=28><color=#ffffffff>INVITE MORE FRIENDS</color></size>";
        }
    }
}
