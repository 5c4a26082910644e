using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// A fighter's colour: hit effects take characterColor, and SetColor picks one from the list by index (online, by
/// seat or player number) and tints the fighter's sprites with it.
/// </summary>
public class CharacterColor : MonoBehaviour
{
    public Color characterColor = Color.white;

    [SerializeField]
    private List<Color> colors = new List<Color> { Color.white, Color.red, Color.green, Color.blue };

    public void SetColor(int index)
    {
        characterColor = colors[index];
        foreach (SpriteRenderer sprite in GetComponentsInChildren<SpriteRenderer>(true))
        {
            sprite.color = characterColor;
        }
    }
}
