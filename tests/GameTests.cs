/*
 * Plays the word game through the player's taps and drags, checking both what the view shows and
 * what PlayerPrefs keeps. The tests cover a first run, solved words, hints, the level-up after the
 * tenth word and the end after the last.
 */
using UnityEngine;
using Xunit;

public class GameTests : SceneTest
{
	[Fact]
	public void AFirstRunReachesTheMainMenuWithLevelOneAndTenHints() {
		Stage.Build();

		string view = Stage.View();
		Assert.Contains("== MainMenuPanel ==", view);
		Assert.Contains("LevelCount: 1", view);
		Assert.Contains("HintCount: 10", view);
	}

	[Fact]
	public void ASolvedWordBringsTheNextAndIsSaved() {
		Stage.Build();
		Stage.Tap("PlayButton");
		Assert.Contains("HintText: Pet that purrs", Stage.View());

		SolveWord();

		Assert.Contains("HintText: Star of our days", Stage.View());
		Assert.Equal(1, PlayerPrefs.GetInt("GameIndex"));
	}

	[Fact]
	public void AHalfDoneWordComesBackAsItWasAfterARestart() {
		StartAt(4);
		Stage.Tap("PlayButton");
		Stage.Tap("HintButton");
		string view = Stage.View();

		Stage.Build();
		Stage.Tap("PlayButton");

		// Only the text from the first tile on is compared, so the tiles, including the one a hint
		// locked, must come back exactly as they were.
		Assert.Equal(view.Substring(view.IndexOf("#1")), Stage.View().Substring(Stage.View().IndexOf("#1")));
	}

	[Fact]
	public void AHintLocksATileAndCostsOneAndWithNoneTheStoreOpens() {
		StartAt(4);
		Stage.Tap("PlayButton");
		Stage.Tap("HintButton");

		// A tile followed by an asterisk is a locked one, and exactly one must be shown after a
		// single hint.
		Assert.Single(System.Text.RegularExpressions.Regex.Matches(Stage.View(), @"#\d+ \w\*"));
		Assert.Equal(9, PlayerPrefs.GetInt("GameHint"));

		// With no hints left, the hint button must open the store and leave the count at zero.
		PlayerPrefs.SetInt("GameHint", 0);
		Stage.Build();
		Stage.Tap("PlayButton");
		Stage.Tap("HintButton");

		Assert.Contains("== StorePanel ==", Stage.View());
		Assert.Equal(0, PlayerPrefs.GetInt("GameHint"));
	}

	[Fact]
	public void TheTenthWordLevelsUpWithThreeHintsAndContinueGoesOn() {
		StartAt(9);
		Stage.Tap("PlayButton");
		SolveWord();

		Assert.Contains("LevelUpText: LEVEL UP / 2", Stage.View());
		// 13 is the 10 given by StartAt plus the 3 that the level-up adds.
		Assert.Equal(13, PlayerPrefs.GetInt("GameHint"));

		Stage.Tap("ContinueButton");

		Assert.Contains("HintText: Wax light", Stage.View());
	}

	[Fact]
	public void TheLastWordEndsTheGameAndResetGoesBackToTheFirst() {
		StartAt(19);
		Stage.Tap("PlayButton");
		SolveWord();
		Stage.Tap("ContinueButton");

		Assert.Contains("== GameEndPanel ==", Stage.View());
		Assert.Contains("mailto:support@game-site.example", Output(() => Stage.Tap("MailButton")));

		Stage.Tap("ResetButton");
		Stage.Tap("PlayButton");

		Assert.Contains("HintText: Pet that purrs", Stage.View());
		Assert.Equal(0, PlayerPrefs.GetInt("GameIndex"));
	}
}
