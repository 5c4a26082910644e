using System;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;
using UnityEngine.SceneManagement;
using SmartLocalization;

public class GameSettings : MonoBehaviour
{
    /// <summary>
    /// The instance
    /// </summary>
    static GameSettings instance;

    /// <summary>
    /// The blood
    /// </summary>
    [HideInInspector]
    public bool blood = true;
    /// <summary>
    /// The bullet time
    /// </summary>
    [HideInInspector]
    public bool bulletTime = true;
    /// <summary>
    /// The rain
    /// </summary>
    [HideInInspector]
    public bool rain = true;
    /// <summary>
    /// The x ray
    /// </summary>
    [HideInInspector]
    public bool xRay = true;
    /// <summary>
    /// The difficult
    /// </summary>
    [HideInInspector]
    public int difficult = 2;
    /// <summary>
    /// The language
    /// </summary>
    [HideInInspector]
    public int language = 1;
    /// <summary>
    /// The hq blood
    /// </summary>
    [HideInInspector]
    public bool hqBlood = true;
    /// <summary>
    /// The hq water
    /// </summary>
    [HideInInspector]
    public bool hqWater = true;
    /// <summary>
    /// The post processing
    /// </summary>
    [HideInInspector]
    public bool postProcessing = true;
    /// <summary>
    /// The volumetric light
    /// </summary>
    [HideInInspector]
    public bool volumetricLight = true;
    /// <summary>
    /// The effects
    /// </summary>
    [HideInInspector]
    public bool effects = true;
    /// <summary>
    /// The blur
    /// </summary>
    [HideInInspector]
    public bool blur = true;
    /// <summary>
    /// The full screen
    /// </summary>
    [HideInInspector]
    public bool fullScreen = true;
    /// <summary>
    /// The master volume
    /// </summary>
    [HideInInspector]
    public float masterVolume = 1f;
    /// <summary>
    /// The music volume
    /// </summary>
    [HideInInspector]
    public float musicVolume = 0.5f;
    /// <summary>
    /// The resolution
    /// </summary>
    [HideInInspector]
    public int resolution = 0;

    /// <summary>
    /// The blood UI
    /// </summary>
    public Toggle bloodUI;
    /// <summary>
    /// The bullet time UI
    /// </summary>
    public Toggle bulletTimeUI;
    /// <summary>
    /// The rain UI
    /// </summary>
    public Toggle rainUI;
    /// <summary>
    /// The x ray UI
    /// </summary>
    public Toggle xRayUI;
    /// <summary>
    /// The difficult UI
    /// </summary>
    public Dropdown difficultUI;
    /// <summary>
    /// The language UI
    /// </summary>
    public Dropdown languageUI;
    /// <summary>
    /// The hq blood UI
    /// </summary>
    public Toggle hqBloodUI;
    /// <summary>
    /// The hq water UI
    /// </summary>
    public Toggle hqWaterUI;
    /// <summary>
    /// The post processing UI
    /// </summary>
    public Toggle postProcessingUI;
    /// <summary>
    /// The volumetric light UI
    /// </summary>
    public Toggle volumetricLightUI;
    /// <summary>
    /// The effects UI
    /// </summary>
    public Toggle effectsUI;
    /// <summary>
    /// The blur UI
    /// </summary>
    public Toggle blurUI;
    /// <summary>
    /// The full screen UI
    /// </summary>
    public Toggle fullScreenUI;
    /// <summary>
    /// The resolution UI
    /// </summary>
    public Dropdown resolutionUI;
    /// <summary>
    /// The master volume UI
    /// </summary>
    public Slider masterVolumeUI;
    /// <summary>
    /// The music volume UI
    /// </summary>
    public Slider musicVolumeUI;
    /// <summary>
    /// The update settings
    /// </summary>
    public UnityEvent updateSettings = new UnityEvent();

    #region Singleton

    /// <summary>
    /// Initializes a new instance of the <see cref="GameSettings"/> class.
    /// </summary>
    GameSettings() { Instance = this; }

    /// <summary>
    /// Gets or sets the instance.
    /// </summary>
    /// <value>The instance.</value>
    public static GameSettings Instance
    {
        get
        {
            if (instance == null)
                instance = new GameObject("Settings").AddComponent<GameSettings>();
            return instance;
        }
        set { instance = value; }
    }
    #endregion

    /// <summary>
    /// Awakes this instance.
    /// </summary>
    public void Awake()
    {
        Debug.Log(LanguageManager.Instance.GetSystemLanguageEnglishName());

        LanguageManager.SetDontDestroyOnLoad();

        if (PlayerPrefs.GetInt("firstStart") == 0)
        {
            DefaultSettings();
            SetUIValues();
            PlayerPrefs.SetInt("firstStart", 1);
        }
        
        DontDestroyOnLoad(gameObject);
        LoadSettings();
    }

    /// <summary>
    /// Starts this instance.
    /// </summary>
    public void Start()
    {
        
    }

    /// <summary>
    /// Updates this instance.
    /// </summary>
    public void Update()
    {
        
    }

    /// <summary>
    /// Loads the settings.
    /// </summary>
    public void LoadSettings()
    {
        blood = (PlayerPrefs.GetInt("blood") == 1)?true:false;
        bulletTime = (PlayerPrefs.GetInt("bulletTime") == 1) ? true : false;
        rain = (PlayerPrefs.GetInt("rain") == 1) ? true : false;
        xRay = (PlayerPrefs.GetInt("xRay") == 1) ? true : false;
        difficult = PlayerPrefs.GetInt("difficult");
        language = PlayerPrefs.GetInt("language");
        hqBlood = (PlayerPrefs.GetInt("hqBlood") == 1) ? true : false;
        hqWater = (PlayerPrefs.GetInt("hqWater") == 1) ? true : false;
        postProcessing = (PlayerPrefs.GetInt("postProcessing") == 1) ? true : false;
        volumetricLight = (PlayerPrefs.GetInt("volumetricLight") == 1) ? true : false;
        effects = (PlayerPrefs.GetInt("effects") == 1) ? true : false;
        blur = (PlayerPrefs.GetInt("blur") == 1)? true: false;
        fullScreen = (PlayerPrefs.GetInt("fullscreen") == 1) ? true : false;
        resolution = PlayerPrefs.GetInt("resolution");
        masterVolume = PlayerPrefs.GetFloat("masterVolume");
        musicVolume = PlayerPrefs.GetFloat("musicVolume");

        SetUIValues();
    }

    /// <summary>
    /// Sets the UI values.
    /// </summary>
    public void SetUIValues()
    {
        Screen.fullScreen = fullScreen;
        OnLanguage(language);
        try
        {
            bloodUI.isOn = blood;
            bulletTimeUI.isOn = bulletTime;
            rainUI.isOn = rain;
            xRayUI.isOn = xRay;
            difficultUI.value = difficult;
            languageUI.value = language;

            hqBloodUI.isOn = hqBlood;
            hqWaterUI.isOn = hqWater;
            postProcessingUI.isOn = postProcessing;
            volumetricLightUI.isOn = volumetricLight;
            effectsUI.isOn = effects;
            blurUI.isOn = blur;
            fullScreenUI.isOn = fullScreen;
            resolutionUI.value = resolution;
            masterVolumeUI.value = masterVolume;
            musicVolumeUI.value = musicVolume;
        }
        catch (Exception) { }

    }

    /// <summary>
    /// Updates the settings.
    /// </summary>
    public void UpdateSettings()
    {
        updateSettings.Invoke();
    }

    /// <summary>
    /// Saves the settings.
    /// </summary>
    public void SaveSettings()
    {
        PlayerPrefs.SetInt("blood", Convert.ToInt32(blood));
        PlayerPrefs.SetInt("bulletTime", Convert.ToInt32(bulletTime));
        PlayerPrefs.SetInt("rain", Convert.ToInt32(rain));
        PlayerPrefs.SetInt("xRay", Convert.ToInt32(xRay));
        PlayerPrefs.SetInt("difficult", difficult);
        PlayerPrefs.SetInt("language", language);
        PlayerPrefs.SetInt("hqBlood", Convert.ToInt32(hqBlood));
        PlayerPrefs.SetInt("hqWater", Convert.ToInt32(hqWater));
        PlayerPrefs.SetInt("postProcessing", Convert.ToInt32(postProcessing));
        PlayerPrefs.SetInt("volumetricLight", Convert.ToInt32(volumetricLight));
        PlayerPrefs.SetInt("effects", Convert.ToInt32(effects));
        PlayerPrefs.SetInt("blur", Convert.ToInt32(blur));
        PlayerPrefs.SetInt("fullscreen", Convert.ToInt32(fullScreen));
        PlayerPrefs.SetInt("resolution", resolution);
        PlayerPrefs.SetFloat("masterVolume", masterVolume);
        PlayerPrefs.SetFloat("musicVolume", musicVolume);

        PlayerPrefs.Save();
    }

    /// <summary>
    /// Defaults the settings.
    /// </summary>
    public void DefaultSettings()
    {
        blood = true;
        bulletTime = false;
        rain = true;
        xRay = true;
        difficult = 2;
        fullScreen = false;

        switch (LanguageManager.Instance.GetSystemLanguageEnglishName())
        {
            case "English": language = 1;
                break;
            case "Russian": language = 0;
                break;
            default: language = 1;
                break;
        }
        
        hqBlood = false;
        hqWater = false;
        postProcessing = false;
        volumetricLight = false;
        effects = true;
        blur = false;
        masterVolume = 1f;
        musicVolume = 0.5f;

        SaveSettings();
    }

    /// <summary>
    /// Ons the blur.
    /// </summary>
    /// <param name="state">if set to <c>true</c> [state].</param>
    public void OnBlur(bool state)
    {
        blur = state;
        UpdateSettings();
        SaveSettings();
    }

    /// <summary>
    /// Ons the effects.
    /// </summary>
    /// <param name="state">if set to <c>true</c> [state].</param>
    public void OnEffects(bool state)
    {
        effects = state;
        UpdateSettings();
        SaveSettings();
    }

    /// <summary>
    /// Ons the hq blood.
    /// </summary>
    /// <param name="state">if set to <c>true</c> [state].</param>
    public void OnHQBlood(bool state)
    {
        hqBlood = state;
        SaveSettings();
    }
    /// <summary>
    /// Ons the blood.
    /// </summary>
    /// <param name="state">if set to <c>true</c> [state].</param>
    public void OnBlood(bool state)
    {
        blood = state;
        SaveSettings();
    }
    /// <summary>
    /// Ons the bullet time.
    /// </summary>
    /// <param name="state">if set to <c>true</c> [state].</param>
    public void OnBulletTime(bool state)
    {
        bulletTime = state;
        SaveSettings();
    }
    /// <summary>
    /// Ons the x ray.
    /// </summary>
    /// <param name="state">if set to <c>true</c> [state].</param>
    public void OnXRay(bool state)
    {
        xRay = state;
        SaveSettings();
    }
    /// <summary>
    /// Ons the difficult.
    /// </summary>
    /// <param name="state">The state.</param>
    public void OnDifficult(int state)
    {
        difficult = state;
        SaveSettings();
    }

    /// <summary>
    /// Ons the language.
    /// </summary>
    /// <param name="state">The state.</param>
    public void OnLanguage(int state)
    {
        language = state;
        switch (state)
        {
            case 0:
                LanguageManager.Instance.ChangeLanguage("ru-RU");
                break;
            case 1:
                LanguageManager.Instance.ChangeLanguage("en");
                break;
            default:
                LanguageManager.Instance.ChangeLanguage("en");
                break;
        }

        SaveSettings();
        UpdateSettings();
    }

    /// <summary>
    /// Ons the post processing.
    /// </summary>
    /// <param name="state">if set to <c>true</c> [state].</param>
    public void OnPostProcessing(bool state)
    {
        postProcessing = state;
        UpdateSettings();
        SaveSettings();
    }

    /// <summary>
    /// Ons the volume.
    /// </summary>
    /// <param name="state">if set to <c>true</c> [state].</param>
    public void OnVolume(bool state)
    {
        volumetricLight = state;
        UpdateSettings();
        SaveSettings();
    }

    /// <summary>
    /// Ons the full screen.
    /// </summary>
    /// <param name="state">if set to <c>true</c> [state].</param>
    public void OnFullScreen(bool state)
    {
        fullScreen = state;
        Screen.fullScreen = state;
        SaveSettings();
    }

    /// <summary>
    /// Ons the resolution.
    /// </summary>
    /// <param name="res">The resource.</param>
    public void OnResolution(int res)
    {
        resolution = res;
        switch (res)
        {
            case 0: Screen.SetResolution(640, 480, fullScreen); break;
            case 1: Screen.SetResolution(800, 480, fullScreen); break;
            case 2: Screen.SetResolution(800, 600, fullScreen); break;
            case 3: Screen.SetResolution(1024, 600, fullScreen); break;
            case 4: Screen.SetResolution(1024, 768, fullScreen); break;
            case 5: Screen.SetResolution(1152, 864, fullScreen); break;
            case 6: Screen.SetResolution(1280, 720, fullScreen); break;
            case 7: Screen.SetResolution(1280, 768, fullScreen); break;
            case 8: Screen.SetResolution(1366, 768, fullScreen); break;
            case 9: Screen.SetResolution(1400, 1050, fullScreen); break;
            case 10: Screen.SetResolution(1600, 900, fullScreen); break;
            case 11: Screen.SetResolution(1600, 1200, fullScreen); break;
            case 12: Screen.SetResolution(1920, 1080, fullScreen); break;
            case 13: Screen.SetResolution(2048, 1152, fullScreen); break;
            case 14: Screen.SetResolution(2560, 1440, fullScreen); break;
            case 15: Screen.SetResolution(3200, 1800, fullScreen); break;
            case 16: Screen.SetResolution(3840, 2160, fullScreen); break;
        }
        SaveSettings();
    }

    /// <summary>
    /// Called when [destroy].
    /// </summary>
    public void OnDestroy()
    {
        ShowBanner();
    }

    /// <summary>
    /// Called when [application quit].
    /// </summary>
    public void OnApplicationQuit()
    {
        ShowBanner();
    }

    /// <summary>
    /// Shows the banner.
    /// </summary>
    public void ShowBanner()
    {
    }
}
