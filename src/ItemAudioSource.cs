/*
 * Plays one AudioSource with an optional start delay and fade-in, and stops it with an optional
 * fade-out. Play and StopSound first cancel any pending delayed start and running volume tween, so
 * the latest call decides what the source does. Init must run before any other member.
 */
using System.Collections;
using UnityEngine;
using DG.Tweening;

/// <summary>
/// One named sound of ManagerSounds: an AudioSource and its clip.
/// </summary>
public class ItemAudioSource : MonoBehaviour
{
	private AudioSource _audioSource;
	private Coroutine _coroutineDelay;

	public float volume
	{
		get { return _audioSource.volume; }
	}

	public void Init(AudioSource audioSource, AudioClip clip)
	{
		_audioSource = audioSource;
		_audioSource.clip = clip;
	}

	public void Play(float delay, float fadeIn, float targetVolume, bool loop)
	{
		StopDelay();
		_audioSource.DOKill();
		if (delay > 0f)
		{
			_coroutineDelay = StartCoroutine(DelayPlay(delay, fadeIn, targetVolume, loop));
			return;
		}
		StartPlay(fadeIn, targetVolume, loop);
	}

	IEnumerator DelayPlay(float delay, float fadeIn, float targetVolume, bool loop)
	{
		yield return new WaitForSeconds(delay);
		// Cleared first so a later StopDelay finds no pending start to cancel.
		_coroutineDelay = null;
		StartPlay(fadeIn, targetVolume, loop);
	}

	void StartPlay(float fadeIn, float targetVolume, bool loop)
	{
		_audioSource.loop = loop;
		// Fading in starts from silence and tweens up; with fadeIn 0.5 and targetVolume 1, full
		// volume comes half a second after playback starts.
		_audioSource.volume = fadeIn > 0f ? 0f : targetVolume;
		_audioSource.Play();
		if (fadeIn > 0f)
		{
			_audioSource.DOFade(targetVolume, fadeIn);
		}
	}

	public void PlayOneShot()
	{
		_audioSource.PlayOneShot(_audioSource.clip);
	}

	public void ChangeVolume(float target, float seconds)
	{
		_audioSource.DOKill();
		_audioSource.DOFade(target, seconds);
	}

	// Fades to silence, then stops; 0 stops at once.
	public void StopSound(float fadeSeconds)
	{
		StopDelay();
		_audioSource.DOKill();
		if (fadeSeconds <= 0f)
		{
			_audioSource.Stop();
			return;
		}
		_audioSource.DOFade(0f, fadeSeconds).OnComplete(() => _audioSource.Stop());
	}

	void StopDelay()
	{
		if (_coroutineDelay != null)
		{
			StopCoroutine(_coroutineDelay);
			_coroutineDelay = null;
		}
	}
}
