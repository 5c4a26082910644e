/*
 * Cycles the sprite's hue every frame, ping-ponging between 0 and 1 over each second at full
 * saturation and value.
 */
using UnityEngine;

public class HSVColor : MonoBehaviour {

    private SpriteRenderer sprite;

    private void Awake()
    {
        sprite = GetComponent<SpriteRenderer>();
    }

    private void Update()
    {
        sprite.color = Color.HSVToRGB(Mathf.PingPong(Time.time, 1.0f), 1, 1);
    }
}
