/*
 * Start-up step that sets the interface language, writes default PlayerPrefs values and loads the
 * main menu scene.
 */
using SmartLocalization;
using UnityEngine;
using UnityEngine.SceneManagement;
public class Preloader : MonoBehaviour
{
    private void Start()
    {
        LanguageManager.SetDontDestroyOnLoad();
        // Maps the system language name to a language code, using "en" for anything but Russian.
        switch (LanguageManager.Instance.GetSystemLanguageEnglishName())
        {
            case ("Russian"):
                LanguageManager.Instance.ChangeLanguage("ru-RU");
            break;
            
            case ("English"):
                LanguageManager.Instance.ChangeLanguage("en");
            break;

            default:
                LanguageManager.Instance.ChangeLanguage("en");
            break;
        }
        LanguageManager.Instance.ChangeLanguage("en");

        
        PlayerPrefs.SetInt("AD", 0);
        PlayerPrefs.SetInt("Banner",0);
        // LoadScene takes effect on the next frame, so the settings below are still written during
        // this Start.
        SceneManager.LoadScene("MainMenu_2");

        Application.targetFrameRate = 60;
        if (string.IsNullOrEmpty(PlayerPrefs.GetString("Nickname")))
        {
            PlayerPrefs.SetString("Nickname", "Player");
        }

        // GetInt returns 0 for a missing key, so this block resets money, nickname, case count and
        // skin once, then sets the flag so it does not run again.
        if (PlayerPrefs.GetInt("IsUpdate_5") == 0)
        {
            PlayerPrefs.SetInt("Money", 0);
            PlayerPrefs.SetInt("FirstStart", 0);
            PlayerPrefs.SetString("Nickname", "Player");
            PlayerPrefs.SetInt("Cases", 1);
            PlayerPrefs.SetInt("IsUpdate_5", 1);
            PlayerPrefs.SetInt("Skin", 0);
        }
    }
}
