/*
 * Runs the splash-screen settings menu: it shows one sub-panel at a time, applies and stores the
 * background and effects volumes, and switches graphics quality. Start reads the stored quality
 * and volumes from PlayerPrefs, puts the volumes on the sliders and then calls both slider
 * handlers, so the audio sources get their volumes before any slider is touched. Volumes are kept
 * both in DataStorage and in PlayerPrefs.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class SplashScreenSettings : MonoBehaviour
{
    //PREFAB PANELS---------
    public GameObject settingsPanel;
    public GameObject mainSettingsPanel;
    public GameObject audioPanel;
    public GameObject graphicsPanel;
    public GameObject controlPanel;


    public Slider sfxAudioSlider;
    public Slider backgroundAudioSlider;

    public AudioSource[] sfxRiverAudioSources;

    public AudioSource backgroundAudioSource;
    public AudioSource forestBackgroundAudioSource;

    public Button[] graphicsQualityButton;

    /// <summary>
    /// The volume each river source gets when the effects slider is at 100.
    /// </summary>
    private float riverSFXVolume = 0.075f;

    void Start()
    {
        // When nothing is stored, quality defaults to level 3 and each volume to 100.
        QualitySettings.SetQualityLevel(PlayerPrefs.GetInt("GraphicsQuality", 3));
        DataStorage.backgroundAudioSlider = PlayerPrefs.GetFloat("Background Audio Volume", 100) ;
        DataStorage.sfxAudioSlider = PlayerPrefs.GetFloat("SFX Audio Volume", 100);

        backgroundAudioSlider.value = DataStorage.backgroundAudioSlider;
        sfxAudioSlider.value = DataStorage.sfxAudioSlider;

        backgroundAudioSliderChangeValue();
        sfxAudioSliderChangeValue();
    }

    //SETTINGS
    //BUTTONS---------------------
    public void ClickOnDisplaySettings()
    {
        this.settingsPanel.SetActive(true);
        // Opening the menu always returns to the main page, not to the sub-panel that was open
        // last.
        this.HideAllSettingsPanel();
        this.mainSettingsPanel.SetActive(true);
    }

    public void ClickonHideSettings()
    {
        this.settingsPanel.SetActive(false);
    }

    public void ClickDisplayAudioPanel()
    {
        this.HideAllSettingsPanel();
        this.audioPanel.SetActive(true);
    }

    public void ClickDisplayGraphicsPanel()
    {
        this.HideAllSettingsPanel();
        this.graphicsPanel.SetActive(true);

        for (int i = 0; i < graphicsQualityButton.Length; i++)
        {
            graphicsQualityButton[i].interactable = true;
        }

        // Quality levels 0, 2, 3 and 5 map to buttons 0 to 3. The button for the current level is
        // disabled, and any other level leaves all of them enabled.
        if (PlayerPrefs.GetInt("GraphicsQuality", 3) == 0)
        {
            graphicsQualityButton[0].interactable = false;
        }
        else if (PlayerPrefs.GetInt("GraphicsQuality", 3) == 2)
        {
            graphicsQualityButton[1].interactable = false;
        }
        else if (PlayerPrefs.GetInt("GraphicsQuality", 3) == 3)
        {
            graphicsQualityButton[2].interactable = false;
        }
        else if (PlayerPrefs.GetInt("GraphicsQuality", 3) == 5)
        {
            graphicsQualityButton[3].interactable = false;
        }
    }

    public void ClickDisplayControlsPanel()
    {
        this.HideAllSettingsPanel();
        this.controlPanel.SetActive(true);
    }

    private void HideAllSettingsPanel()
    {
        this.mainSettingsPanel.SetActive(false);
        this.audioPanel.SetActive(false);
        this.graphicsPanel.SetActive(false);
        this.controlPanel.SetActive(false);
    }

    public void backgroundAudioSliderChangeValue()
    {
        // At a slider value of 100 the main source gets volume 1.0 and the forest source 0.35; at
        // 50 they get 0.5 and 0.175.
        if (backgroundAudioSource != null)
            backgroundAudioSource.volume = backgroundAudioSlider.value / 100;

        if (forestBackgroundAudioSource != null)
            forestBackgroundAudioSource.volume = .0035f * backgroundAudioSlider.value;


        DataStorage.backgroundAudioSlider = backgroundAudioSlider.value;
        PlayerPrefs.SetFloat("Background Audio Volume",backgroundAudioSlider.value);
    }

    public void sfxAudioSliderChangeValue()
    {
        for (int i = 0; i < sfxRiverAudioSources.Length; i++)
        {
            // At 100 each river source gets 0.075, and at 50 it gets 0.0375.
            sfxRiverAudioSources[i].volume = (riverSFXVolume / 100) * sfxAudioSlider.value;
        }
        DataStorage.sfxAudioSlider = sfxAudioSlider.value;
        PlayerPrefs.SetFloat("SFX Audio Volume", sfxAudioSlider.value);
    }

    /// <summary>
    /// Used by the quality buttons. It stores the level, applies it, and marks the disabled button
    /// with the same level-to-button mapping as ClickDisplayGraphicsPanel.
    /// </summary>
    public void ChangeGraphicsQuality(int qualityID)
    {
        PlayerPrefs.SetInt("GraphicsQuality", qualityID);
        QualitySettings.SetQualityLevel(qualityID);

        for (int i = 0; i < graphicsQualityButton.Length; i++)
        {
            graphicsQualityButton[i].interactable = true;
        }

        if (qualityID == 0)
        {
            graphicsQualityButton[0].interactable = false;
        }
        else if (qualityID == 2)
        {
            graphicsQualityButton[1].interactable = false;
        }
        else if (qualityID == 3)
        {
            graphicsQualityButton[2].interactable = false;
        }
        else if (qualityID == 5)
        {
            graphicsQualityButton[3].interactable = false;
        }
    }

}
