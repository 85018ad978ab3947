/*
 * Loads the saved music and effect levels into SoundManager and the sliders, defaulting to 1, and
 * pushes slider changes back. Sound is disabled only while both sliders are at 0.
 */
using UnityEngine;
using UnityEngine.UI;

public class SoundLevelsControl : MonoBehaviour {

	public Slider MusicSlider;
	public Slider SFXSlider;
	private bool isStart;
	
	// Use this for initialization
	void Start () {
		// Slider raises onValueChanged only when its value changes, so this flag is set exactly
		// when the assignment below would raise it; MusicVolume ignores one call while the flag is
		// set.
		isStart = MusicSlider.value != PlayerPrefs.GetFloat("MusicLevel", 1);
		SoundManager.GetInstance().MusicVolume = PlayerPrefs.GetFloat("MusicLevel", 1);
		MusicSlider.value = PlayerPrefs.GetFloat("MusicLevel", 1);
		
		
		SoundManager.GetInstance().SFXVolume = PlayerPrefs.GetFloat("SFXLevel", 1);
		SFXSlider.value = PlayerPrefs.GetFloat("SFXLevel", 1);
	}
	
	public void MusicVolume()
	{
		if(isStart)
		{
			isStart=false;
			return;
		}

		SoundManager.GetInstance().MusicVolume = MusicSlider.value;
		
		if(MusicSlider.value==0 && SFXSlider.value==0)
		{
			SoundManager.GetInstance().isSoundEnable = false;
		}
		else
		{
			SoundManager.GetInstance().isSoundEnable = true;
		}
		
		SoundManager.GetInstance().Play("main-song", true);
	}
	
	public void SFXVolume()
	{
		SoundManager.GetInstance().SFXVolume = SFXSlider.value;
		

		
		if(MusicSlider.value==0 && SFXSlider.value==0)
		{
			SoundManager.GetInstance().isSoundEnable = false;
		}
		else
		{
			SoundManager.GetInstance().isSoundEnable = true;
		}
	}
	
	public void OnReset()
	{
		LevelGameManager.GetInstance().ResetGameProgression();
	}
}
