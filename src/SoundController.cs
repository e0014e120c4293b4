/*
 * Plays one-shot effect clips through the AudioSource on the same GameObject, scaled by an integer
 * volume saved in PlayerPrefs.
 */
using UnityEngine;
using UnityEngine.UI;

public class SoundController : MonoBehaviour
{
	public AudioClip ButtonClick;
	public AudioClip CompleteLevel;
	public AudioClip HintCollected;
	public AudioClip HintShow;
	public AudioClip HintHide;
	public AudioClip HintIncrement;
	public AudioClip HintUsed;
	public AudioClip QuestionShow;
	public AudioClip QuestionSolved;
	public AudioClip SlideTile;
	public AudioClip TileComeGo;

	AudioSource _audioSource = null;
	int _volume = 1;

	void Start()
	{
		// Start must run before Play, since _audioSource stays null until then.
		_audioSource = GetComponent<AudioSource>();
		_volume = PlayerPrefs.GetInt("soundvol", 1);
	}

	public void Play(AudioClip clip)
	{
		_audioSource.PlayOneShot(clip, volume);
	}

	public int volume {
		get { return _volume; }
		set {
			_volume = value;
			// Writes through so that Start restores the saved level next session.
			PlayerPrefs.SetInt("soundvol", _volume);
		}
	}
}
