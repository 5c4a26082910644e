/*
 * Forwards Open to the shared NewMainMenu instance's OpenRoulete.
 */
using UnityEngine;

public class RouleteButton : MonoBehaviour
{
    public void Open()
    {
        NewMainMenu.instance.OpenRoulete();
    }
}
