// Stand-in for the Facebook SDK (Facebook.Unity) with its login and Graph server: not the SDK, a
// plain local answer to the calls the game makes. The environment variable FACEBOOK_STANDIN may name
// a JSON file with the player ("id", "name", an optional "score"), the permissions the player grants
// ("grants"), whether a login is already saved ("loggedIn") and "friends" ([{"id", "name", "score"}],
// the score left out for one who has posted none). Without it: one player with no friends who grants
// what is asked.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text.Json;
using UnityEngine;

namespace Facebook.Unity
{
	public delegate void FacebookDelegate<T>(T result);

	public enum HttpMethod { GET, POST }

	public interface IResult
	{
		string RawResult { get; }
		string Error { get; }
	}

	public interface IGraphResult : IResult {}
	public interface ILoginResult : IResult {}
	public interface IAppRequestResult : IResult {}
	public interface IShareResult : IResult { string PostId { get; } }

	class Result : IGraphResult, ILoginResult, IAppRequestResult, IShareResult
	{
		public string RawResult { get; set; } = "{}";
		public string Error { get; set; }
		public string PostId { get; set; }
	}

	public class AccessToken
	{
		public static AccessToken CurrentAccessToken { get; internal set; }
		public string UserId { get; internal set; }
		public IEnumerable<string> Permissions { get; internal set; }
	}

	public static class FB
	{
		class Player
		{
			public string id = "1", name = "Player";
			public int? score;
			public string[] grants = { "public_profile", "user_friends", "publish_actions" };
			public bool loggedIn = false;
			public List<Player> friends = new List<Player>();
		}

		static Player _player;

		public static bool IsInitialized { get; private set; }
		public static bool IsLoggedIn { get { return AccessToken.CurrentAccessToken != null; } }

		internal static void Reset() {
			IsInitialized = false;
			AccessToken.CurrentAccessToken = null;
		}

		public static void Init(Action onInitComplete, Action<bool> onHideUnity) {
			string path = Environment.GetEnvironmentVariable("FACEBOOK_STANDIN");
			_player = string.IsNullOrEmpty(path) ? new Player() : JsonSerializer.Deserialize<Player>(File.ReadAllText(path), new JsonSerializerOptions { IncludeFields = true });
			IsInitialized = true;
			if (_player.loggedIn) Grant(_player.grants);
			onInitComplete();
		}

		public static void ActivateApp() {}

		/// <summary>Logged in with what was granted before and what is asked now, as far as the player grants it.</summary>
		static void Grant(IEnumerable<string> asked) {
			IEnumerable<string> had = IsLoggedIn ? AccessToken.CurrentAccessToken.Permissions : new string[0];
			AccessToken.CurrentAccessToken = new AccessToken { UserId = _player.id, Permissions = had.Union(asked.Intersect(_player.grants)).ToList() };
		}

		public static void LogInWithReadPermissions(IEnumerable<string> permissions, FacebookDelegate<ILoginResult> callback) {
			Grant(permissions);
			callback(new Result());
		}

		public static void LogInWithPublishPermissions(IEnumerable<string> permissions, FacebookDelegate<ILoginResult> callback) {
			Grant(permissions);
			callback(new Result());
		}

		public static void LogOut() { AccessToken.CurrentAccessToken = null; }

		public static void API(string query, HttpMethod method, FacebookDelegate<IGraphResult> callback, WWWForm formData = null) {
			var result = new Result();
			if (method == HttpMethod.GET && query.EndsWith("/scores")) {
				var scored = _player.friends.Append(_player).Where(p => p.score != null).OrderByDescending(p => p.score);
				result.RawResult = JsonSerializer.Serialize(new { data = scored.Select(p => new { user = new { p.id, p.name }, score = p.score.Value }) });
			} else if (method == HttpMethod.POST && query == "/me/scores") {
				_player.score = int.Parse(formData.fields["score"]);
			} else if (method == HttpMethod.POST && query == "me/photos") {
				Debug.Log("(Facebook: photo " + formData.fields["image"] + " posted)");
				result.RawResult = "{\"id\":\"" + _player.id + "_photo\"}";
			} else {
				result.Error = "unknown request " + method + " " + query;
			}
			callback(result);
		}

		public static void AppRequest(string message, IEnumerable<string> to, IEnumerable<object> filters, IEnumerable<string> excludeIds, int? maxRecipients, string data, string title, FacebookDelegate<IAppRequestResult> callback) {
			string ids = string.Join(",", to ?? _player.friends.Select(f => f.id));
			Debug.Log("(Facebook: request \"" + message + "\" sent to " + ids + ")");
			callback(new Result { RawResult = ids == string.Empty ? "{\"cancelled\":true}" : JsonSerializer.Serialize(new { request = "1", to = ids }) });
		}

		public static void FeedShare(string toId, Uri link, string linkName, string linkCaption, string linkDescription, Uri picture, string mediaSource, FacebookDelegate<IShareResult> callback) {
			Debug.Log("(Facebook: shared " + link + ": " + linkCaption + ")");
			if (callback != null) callback(new Result { PostId = _player.id + "_post" });
		}

		public static void LogAppEvent(string logEvent, float? valueToSum = null) { Debug.Log("(Facebook: event " + logEvent + " " + valueToSum + ")"); }
		public static void LogPurchase(float logPurchase) { Debug.Log("(Facebook: purchase " + logPurchase + ")"); }
	}
}
