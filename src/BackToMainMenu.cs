/*
 * Click handler that reopens the main menu, then respawns the player.
 */
using UnityEngine;

public class BackToMainMenu : MonoBehaviour {
    public void OnClick()
    {
        NewMainMenu.instance.OpenMainMenu();
        GameController.instance.ReSpawnPlayer();
    }
}
