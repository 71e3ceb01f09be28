/*
 * Binds a slider from -40 to 0 to the mixer's exposed "main" parameter and keeps the value in
 * PlayerPrefs under "sliderValueSfx". Start restores the saved value, then listens for changes.
 */
using UnityEngine;
using UnityEngine.Audio;
using UnityEngine.UI;

public class SetVolumeMixerUISFX : MonoBehaviour
{
    [SerializeField]
    private Slider slider;

    private const float MAX_SOUND = 0f;
    private const float MIN_SOUND = -40f;

    [SerializeField]
    private AudioMixer overalSound;

    private float sliderValue;

    private const string MASTER_CHANNEL_NAME = "main";
    private const string SLIDER_VALUE = "sliderValueSfx";

    private void Start()
    {
        slider.maxValue = MAX_SOUND;
        slider.minValue = MIN_SOUND;

        // An unset key reads as 0, the slider's maximum, so the first run starts at full volume.
        slider.value = GetSavedSliderValue();

        sliderValue = GetSavedSliderValue();

        overalSound.SetFloat(MASTER_CHANNEL_NAME, sliderValue);

        // The subscription comes after restoring the value, so loading doesn't trigger ValueChange
        // or a save.
        slider.onValueChanged.AddListener((float t) => { ValueChange(); });
    }

    private void ValueChange()
    {
        sliderValue = slider.value;
        overalSound.SetFloat(MASTER_CHANNEL_NAME, sliderValue);
        SaveVolumeLevel();
        // Reaching -40 overwrites the stored and mixer values with -1000; on reload the slider
        // clamps to -40 while the mixer receives -1000.
        if (sliderValue.Equals(MIN_SOUND))
        {
            SetVolumeOff();
        }
    }
    private void SaveVolumeLevel()
    {
        PlayerPrefs.SetFloat(SLIDER_VALUE, sliderValue);
    }

    private float GetSavedSliderValue()
    {
        return PlayerPrefs.GetFloat(SLIDER_VALUE);
    }

    private void SetVolumeOff()
    {
        PlayerPrefs.SetFloat(SLIDER_VALUE, -1000f);
        overalSound.SetFloat(MASTER_CHANNEL_NAME, -1000f);
    }
}
