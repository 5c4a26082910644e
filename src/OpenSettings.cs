/*
 * Button handler that opens the settings screen through the main menu.
 */
using UnityEngine;

public class OpenSettings : MonoBehaviour {
   public void OnClick()
   {
       NewMainMenu.instance.OpenSettings();
   }
}
