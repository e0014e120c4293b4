using System;
using OnePF;
using UnityEngine;
using Xunit;

public class StoreTests : SceneTest
{
	[Fact]
	public void APurchaseAddsItsPackOnlyWhenPaid() {
		StartAt(0);
		Stage.Tap("StoreButton");
		Stage.Tap("Buy1Button");
		Assert.Equal(10, PlayerPrefs.GetInt("GameHint"));

		OpenIAB.AnswerPaidInTest();
		string shown = Output(() => Stage.Tap("Buy2Button"));

		// 55 is the starting 10 plus the 45 of the second pack.
		Assert.Equal(55, PlayerPrefs.GetInt("GameHint"));
		Assert.Contains("ValueText: +45", shown);
	}

	[Fact]
	public void AShareOnFacebookAddsThreeHints() {
		UseFacebookFile("{\"loggedIn\": true}");
		StartAt(0);
		Stage.Tap("StoreButton");
		Stage.Tap("FbShareButton");

		Assert.Equal(13, PlayerPrefs.GetInt("GameHint"));
	}

	[Fact]
	public void TheRewardComesOnceADayAndGrowsAlongTheStreak() {
		Stage.Build();
		Assert.Contains("RewardCointText: HINTS +3", Stage.View());
		Stage.Tap("RewardContinueButton");
		Assert.Equal(13, PlayerPrefs.GetInt("GameHint"));

		Stage.Build();
		Assert.DoesNotContain("RewardCointText", Stage.View());

		// A bonus taken yesterday continues the streak and raises the reward to 5, while a gap of
		// two days starts it over at 3.
		PlayerPrefs.SetString("BonusDate", DateTime.Today.AddDays(-1).ToString("yyyy-MM-dd"));
		Stage.Build();
		Assert.Contains("RewardCointText: HINTS +5", Stage.View());

		PlayerPrefs.SetString("BonusDate", DateTime.Today.AddDays(-2).ToString("yyyy-MM-dd"));
		Stage.Build();
		Assert.Contains("RewardCointText: HINTS +3", Stage.View());
	}

	[Fact]
	public void TheRatingDialogAsksUntilPosted() {
		StartAt(9);
		Stage.Tap("PlayButton");
		SolveWord();
		Stage.Tap("ContinueButton");
		Assert.Contains("[RatingPostButton]", Stage.View());
		Stage.Tap("RatingPostButton");
		Assert.Equal(1, PlayerPrefs.GetInt("Rating"));

		// StartAt keeps this test's PlayerPrefs file, so the Rating of 1 saved above must stop the
		// dialog from coming back.
		StartAt(19);
		Stage.Tap("PlayButton");
		SolveWord();
		Stage.Tap("ContinueButton");

		Assert.DoesNotContain("RatingPostButton", Stage.View());
	}

	[Fact]
	public void TheSoundButtonMutesAndStaysMuted() {
		StartAt(0);
		Stage.Tap("SoundButton");

		Assert.Contains("<SoundOffImage>", Stage.View());
		// When muted, the click still plays, but at volume 0.
		Assert.Contains("(plays ButtonClick at volume 0)", Output(() => Stage.Tap("StoreButton")));

		Stage.Build();
		Assert.Contains("<SoundOffImage>", Stage.View());
	}
}
