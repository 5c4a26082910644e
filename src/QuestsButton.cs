/*
 * Forwards a click to the shared NewMainMenu instance's OpenQuests.
 */
using UnityEngine;

public class QuestsButton : MonoBehaviour
{
    public void OnClick()
    {
        NewMainMenu.instance.OpenQuests();
    }
}
