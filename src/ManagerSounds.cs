using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Sounds by name. Each name gets one ItemAudioSource, made on first play and kept across scenes.
/// Effects load Resources "Sounds/name", backgrounds "Music/name". One background plays at a time,
/// looping. In PlayEffect and PlayBackground, delay is the wait before the sound starts and fadeIn
/// the time it takes to reach full volume (0 = at once).
/// </summary>
public static class ManagerSounds
{
	public static float volumeGlobalBackgrounds = 1f;

	private static Dictionary<string, ItemAudioSource> _items = new Dictionary<string, ItemAudioSource>();
	private static string _backgroundName;

	public static void PlayEffect(string name, float delay = 0f, float fadeIn = 0f, bool loop = false)
	{
		GetOrCreate(name, "Sounds/").Play(delay, fadeIn, 1f, loop);
	}

	// Plays over itself, so repeated shots do not cut each other off.
	public static void PlayEffect2(string name)
	{
		GetOrCreate(name, "Sounds/").PlayOneShot();
	}

	public static void PlayBackground(string name, float delay = 0f, float fadeIn = 0f)
	{
		if (_backgroundName != null && _backgroundName != name)
		{
			StopSound(_backgroundName);
		}
		_backgroundName = name;
		GetOrCreate(name, "Music/").Play(delay, fadeIn, volumeGlobalBackgrounds, true);
	}

	public static void StopSound(string name, float fadeSeconds = 0f)
	{
		ItemAudioSource item = GetItemAudioSource(name);
		if (item != null)
		{
			item.StopSound(fadeSeconds);
		}
	}

	// Null until the name has been played once.
	public static ItemAudioSource GetItemAudioSource(string name)
	{
		ItemAudioSource item;
		if (_items.TryGetValue(name, out item) && item != null)
		{
			return item;
		}
		return null;
	}

	private static ItemAudioSource GetOrCreate(string name, string folder)
	{
		ItemAudioSource item = GetItemAudioSource(name);
		if (item == null)
		{
			GameObject go = new GameObject("Sound_" + name);
			Object.DontDestroyOnLoad(go);
			item = go.AddComponent<ItemAudioSource>();
			item.Init(go.AddComponent<AudioSource>(), Resources.Load<AudioClip>(folder + name));
			_items[name] = item;
		}
		return item;
	}
}
