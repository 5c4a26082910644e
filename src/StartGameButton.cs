/*
 * Starts elite mode when the serialized isDiamond flag is set, and otherwise calls
 * StartFakeMultiplayerGame on the main menu.
 */
using UnityEngine;

public class StartGameButton : MonoBehaviour {
    public void OnClickButton()
    {
        if (isDiamond)
        {
            NewMainMenu.instance.StartEliteMode();
        } else
        {
            NewMainMenu.instance.StartFakeMultiplayerGame();
        }
    }

    [SerializeField] private bool isDiamond;
}
