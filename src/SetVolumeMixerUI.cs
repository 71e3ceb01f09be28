/*
 * Binds a slider from -40 to 0 to the mixer's exposed "main" parameter and keeps the value in
 * PlayerPrefs under "sliderValue". Start restores the saved value, then listens for changes.
 */
using UnityEngine;
using UnityEngine.Audio;
using UnityEngine.UI;

public class SetVolumeMixerUI : MonoBehaviour
{
    [SerializeField]
    private Slider slider;

    private const float MAX_SOUND = 0f;
    private const float MIN_SOUND = -40f;

    [SerializeField]
    private AudioMixer overalSound;

    private float sliderValue;

    private const string MASTER_CHANNEL_NAME = "main";
    private const string SLIDER_VALUE = "sliderValue";

    private void Start()
    {
        slider.maxValue = MAX_SOUND;
        slider.minValue = MIN_SOUND;

        // With nothing saved, GetFloat returns 0, the maximum, so a first run starts at full
        // volume.
        slider.value = GetSavedSliderValue();

        sliderValue = GetSavedSliderValue();

        overalSound.SetFloat(MASTER_CHANNEL_NAME, sliderValue);

        // The listener is added last, so restoring the value above doesn't fire ValueChange and
        // save it again.
        slider.onValueChanged.AddListener((float t) => { ValueChange(); } );
    }

    private void ValueChange()
    {
        sliderValue = slider.value;
        overalSound.SetFloat(MASTER_CHANNEL_NAME, sliderValue);
        SaveVolumeLevel();

        // At the minimum, both the mixer and the saved value are pushed to -1000; the next Start
        // then shows the slider clamped at -40 while the mixer gets -1000.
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
