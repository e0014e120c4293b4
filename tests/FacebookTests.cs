/*
 * Drives the Facebook side of the game with the player's taps, each test first writing its own
 * Facebook file through UseFacebookFile. That file names the player and the friends with their
 * scores, and some tests add a loggedIn flag. Results are read from the view, from PlayerPrefs,
 * from User and from the printed output.
 */
using System.Linq;
using Facebook.Unity;
using UnityEngine;
using Xunit;

public class FacebookTests : SceneTest
{
	/// <summary>
	/// The JSON is left unclosed: each test ends it with a brace, or first adds a loggedIn field
	/// set to true. Only Ann Fox carries a score, 2.
	/// </summary>
	const string Friends = "{\"id\": \"100\", \"name\": \"Sam Lee\", \"friends\": [{\"id\": \"201\", \"name\": \"Ann Fox\", \"score\": 2}, {\"id\": \"202\", \"name\": \"Bo Day\"}, {\"id\": \"203\", \"name\": \"Cy Ray\"}]";

	[Fact]
	public void ConnectAsksForTheMissingPermissionAndFetchesTheScores() {
		UseFacebookFile(Friends + "}");
		StartAt(0);
		Stage.Tap("ConnectFbButton");
		Assert.Contains("== PermissionPanel ==", Stage.View());
		Stage.Tap("AllowButton");

		Assert.DoesNotContain("== PermissionPanel ==", Stage.View());
		Assert.Contains("[ConnectFbButton: LOGOUT]", Stage.View());
		// Only Ann and the player, id 100, are expected, Ann's 2 ahead of the player's 1; Bo and
		// Cy, who have no score in the file, must not appear.
		Assert.Equal(new[] { "201:2", "100:1" }, User.FbFriendsList.Select(f => f.uid + ":" + f.score));

		Stage.Tap("ConnectFbButton");
		Assert.Contains("[ConnectFbButton: CONNECT]", Stage.View());

		Stage.Tap("ConnectFbButton");
		Stage.Tap("CancelButton");
		Assert.DoesNotContain("== PermissionPanel ==", Stage.View());
	}

	[Fact]
	public void ALevelUpListsTheFriendsAndOffersToInformTheOnePassed() {
		UseFacebookFile(Friends + ", \"loggedIn\": true}");
		StartAt(9);
		Stage.Tap("PlayButton");
		SolveWord();
		Assert.Matches("Name: Ann Fox[^#]*Name: ME", Stage.View());
		Assert.Contains("INVITE MORE FRIENDS", Stage.View());

		// This jumps to the last word, so the next solve is a second level-up. There the test
		// expects an offer to inform Ann and a message sent to her id, 201.
		User.GameIndex = 19;
		Stage.Tap("ContinueButton");
		// The rating dialog that follows the first Continue must be closed before play goes on.
		Stage.Tap("RatingBackButton");
		SolveWord();

		Assert.Contains("INFORM Ann", Stage.View());
		Assert.Contains("sent to 201)", Output(() => Stage.Tap("FBButton")));
		Assert.Contains("told", QuickMsgPanel.Instance.MsgText.text);
	}

	[Fact]
	public void ALevelUpAfterThePermissionPanelIsCancelledListsThePlayer() {
		UseFacebookFile(Friends + "}");
		StartAt(9);
		Stage.Tap("ConnectFbButton");
		Stage.Tap("CancelButton");
		Stage.Tap("PlayButton");
		SolveWord();

		Assert.Contains("Name: ME", Stage.View());
	}

	[Fact]
	public void InvitesEarnHintsUpToThirtyInAll() {
		UseFacebookFile(Friends + ", \"loggedIn\": true}");
		StartAt(0);
		// Starting one short of thirty, the invites add one hint in all: GameHint goes from 10 to
		// 11 and InviteCount stops at 30.
		PlayerPrefs.SetInt("InviteCount", 29);
		Stage.Tap("StoreButton");
		Stage.Tap("InviteButton");

		string shown = Output(() => Stage.Tap("InviteButton"));

		Assert.Contains("ReceivedHintText: +1", shown);
		Assert.Equal(11, PlayerPrefs.GetInt("GameHint"));
		Assert.Equal(30, PlayerPrefs.GetInt("InviteCount"));
	}

	[Fact]
	public void AskingFriendsWhenLoggedOutLogsInThenPostsTheScreenshot() {
		UseFacebookFile(Friends + "}");
		StartAt(0);
		Stage.Tap("PlayButton");
		Stage.Tap("AskButton");
		Assert.Contains("== PermissionPanel ==", Stage.View());

		string shown = Output(() => Stage.Tap("AllowButton"));

		Assert.Contains("photo Screenshot.png posted", shown);
		Assert.Contains("MsgText: A screenshot of the game posted on your wall.", shown);
		Assert.True(FB.IsLoggedIn);
	}

	[Fact]
	public void TheAchievementsButtonOpensNoPlatformHere() {
		StartAt(0);
		Assert.Contains("no achievements", Output(() => Stage.Tap("AchiveButton")));
	}
}
