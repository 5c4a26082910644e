// Stand-in for the SmartLocalization plug-in (namespace SmartLocalization): the LanguageManager singleton
// and the loaded culture. Written from the calls in src/.
using System.Globalization;
using UnityEngine;

namespace SmartLocalization
{
    /// <summary>The culture a LanguageManager has loaded.</summary>
    public class SmartCultureInfo
    {
        public string languageCode;

        public SmartCultureInfo(string languageCode)
        {
            this.languageCode = languageCode;
        }
    }

    public delegate void ChangeLanguageEventHandler(LanguageManager thisLanguageManager);

    /// <summary>Holds the current language; made on first use on a GameObject named "LanguageManager".</summary>
    public class LanguageManager : MonoBehaviour
    {
        private static LanguageManager instance;

        public event ChangeLanguageEventHandler OnChangeLanguage;

        /// <summary>Starts as English ("en") until ChangeLanguage is called.</summary>
        public SmartCultureInfo CurrentlyLoadedCulture { get; private set; } = new SmartCultureInfo("en");

        public static LanguageManager Instance
        {
            get
            {
                if (instance == null)
                {
                    instance = FindObjectOfType<LanguageManager>();
                }
                if (instance == null)
                {
                    instance = new GameObject("LanguageManager").AddComponent<LanguageManager>();
                }
                return instance;
            }
        }

        public static bool HasInstance
        {
            get { return instance != null; }
        }

        public static void SetDontDestroyOnLoad()
        {
            DontDestroyOnLoad(Instance.gameObject);
        }

        /// <summary>The English name of the machine's UI language, e.g. "English" or "Russian".</summary>
        public string GetSystemLanguageEnglishName()
        {
            CultureInfo culture = CultureInfo.CurrentUICulture;
            while (culture.Parent != null && !culture.IsNeutralCulture && !culture.Equals(CultureInfo.InvariantCulture))
            {
                culture = culture.Parent;
            }
            if (culture.Equals(CultureInfo.InvariantCulture) || string.IsNullOrEmpty(culture.Name))
            {
                return "English";
            }
            return culture.EnglishName;
        }

        public void ChangeLanguage(string languageCode)
        {
            CurrentlyLoadedCulture = new SmartCultureInfo(languageCode);
            var handler = OnChangeLanguage;
            if (handler != null)
            {
                handler(this);
            }
        }
    }
}
