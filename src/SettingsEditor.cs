/*
 * Backs the settings panel: the effects toggle mirrors GameSettings. Escape closes the panel only
 * while inSettings is set.
 */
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
        // The toggle is synced once, on Start. Later changes go through ChangeEffects.
        effectToogle.isOn = GameSettings.Instance.effects;
    }

    public void ChangeEffects()
    {
        GameSettings.Instance.OnEffects(effectToogle.isOn);
    }

    public void CloseSettings()
    {
        NewMainMenu.instance.CloseSettings();
        // The flag is cleared so that another Escape press does not try to close the panel again.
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
