/*
 * Sets a Text component to one of two inline strings according to the culture LanguageManager has
 * loaded: ru-RU shows rus, and en or any other code shows eng. Start applies the current language
 * and subscribes to changes. OnDestroy unsubscribes only when a manager instance exists.
 */
using UnityEngine;
using UnityEngine.UI;

namespace SmartLocalization.Editor
{
    [RequireComponent (typeof (Text))]
    public class EaseLocalizeText : MonoBehaviour
    {
       
        [Multiline]
        public string rus=string.Empty;
        [Multiline]
        public string eng=string.Empty;
        private Text textObject;

        // Use this for initialization
        void Start()
        {
            textObject = GetComponent<Text>();
            var languageManager = LanguageManager.Instance;
            languageManager.OnChangeLanguage += OnChangeLanguage;
            OnChangeLanguage(languageManager);
        }

        void OnDestroy()
        {
            if (LanguageManager.HasInstance)
            {
                LanguageManager.Instance.OnChangeLanguage -= OnChangeLanguage;
            }
        }
        
        void OnChangeLanguage(LanguageManager languageManager)
        {
            
            Debug.Log(LanguageManager.Instance.CurrentlyLoadedCulture.languageCode);
            // Codes match exactly, so a plain ru without a region falls back to English.
            switch (LanguageManager.Instance.CurrentlyLoadedCulture.languageCode)
            {
                case "en":
                    textObject.text=eng;
                    break;
                case "ru-RU":
                    textObject.text=rus;
                    break;
                default:
                    textObject.text=eng;
                    break;
            }
        }
        
    }
}
