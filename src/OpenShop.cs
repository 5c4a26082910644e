/*
 * Button handler that opens the shop through the main menu.
 */
using UnityEngine;

public class OpenShop : MonoBehaviour {
    public void OnClick()
    {
        NewMainMenu.instance.OpenShop();
    }
}
