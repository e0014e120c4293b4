// Stand-in for the Google Play Games plug-in (GooglePlayGames), a sign-in service: plain, with
// only the members the game calls. Sign-in itself goes through Social, which answers that no one
// is signed in.
namespace GooglePlayGames.BasicApi
{
	public class PlayGamesClientConfiguration
	{
		public class Builder
		{
			public Builder RequireGooglePlus() { return this; }
			public PlayGamesClientConfiguration Build() { return new PlayGamesClientConfiguration(); }
		}
	}
}

namespace GooglePlayGames
{
	public static class PlayGamesPlatform
	{
		public static void InitializeInstance(BasicApi.PlayGamesClientConfiguration configuration) {}
		public static void Activate() {}
	}
}
