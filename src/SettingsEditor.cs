using UnityEngine;
using UnityEngine.UI;

public class SettingsEditor : MonoBehaviour
{
    [SerializeField]
    private Toggle effectToogle;

    public bool inSettings;

    public void EditNickname()
    {
        NewMainMenu.instance.OpenNicknameEditor();
    }

    private void Start()
    {
        effectToogle.isOn = PlayerPrefs.GetInt("Effects") == 0 ? true : false;
    }

    public void ChangeEffects()
    {
        if (effectToogle.isOn)
        {
            PlayerPrefs.SetInt("Effects", 1);
        }
        else
        {
            PlayerPrefs.SetInt("Effects", 0);
        }
    }

    public void CloseSettings()
    {
        NewMainMenu.instance.CloseSettings();
        inSettings = false;
    }

    private void Update()
    {
        if (Input.GetKeyDown(KeyCode.Escape) && inSettings)
        {
            CloseSettings();
        }
    }
}
