/*
 * Activates Google Play Games as the social platform, then signs the local user in. Whether or not
 * sign-in succeeds, the logo shrinks to 0.8 after 0.5 s, and the callback runs when that tween
 * ends.
 */
using UnityEngine;
using System;
using GooglePlayGames.BasicApi;
using GooglePlayGames;

public class IntroPanel : BasePanel
{
	public GameObject Logo;

	public void ResetAnimation(Action callback) {

		PlayGamesClientConfiguration PlayConfiguration = new PlayGamesClientConfiguration.
            Builder().RequireGooglePlus().Build();

        PlayGamesPlatform.InitializeInstance (PlayConfiguration);
        PlayGamesPlatform.Activate ();

        Social.localUser.Authenticate((bool success) => {
			LeanTween.scale (Logo, new Vector3 (.8f, .8f, .8f), .3f).setDelay (.5f).setOnComplete (callback);
		});
	}
}
