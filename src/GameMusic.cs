/*
 * Plays background music through a static instance set in Awake. PlayMusic loads one clip from
 * Resources onto source. The other methods switch between music1 on source1 and music2 on source2,
 * crossfading over 2.2 seconds. currentMusic (-1 for none, or 1 or 2) turns repeat calls into
 * no-ops until StopMusic resets it.
 */
using UnityEngine;
using DG.Tweening;

public class GameMusic : MonoBehaviour
{
	public AudioSource source;

	public string music;
	public AudioClip clip;
	public static GameMusic _instance;

	public static GameMusic Instance {
		get { return _instance; }
	}

	public AudioClip music1;
	public AudioClip music2;
	public AudioSource source1;
	public AudioSource source2;
	public int currentMusic;

	private void Awake()
	{
		_instance = this;

		currentMusic = -1;
	}

	public void PlayMusic(string location)
	{
		if (Resources.Load ("Music/gamebackground5") == null) {
			return;
		}

		clip = (AudioClip)Instantiate (Resources.Load ("Music/gamebackground5"));

		if (clip == null) {
			return;
		}

		source.clip = clip;
		source.volume = ManagerSounds.volumeGlobalBackgrounds;
		source.Play ();
	}

	public void StopMusic()
	{
		currentMusic = -1;
		source1.Stop ();
		source1.clip = null;
		source2.Stop ();
		source2.clip = null;
	}

	public void PlayMusic1()
	{
		if (currentMusic != 1) {
			source1.clip = music1;
			// Tracks play at 70% of the global background volume, e.g. 0.7 when the global volume
			// is 1.
			source1.volume = ManagerSounds.volumeGlobalBackgrounds * 0.7f;
			source1.Play ();

			currentMusic = 1;
		}
	}

	public void PlayMusic2()
	{
		if (currentMusic != 2) {
			// source1 keeps running at zero volume; PlayBackToMusic1 later restarts its clip from
			// the start while fading it back in.
			source1.DOFade (0, 2.2f);
			source2.DOFade (ManagerSounds.volumeGlobalBackgrounds * 0.7f, 2.2f);

			source2.clip = music2;
			source2.Play ();

			currentMusic = 2;
		}
	}

	public void PlayBackToMusic1()
	{
		if (currentMusic != 1) {
			source2.DOFade (0, 2.2f);
			source1.DOFade (ManagerSounds.volumeGlobalBackgrounds * 0.7f, 2.2f);

			source1.clip = music1;
			source1.Play ();

			currentMusic = 1;
		}
	}
}
