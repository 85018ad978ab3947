/*
 * Plays named clips through one persistent object that holds an AudioSource per clip from
 * Resources/Sounds, keyed by clip name. GetInstance builds it on first use, adds an AudioListener
 * and reads music and effect volumes from PlayerPrefs; the quit, pause and focus callbacks write
 * them back. Looping sounds use MusicVolume and the rest use SFXVolume. While isSoundEnable is
 * false, most calls return early.
 */
using UnityEngine;
using System.Collections.Generic;

public class SoundManager : MonoBehaviour
{
	private static SoundManager _Instance;
    private Dictionary<string, AudioSource> SoundsDictionary;
    public float MusicVolume = 1.0f;
    public float SFXVolume = 1.0f;
    public bool isSoundEnable = true;
	private static void InitInstance()
	{
		GameObject SoundManager = new GameObject("SoundManager");
		// global:: is needed because the local variable SoundManager hides the class name.
		_Instance = SoundManager.AddComponent<global::SoundManager>();
		SoundManager.AddComponent<AudioListener>();
		AudioClip[] Allsounds = Resources.LoadAll<AudioClip>("Sounds");
		_Instance.SoundsDictionary = new Dictionary<string, AudioSource>();
		foreach (AudioClip sounds in Allsounds)
		{
			// Each clip gets its own AudioSource, so several sounds can play at once; two clips
			// with the same name make Add throw.
			AudioSource source = SoundManager.AddComponent<AudioSource>();
			source.playOnAwake = false;
			source.clip = sounds;
			_Instance.SoundsDictionary.Add(sounds.name, source);
		}

        _Instance.MusicVolume = PlayerPrefs.GetFloat("MusicLevel", 1.0f);
        _Instance.SFXVolume = PlayerPrefs.GetFloat("SFXLevel", 1.0f);
		// Passing the component keeps its whole GameObject across scene loads.
		DontDestroyOnLoad(_Instance);
	}

	public static SoundManager GetInstance()
	{
		if (_Instance == null)
		{
			InitInstance();
		}
		return _Instance;
	}

    public void Play(string Name, bool isLoop = false, bool isOneShot = false)
	{
        // An already playing loop is not restarted, only given the current MusicVolume, and this
        // runs even while sound is disabled.
        if (isLoop && SoundsDictionary.ContainsKey(Name) && SoundsDictionary[Name].isPlaying)
        {
            SoundsDictionary[Name].volume = MusicVolume;
            return;
        }
        if (!isSoundEnable) return;
		if(SoundsDictionary.ContainsKey(Name))
		{
			// A one-shot plays at SFXVolume and leaves the source's loop and volume settings as
			// they were.
			if (isOneShot)
			{
				 SoundsDictionary[Name].PlayOneShot(SoundsDictionary[Name].clip, SFXVolume);
				 return;
			}

			SoundsDictionary[Name].loop = isLoop;
			SoundsDictionary[Name].volume = (isLoop) ? MusicVolume : SFXVolume;
			
			SoundsDictionary[Name].Play();
		}
		else
		{
			Debug.LogError("Sound Manager: Sound Not Found");
		}
	}

	public bool IsSoundPlaying(string Name)
	{
		// The name must be a loaded clip, or the lookup throws.
		return SoundsDictionary[Name].isPlaying;
	}

	public void Pause(string Name)
	{
        if (!isSoundEnable) return;
		if(SoundsDictionary.ContainsKey(Name))
		{
			SoundsDictionary[Name].Pause();
		}
		else
		{
			Debug.LogError("Sound Manager: Sound Not Found");
		}
	}

	public void UnPause(string Name)
	{
        if (!isSoundEnable) return;
		if(SoundsDictionary.ContainsKey(Name))
		{
			SoundsDictionary[Name].UnPause();
		}
		else
		{
			Debug.LogError("Sound Manager: Sound Not Found");
		}
	}

	public void Stop(string Name)
	{
        if (!isSoundEnable) return;
		if(SoundsDictionary.ContainsKey(Name))
		{
			SoundsDictionary[Name].Stop();
		}
		else
		{
			Debug.LogError("Sound Manager: Sound Not Found");
		}
	}

	public void StopAllSounds()
	{
        if (!isSoundEnable) return;
			foreach(AudioSource source in SoundsDictionary.Values)
			{
				if (source.isPlaying)
					source.Stop();
			}
	}

    public void ActiveSounManager(bool Value)
    {
        isSoundEnable = Value;
        // AudioListener.pause silences all audio, including sources already playing.
        AudioListener.pause = !Value;
    }

    void OnApplicationQuit()
    {
        PlayerPrefs.SetFloat("MusicLevel", MusicVolume);
        PlayerPrefs.SetFloat("SFXLevel", SFXVolume);
    }
    void OnApplicationPause(bool pauseStatus)
    {
        // Volumes are also saved on pause and on regaining focus, so they persist even when quit
        // is never reached.
        if (pauseStatus)
        {
            PlayerPrefs.SetFloat("MusicLevel", MusicVolume);
            PlayerPrefs.SetFloat("SFXLevel", SFXVolume);
        }
    }

    void OnApplicationFocus(bool focusStatus)
    {
        if (focusStatus)
        {
            PlayerPrefs.SetFloat("MusicLevel", MusicVolume);
            PlayerPrefs.SetFloat("SFXLevel", SFXVolume);
        }
    }
}
