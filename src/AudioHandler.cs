using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Sounds and music. Nothing is heard here: the handler keeps the state a player would hear (the
/// sounds asked for while sound is on, whether the music plays, the muted loop source), so that
/// it can be read back.
/// </summary>
public class AudioHandler : MonoBehaviour
{
	#region Singleton
	public static AudioHandler get { get { return Singleton<AudioHandler>.Instance; } }
	#endregion

	/// <summary>
	/// The looping ambient sound; the sound switch mutes it.
	/// </summary>
	public AudioSource loopSource;

	/// <summary>
	/// The music; the music switch mutes it.
	/// </summary>
	public AudioSource musicSource;

	public bool musicPlaying;

	/// <summary>
	/// The sounds played, oldest first ("name" or "name_variant"); only the last playedKept stay.
	/// </summary>
	public List<string> played = new List<string>();
	public int playedKept = 100;

	void Awake()
	{
		if (loopSource == null)
			loopSource = gameObject.AddComponent<AudioSource>();

		if (musicSource == null)
			musicSource = gameObject.AddComponent<AudioSource>();

		loopSource.mute = !SettingsHandler.get.data.GetSoundEnable;
		MusicToggle();
	}

	public void AudioPlay(string audioName, GameObject source)
	{
		Play(audioName);
	}

	/// <summary>
	/// One of the numbered or named variants of a sound ("crops_gather" "2").
	/// </summary>
	public void AudioPlay(string audioName, string audioVariant, GameObject source)
	{
		Play(string.IsNullOrEmpty(audioVariant) ? audioName : audioName + "_" + audioVariant);
	}

	/// <summary>
	/// The buttons' form: the sound, whether it loops, its volume, the object it comes from, and
	/// two switches that only matter to a real mixer (one-shot, and whether other sounds stop).
	/// </summary>
	public void AudioPlay(string audioName, bool loop, float volume, GameObject source, bool oneShot, bool stopOthers)
	{
		if (volume <= 0f)
			return;

		Play(audioName);
	}

	/// <summary>
	/// Turns the music on or off to follow the music switch of the settings.
	/// </summary>
	public void MusicToggle()
	{
		musicPlaying = SettingsHandler.get.data.GetMusicEnable;
		musicSource.mute = !musicPlaying;
	}

	private void Play(string soundName)
	{
		if (!SettingsHandler.get.data.GetSoundEnable || string.IsNullOrEmpty(soundName))
			return;

		played.Add(soundName);
		if (played.Count > playedKept)
			played.RemoveAt(0);
	}
}
