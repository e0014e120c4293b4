/*
 * Builds every panel from its prefab under DefaultCanvas in Awake, wires their buttons through
 * AddListener, and subscribes to the events of UserController and GamePlayPanel. Moving between
 * full-screen panels goes through OpenPanel: it hides the current panel with its animation, then
 * shows the next one and runs a callback, so work that needs the new panel (PlayWord,
 * UpdateDisplay, the daily bonus) runs only after the swap. Pop-ups such as the permission, popup
 * and earn-hint panels are shown over the current panel with ShowPanel and hidden with HidePanel,
 * and they leave _currentPanel unchanged. Progress is UserController.GameIndex, at ten words to a
 * level, shown as GameIndex / 10 + 1.
 */
using UnityEngine;
using UnityEngine.UI;
using System;
using System.Collections;

/// <summary>
/// Sits on the object tagged MainCamera, beside UserController, WordListController and
/// SoundController. Creates every panel from its prefab, wires their buttons and moves the player
/// from panel to panel.
/// </summary>
public class GameController : MonoBehaviour
{
	/// <summary>
	/// Set to this object in Awake, so it holds the last GameController that woke.
	/// </summary>
	public static GameController Instance;

	/// <summary>
	/// Must be set before Awake, because every panel is instantiated under this canvas there.
	/// </summary>
	public Canvas DefaultCanvas;

	// Panel prefabs
	public GameObject IntroPanelType;
	/// <summary>
	/// Each prefab must carry the panel component that its CreatePanel call in Awake asks for, and
	/// must be set before Awake runs.
	/// </summary>
	public GameObject MainMenuPanelType;
	public GameObject GamePlayPanelType;
	public GameObject LevelUpPanelType;
	public GameObject GameEndPanelType;
	public GameObject StorePanelType;
	public GameObject InvitePanelType;
	public GameObject PermissionPanelType;
	public GameObject PopupPanelType;
	public GameObject EarnHintPanelType;
	public GameObject QuickMsgPanelType;

	/// <summary>
	/// Filled in Awake from GamePlayPanelType, so it is hidden from the inspector.
	/// </summary>
	[HideInInspector] public GamePlayPanel GamePlayPanel;

	private IntroPanel _introPanel;
	private MainMenuPanel _mainMenuPanel;
	private LevelUpPanel _levelUpPanel;
	private GameEndPanel _gameEndPanel;
	private StorePanel _storePanel;
	private InvitePanel _invitePanel;
	private PermissionPanel _permissionPanel;
	private PopupPanel _popupPanel;
	private EarnHintPanel _earnHintPanel;

	/// <summary>
	/// Fetched with GetComponent in Awake, so these components must sit on this same GameObject.
	/// </summary>
	private UserController _user;
	private WordListController _wordList;
	private SoundController _sound;

	/// <summary>
	/// The full-screen panel shown now; pop-ups show over it.
	/// </summary>
	private BasePanel _currentPanel;

	private const string _siteUrl = "https://game-site.example/infinitewords/";
	private const string _rateUrl = "market://details?id=com.zalreza.wordmaster";

	void Awake() {
		Instance = this;

		_user = GetComponent<UserController>();
		_wordList = GetComponent<WordListController>();
		_sound = GetComponent<SoundController>();

		_introPanel = CreatePanel<IntroPanel>(IntroPanelType);
		_mainMenuPanel = CreatePanel<MainMenuPanel>(MainMenuPanelType);
		GamePlayPanel = CreatePanel<GamePlayPanel>(GamePlayPanelType);
		_levelUpPanel = CreatePanel<LevelUpPanel>(LevelUpPanelType);
		_gameEndPanel = CreatePanel<GameEndPanel>(GameEndPanelType);
		_storePanel = CreatePanel<StorePanel>(StorePanelType);
		_invitePanel = CreatePanel<InvitePanel>(InvitePanelType);
		_permissionPanel = CreatePanel<PermissionPanel>(PermissionPanelType);
		_popupPanel = CreatePanel<PopupPanel>(PopupPanelType);
		_earnHintPanel = CreatePanel<EarnHintPanel>(EarnHintPanelType);
		// Not stored here; other code reaches it through QuickMsgPanel.Instance, which the panel
		// sets in its own Awake.
		CreatePanel<QuickMsgPanel>(QuickMsgPanelType);

		// Only these two panels are handed the sound controller here.
		GamePlayPanel.SoundController = _sound;
		_popupPanel.SoundController = _sound;

		// UserController.Start calls these, so they are joined before any Start runs.
		_user.UpdateDisplay += UpdateDisplay;
		_user.ShowPermissionPanel += ShowPermissionPanel;

		// Each solved word goes to QuestionSolved, which advances GameIndex.
		GamePlayPanel.OnQuestionSolvedEvent += QuestionSolved;

		AddListener(_mainMenuPanel.PlayButton, () => OpenPanel(GamePlayPanel, PlayWord));
		AddListener(_mainMenuPanel.StoreButton, () => OpenPanel(_storePanel));
		AddListener(_mainMenuPanel.SoundButton, () => {
			// Flips the volume between 1 and 0, and UpdateDisplay shows the matching sound image;
			// the images at UpdateDisplay match only these two values.
			_sound.volume = 1 - _sound.volume;
			UpdateDisplay();
		});
		AddListener(_mainMenuPanel.ConnectFbButton, () => {
			if (_user.IsFBLoggedIn()) {
				_user.LogoutFromfacebook();
			} else {
				_user.LoginToFacebookRead();
			}
		});
		AddListener(_mainMenuPanel.AchiveButton, Social.ShowAchievementsUI);
		AddListener(_mainMenuPanel.RankButton, Social.ShowLeaderboardUI);

		AddListener(GamePlayPanel.BackButton, ShowMainMenu);
		AddListener(GamePlayPanel.HintButton, UseHint);
		AddListener(GamePlayPanel.AskButton, _user.PostScreenshot);

		AddListener(_levelUpPanel.ContinueButton, () => {
			// The cast gives both branches of the conditional one type. The callback runs after
			// the swap, and by then OpenPanel has already set _currentPanel, so PlayWord runs only
			// when the play panel was chosen. The rating prompt shows on either panel unless the
			// "Rating" pref is 1.
			OpenPanel(_user.GameIndex >= _wordList.Count ? (BasePanel)_gameEndPanel : GamePlayPanel, () => {
				if (_currentPanel == GamePlayPanel) {
					PlayWord();
				}
				if (PlayerPrefs.GetInt("Rating", 0) != 1) {
					_popupPanel.PlayAnimation();
					_popupPanel.ShowRatingDialog();
				}
			});
		});
		AddListener(_levelUpPanel.FBButton, LevelUpFacebook);

		AddListener(_gameEndPanel.MailButton, () => Application.OpenURL("mailto:support@game-site.example"));
		AddListener(_gameEndPanel.RateButton, () => Application.OpenURL(_rateUrl));
		AddListener(_gameEndPanel.ResetButton, () => {
			// Only the word index is reset and saved; the hint count is kept.
			_user.GameIndex = 0;
			_user.UpdateMyScoreInLocal();
			ShowMainMenu();
		});

		AddListener(_storePanel.BackButton, ShowMainMenu);
		AddListener(_storePanel.FbShareButton, () => _user.ShareOnStore((bool shared) => {
			// The three hints are given only when the share reports success.
			if (shared) {
				ShowReceivedHints(3);
			}
		}));
		AddListener(_storePanel.TwShareButton, () => Application.OpenURL("https://twitter.com/intent/tweet?url=" + Uri.EscapeDataString(_siteUrl)));
		AddListener(_storePanel.LikePageButton, () => Application.OpenURL("https://www.facebook.com/plugins/like.php?href=" + Uri.EscapeDataString(_siteUrl)));
		AddListener(_storePanel.InviteButton, () => OpenPanel(_invitePanel));

		AddListener(_invitePanel.BackButton, () => OpenPanel(_storePanel));
		AddListener(_invitePanel.InviteButton, InviteFriends);

		AddListener(_permissionPanel.AllowButton, () => {
			// The "user_friends" permission asks for a read login; any other type asks for a
			// publish login.
			if (_permissionPanel.Type == "user_friends") {
				_user.LoginToFacebookRead();
			} else {
				_user.LoginToFacebookWrite();
			}
		});
		// Hides the pop-up, then refreshes the main menu's labels.
		AddListener(_permissionPanel.CancelButton, () => HidePanel(_permissionPanel, UpdateDisplay));
	}

	/// <summary>
	/// Waits one frame, so that every panel has hidden itself in its own Start, then signs in on the
	/// intro panel and goes on to the main menu.
	/// </summary>
	IEnumerator Start() {
		// _currentPanel is null until the line below, and OpenPanel hides the current panel, so no
		// OpenPanel call can come before this point.
		yield return null;

		_currentPanel = _introPanel;
		ShowPanel(_introPanel);
		// The intro's animation callback is what leads on to the main menu.
		_introPanel.ResetAnimation(ShowMainMenu);
	}

	private T CreatePanel<T>(GameObject type) where T : BasePanel {
		return BasePanel.InstantiatePanel(DefaultCanvas, type).GetComponent<T>();
	}

	private void AddListener(Button button, Action action) {
		// The click sound plays before the action, for each button wired through this method.
		button.onClick.AddListener(() => {
			_sound.Play(_sound.ButtonClick);
			action();
		});
	}

	private void ShowPanel(BasePanel panel) {
		panel.gameObject.SetActive(true);
		// Moving the panel to last sibling draws it above the canvas's other children.
		panel.transform.SetAsLastSibling();
		panel.PlayAnimation();
	}

	/// <summary>
	/// Hides a panel as PopupPanel.Hide does: inactive and first sibling, once its animation is done.
	/// </summary>
	private void HidePanel(BasePanel panel, Action callback) {
		// The panel is deactivated and moved to first sibling only when its animation has
		// finished, so the next ShowPanel places the new panel on top.
		panel.ResetAnimation(() => {
			panel.gameObject.SetActive(false);
			panel.transform.SetAsFirstSibling();

			if (callback != null) {
				callback();
			}
		});
	}

	/// <summary>
	/// Hides the current full-screen panel, then shows the given one and calls back.
	/// </summary>
	private void OpenPanel(BasePanel panel, Action callback = null) {
		BasePanel oldPanel = _currentPanel;
		// _currentPanel changes at once, before the hide animation ends, so UpdateDisplay and the
		// callbacks already see the new panel during the animation.
		_currentPanel = panel;

		HidePanel(oldPanel, () => {
			ShowPanel(panel);

			if (callback != null) {
				callback();
			}
		});
	}

	private void ShowMainMenu() {
		OpenPanel(_mainMenuPanel, () => {
			UpdateDisplay();
			ShowDailyBonus();
		});
	}

	private void UpdateDisplay() {
		// For example, GameIndex 23 gives level 3.
		_mainMenuPanel.LevelCount.text = (_user.GameIndex / 10 + 1).ToString();
		_mainMenuPanel.HintCount.text = _user.GameHint.ToString();
		_mainMenuPanel.ConnectFbButton.GetComponentInChildren<Text>().text = _user.IsFBLoggedIn() ? "LOGOUT" : "CONNECT";
		_mainMenuPanel.SoundOnImage.SetActive(_sound.volume == 1);
		_mainMenuPanel.SoundOffImage.SetActive(_sound.volume == 0);

		// The friends' scores on the level-up panel are refreshed only while it is the current
		// panel and a login exists, for example after logging in from its button.
		if (_currentPanel == _levelUpPanel && _user.IsFBLoggedIn()) {
			_levelUpPanel.ResetHighScore(_user.FbFriendsList, _user.LastFbFriendList);
			_levelUpPanel.UpdateAfterFacebookLogin();
		}
	}

	private void ShowPermissionPanel(string type) {
		// "none" hides the permission pop-up, and only if it is showing; any other string is the
		// permission to ask for.
		if (type == "none") {
			if (_permissionPanel.gameObject.activeSelf) {
				HidePanel(_permissionPanel, null);
			}
		} else {
			_permissionPanel.Type = type;
			ShowPanel(_permissionPanel);
		}
	}

	/// <summary>
	/// Once a calendar day the reward dialog shows, its day growing along a streak of consecutive
	/// days, up to the last reward.
	/// </summary>
	private void ShowDailyBonus() {
		// Days are compared as local yyyy-MM-dd strings.
		string today = DateTime.Today.ToString("yyyy-MM-dd");
		string lastDay = PlayerPrefs.GetString("BonusDate", string.Empty);

		if (lastDay != today) {
			// A first run or a broken streak gives day 0. If the last bonus was yesterday with
			// BonusDay 2, the day becomes 3; the day stops at 6 and stays there.
			int day = 0;

			if (lastDay == DateTime.Today.AddDays(-1).ToString("yyyy-MM-dd")) {
				day = Math.Min(PlayerPrefs.GetInt("BonusDay", 0) + 1, 6);
			}

			// The date is saved before the dialog shows, so the bonus appears once per calendar
			// day.
			PlayerPrefs.SetString("BonusDate", today);
			PlayerPrefs.SetInt("BonusDay", day);

			_popupPanel.PlayAnimation();
			_popupPanel.ShowRewardDialog(day);
		}
	}

	/// <summary>
	/// Shows word GameIndex, as it was left when a half-done arrangement of it is saved.
	/// </summary>
	private void PlayWord() {
		int gameIndex = _user.GameIndex;
		WordJSONData data = _wordList.GetWordByIndex(gameIndex);
		string shuffle = data.shuffle;
		string placed = string.Empty;

		// Saved by GamePlayPanel as "index_slots_flags".
		string[] saved = PlayerPrefs.GetString("VisualTilePos", string.Empty).Split('_');

		// The save is used only when it belongs to this word. Otherwise the list's shuffle is used
		// and nothing is placed.
		if (saved.Length == 3 && saved[0] == gameIndex.ToString()) {
			shuffle = saved[1];
			placed = saved[2];
		}

		GamePlayPanel.HintText.text = data.hint;
		// For example, index 23 gives "LEVEL 3" and a slider value of 0.3.
		GamePlayPanel.LevelText.text = "LEVEL " + (gameIndex / 10 + 1);
		GamePlayPanel.LevelProgressSlider.value = (gameIndex % 10) / 10f;
		// The help arrow shows only on the very first word.
		GamePlayPanel.HelpArrow1.SetActive(gameIndex == 0);
		GamePlayPanel.InstantiateTiles(gameIndex, shuffle, data.word, placed);
	}

	private void UseHint() {
		// With no hints left, the store opens instead.
		if (_user.GameHint > 0) {
			_user.GameHint--;
			_user.UpdateMyHint();
			UpdateDisplay();

			_sound.Play(_sound.HintUsed);
			GamePlayPanel.RandomReveal();
		} else {
			OpenPanel(_storePanel);
		}
	}

	private void QuestionSolved() {
		// The index is advanced and saved before the branch, so the checks below see the next
		// word.
		_user.GameIndex++;
		_user.UpdateMyScoreInLocal();

		// Level-up is checked before the end of the list. With 50 words, solving index 49 gives
		// 50, and 50 % 10 is 0, so LevelUp runs; its Continue button then sees 50 >= 50 and opens
		// the end panel.
		if (_user.GameIndex % 10 == 0) {
			LevelUp();
		} else if (_user.GameIndex >= _wordList.Count) {
			OpenPanel(_gameEndPanel);
		} else {
			PlayWord();
		}
	}

	private void LevelUp() {
		// This is the new level, because GameIndex has already been advanced: 20 gives level 3.
		int level = _user.GameIndex / 10 + 1;

		_levelUpPanel.ResetLevel(level);
		// Each level-up gives three hints.
		AddHints(3);

		_sound.Play(_sound.CompleteLevel);
		_user.UpdateMyScoreInFacebook();
		_user.LogEvent("LevelUp", level);

		OpenPanel(_levelUpPanel, () => {
			if (_user.IsFBLoggedIn()) {
				_levelUpPanel.ResetHighScore(_user.FbFriendsList, _user.LastFbFriendList);
			}
		});
	}

	private void LevelUpFacebook() {
		// fbCurrentType is an int compared with the enum's values; a value that matches no case
		// does nothing.
		switch (_levelUpPanel.fbCurrentType) {
			case (int)LevelUpPanel.FbButtonType.CONNECT:
				_user.LoginToFacebookRead();
				break;
			case (int)LevelUpPanel.FbButtonType.INVITE:
				InviteFriends();
				break;
			case (int)LevelUpPanel.FbButtonType.SHARE:
				_user.ShareOnLevelup();
				break;
			case (int)LevelUpPanel.FbButtonType.INFORM:
				// The message shows only when the request reports success.
				_user.AppRequestInform(_levelUpPanel.skippedFriendId, (bool informed) => {
					if (informed) {
						QuickMsgPanel.Instance.Show("Your friend has been told that you beat their score.");
					}
				});
				break;
		}
	}

	private void InviteFriends() {
		if (_user.IsFBLoggedIn()) {
			// The count that the request's callback passes goes straight to ShowReceivedHints.
			_user.AppRequest(ShowReceivedHints);
		} else {
			_user.LoginToFacebookRead();
		}
	}

	private void AddHints(int count) {
		// The hint count is saved and the menu refreshed each time hints are added.
		_user.GameHint += count;
		_user.UpdateMyHint();
		UpdateDisplay();
	}

	private void ShowReceivedHints(int count) {
		AddHints(count);

		_popupPanel.PlayAnimation();
		_popupPanel.ShowReceivedHintDialog(count);
	}

	/// <summary>
	/// Adds hints bought, or earned as the daily reward, and shows "+count" for a moment.
	/// </summary>
	public void UpdateHintAfterPurchase(int count) {
		AddHints(count);

		_earnHintPanel.ValueText.text = "+" + count;
		// Shown as a pop-up, so the current panel stays as it is.
		ShowPanel(_earnHintPanel);

		// The value tween serves only as a 1.5-second timer before the panel hides.
		LeanTween.value(_earnHintPanel.gameObject, 0f, 1f, 1.5f).setOnComplete(() => HidePanel(_earnHintPanel, null));
	}
}
