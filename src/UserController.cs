using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System;
using UnityEngine.UI;
using System.Linq;
using SimpleJSON;

#if UNITY_EDITOR
	using UnityEditor.Events;
#endif

using Facebook.Unity;

public class UserController : MonoBehaviour
{
	public int GameIndex;
	public int GameHint;
	public List<FbFriend> FbFriendsList = new List<FbFriend>();
	public List<FbFriend> LastFbFriendList;

	private string _fbAppId = "YOUR_FACEBOOK_APP_ID";

	private string _gameIndexKey = "GameIndex";

	public event UpdateDisplayDelegate UpdateDisplay;

	public event ShowPermissionPanelDelegate ShowPermissionPanel;

	private void Start()
	{
		GameIndex = PlayerPrefs.GetInt (_gameIndexKey, 0);

		if (PlayerPrefs.GetString ("installedNow", "NO") == "NO") {
			GameHint = PlayerPrefs.GetInt ("GameHint", 10);
			PlayerPrefs.SetInt ("GameHint", 10);
			PlayerPrefs.SetString ("installedNow", "YES");
		} else {
			GameHint = PlayerPrefs.GetInt ("GameHint", 0);
		}

		if (FB.IsInitialized == false) {
			// Initialize the Facebook SDK
			FB.Init(delegate {
				if(FB.IsInitialized) {
					FB.ActivateApp();

					if(FB.IsLoggedIn) {

						Dictionary<string,bool> permissions = new Dictionary<string,bool>() {
							{"public_profile",false}
							,{"user_friends",false}
							,{"publish_actions",false}
						};

						foreach(string p in AccessToken.CurrentAccessToken.Permissions) {
							permissions[p] = true;
						}

						if(permissions["public_profile"] && permissions["user_friends"] && permissions["publish_actions"]) {
							GetAllScoresFromFacebook();
						} else {

							LogoutFromfacebook();

							UpdateDisplay();
						}
					} else {
						UpdateDisplay();
					}
				} else {
					UpdateDisplay();
				}
			}, null);
		} else {
			FB.ActivateApp();
			UpdateDisplay();
		}
	}

	private void GetAllScoresFromFacebook() {
		FbFriendsList = new List<FbFriend> ();

		if (FB.IsLoggedIn) {
			FB.API ("/" + _fbAppId + "/scores", HttpMethod.GET, delegate(IGraphResult results) {

				Debug.Log(results.RawResult);

				if(results.Error != null) {
					LogoutFromfacebook();
					return;
				}

				JSONArray ja = JSONNode.Parse(results.RawResult)["data"].AsArray;

				int myOldScore = -1;
				int myIndex = -1;

				for(int i = 0; i < ja.Count; i++) {
					FbFriendsList.Add (new FbFriend(ja[i]["user"]["id"], ja[i]["user"]["name"], ja[i]["score"].AsInt));

					if((string) ja[i]["user"]["id"] == AccessToken.CurrentAccessToken.UserId) {
						myIndex = i;
						myOldScore = ja[i]["score"].AsInt;
					}
				}

				int myNewScore = GameIndex/10 + 1;

				// The scores hold only players who have posted one, so on a first connect the player
				// is added here.
				if(myIndex == -1) {
					FbFriendsList.Add (new FbFriend(AccessToken.CurrentAccessToken.UserId, string.Empty, myNewScore));
					myIndex = FbFriendsList.Count - 1;
				}

				if(myNewScore > myOldScore) {
					// POST SCORE
					WWWForm form = new WWWForm();
					form.AddField("score",myNewScore);

					FB.API("/me/scores", HttpMethod.POST, delegate(IGraphResult result) {
						Debug.Log (result.RawResult);
					}, form);

					string myName = FbFriendsList[myIndex].name;
					FbFriendsList.RemoveAt(myIndex);
					FbFriendsList.Add(new FbFriend(AccessToken.CurrentAccessToken.UserId, myName, myNewScore));

					FbFriendsList = FbFriendsList.OrderByDescending(o => o.score).ToList();
				}

				UpdateDisplay();
			});
		} else {
			UpdateDisplay();
		}
	}

	public void UpdateMyScoreInLocal() {
		PlayerPrefs.SetInt (_gameIndexKey, GameIndex);

		if(FB.IsLoggedIn) {
			LastFbFriendList = FbFriendsList.ToList();
			int myIndex = FbFriendsList.FindIndex(e => e.uid == AccessToken.CurrentAccessToken.UserId);
			if(myIndex == -1) {
				FbFriendsList.Add (new FbFriend(AccessToken.CurrentAccessToken.UserId, string.Empty, 0));
				myIndex = FbFriendsList.Count - 1;
			}
			string myName = FbFriendsList[myIndex].name;
			FbFriendsList.Remove(FbFriendsList[myIndex]);
			FbFriendsList.Add(new FbFriend(AccessToken.CurrentAccessToken.UserId, myName, GameIndex/10 + 1));
			FbFriendsList = FbFriendsList.OrderByDescending(o => o.score).ToList();
		}
	}

	public void UpdateMyScoreInFacebook() {
		if(FB.IsLoggedIn) {
			WWWForm form = new WWWForm();
			form.AddField("score",GameIndex/10 + 1);

			FB.API("/me/scores", HttpMethod.POST, delegate(IGraphResult result) {
				Debug.Log (result.RawResult);
			}, form);
		}

		Social.ReportScore (GameIndex/10 + 1, "YOUR_LEADERBOARD_ID", delegate(bool status) {});
	}

	public void UpdateMyHint() {
		PlayerPrefs.SetInt ("GameHint", GameHint);
	}

	public bool IsFBLoggedIn() {
		return FB.IsLoggedIn;
	}

	public void LoginToFacebookRead() {
		List<string> readPermissions = new List<string>(){ "public_profile", "user_friends"};

		FB.LogInWithReadPermissions(readPermissions, delegate(ILoginResult result) {

			if(FB.IsLoggedIn) {
				Dictionary<string,bool> permissions = new Dictionary<string,bool>() {
					{"public_profile",false}
					,{"user_friends",false}
					,{"publish_actions",false}
				};
				
				foreach(string p in AccessToken.CurrentAccessToken.Permissions) {
					permissions[p] = true;
				}

				if(permissions["user_friends"] == false) {
					ShowPermissionPanel("user_friends");
				} else if (permissions["publish_actions"] == false) {
					ShowPermissionPanel("publish_actions");
				} else {
					GetAllScoresFromFacebook();
					ShowPermissionPanel("none");
					if(_callbackAfterLogin != null) {
						_callbackAfterLogin();
						_callbackAfterLogin = null;
					}
				}
			} else {
               _callbackAfterLogin = null;
				UpdateDisplay();
			}

		});
	}

	public void LoginToFacebookWrite() {
		List<string> publishPermissions = new List<string>(){ "publish_actions"};
		
		FB.LogInWithPublishPermissions(publishPermissions, delegate(ILoginResult wresult) {
			
			Dictionary<string,bool> permissions = new Dictionary<string,bool>() {
				{"public_profile",false}
				,{"user_friends",false}
				,{"publish_actions",false}
			};
			
			foreach(string p in AccessToken.CurrentAccessToken.Permissions) {
				permissions[p] = true;
			}
			
			if(permissions["publish_actions"] == false) {
				ShowPermissionPanel("publish_actions");
			} else {
				GetAllScoresFromFacebook();
				ShowPermissionPanel("none");
                if(_callbackAfterLogin != null)
                {
                    _callbackAfterLogin();
                    _callbackAfterLogin = null;
                }
			}
            _callbackAfterLogin = null;
		});
	}

	public void LogoutFromfacebook() {
		FB.LogOut ();
		StartCoroutine ("CheckForSuccussfulLogout");
	}

	private IEnumerator CheckForSuccussfulLogout() {
		if (FB.IsLoggedIn) {
			yield return new WaitForSeconds(.1f);
			StartCoroutine ("CheckForSuccussfulLogout");
		} else {
			UpdateDisplay();
		}
	}

	public void AppRequest(Action<int> callback) {
		if (FB.IsLoggedIn) {			
			FacebookDelegate<IAppRequestResult> callBack = delegate(IAppRequestResult result) {
				
				JSONNode json = JSON.Parse (result.RawResult);
				
				if (json ["to"] != null && json ["to"] != string.Empty) {
					
					string[] listTo = json ["to"].ToString ().Split (',');
					
					if (listTo.Length > 0) {
						
						int count = PlayerPrefs.GetInt ("InviteCount", 0);
						
						int rem = 30 - count;
						
						int change = listTo.Length <= rem ? listTo.Length : rem;
						
						if(change > 0) {
							PlayerPrefs.SetInt ("InviteCount", count + change);
							callback(change);
						}
						
					}
				}
			};

			FB.AppRequest("Hey, I am playing Infinite Words. Can you beat my score?"
			              , null
			              , null
			              , null
			              , null
			              , string.Empty
			              , string.Empty
			              , callBack
			              );
		}
	}

	public void AppRequestInform(string to, Action<bool> callback) {
		if (FB.IsLoggedIn) {			
			FacebookDelegate<IAppRequestResult> callBack = delegate(IAppRequestResult result) {
				
				JSONNode json = JSON.Parse (result.RawResult);
				
				if (json ["to"] != null && json ["to"] != string.Empty) {
					callback(true);
				} else {
					callback(false);
				}
			};

			FB.AppRequest("Hey, I have just beat your score in Infinite Words. Can you beat my score?"
			              , new[]{to}
			              , null
			              , null
			              , null
			              , string.Empty
			              , string.Empty
			              , callBack
			              );
		}
	}

	public void ShareOnLevelup() {
		if (FB.IsLoggedIn) {			
			Uri appLinkUrl = new Uri("https://game-site.example/infinitewords/");
			
			FB.FeedShare(string.Empty
			             , appLinkUrl
			             , "Topper"
			             , "Can anyone beat my score in Infinite Words?"
			             , "I have beat all of my friends and feeling unstoppable. I just love to play Infinite Words, its addictive!!"
			             , new Uri("https://s3.amazonaws.com/infinitewords/share/share_on_levelup.png")
			             , string.Empty
			             , null
			             );
		}
	}

	public void ShareOnStore(Action<bool> callback) {
		if (FB.IsLoggedIn) {			
			Uri appLinkUrl = new Uri("https://game-site.example/infinitewords/");

			FacebookDelegate<IShareResult> callBack = delegate(IShareResult result) {
				if(result.PostId != null) {
					callback(true);
				} else {
					callback(false);
				}
			};

			FB.FeedShare(string.Empty
			             , appLinkUrl
			             , "Infinite Words"
			             , "Check out this new game, Infinite Words."
			             , "I am playing this new word game, its addictive!!"
			             , new Uri("https://s3.amazonaws.com/infinitewords/share/share_on_store.png")
			             , string.Empty
			             , callBack
			             );
		} else {
			callback(false);
		}
	}

	public void LogEvent(string evtname, int value=-1) {
		try {
			if(value==-1) {
				FB.LogAppEvent(evtname);
			} else {
				FB.LogAppEvent(evtname, value);
			}
		} catch(Exception e) {
			print(e.Message);
		}
	}

	public void PostScreenshot() {
		if (FB.IsLoggedIn == false) {
			_callbackAfterLogin = PostScreenshot;
			LoginToFacebookRead();
		} else {
			GameController.Instance.GamePlayPanel.AskButton.interactable = false;
			GameController.Instance.GamePlayPanel.AskButton.GetComponentInChildren<Text>().text = "Posting...";
			StartCoroutine(TakeScreenshot());
		}
	}

	private IEnumerator TakeScreenshot() {
		
		if (GameController.Instance.GamePlayPanel.transform.GetSiblingIndex() + 1 != GameController.Instance.DefaultCanvas.transform.childCount) {
			yield return new WaitForSeconds(1f);
			StartCoroutine(TakeScreenshot());
		} else {
			yield return new WaitForEndOfFrame();
			
			int width = Screen.width;
			int height = Screen.height;
			
			Texture2D tex = new Texture2D(width, height, TextureFormat.RGB24, false);
			
			tex.ReadPixels(new Rect(0, 0, width, height), 0, 0);
			
			tex.Apply();
			
			byte[] screenshot = tex.EncodeToPNG();
			Destroy(tex);
			
			WWWForm wwwForm = new WWWForm();
			wwwForm.AddBinaryData("image", screenshot, "Screenshot.png");
			
			FB.API("me/photos", HttpMethod.POST, delegate(IGraphResult result) {
				QuickMsgPanel.Instance.Show(result.Error == null ? "A screenshot of the game posted on your wall." : "The screenshot could not be posted.");
				GameController.Instance.GamePlayPanel.AskButton.interactable = true;
				GameController.Instance.GamePlayPanel.AskButton.GetComponentInChildren<Text>().text = "ASK FRIENDS";
			}, wwwForm);
		}
	}

    public delegate void UpdateDisplayDelegate();

    public delegate void ShowPermissionPanelDelegate(string type);


    private Action _callbackAfterLogin;
}
