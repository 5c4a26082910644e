/*
 * Makes a UI Outline pulse by setting its alpha from a sine of time each frame, keeping the RGB
 * read in Awake.
 */
using UnityEngine;
using UnityEngine.UI;

public class OutlineBlink : MonoBehaviour
{
    private Outline outline;
    
    private Color outlineColor;

    [SerializeField]
    private float speed = 1f;
    
    private void Awake()
    {
        this.outline = this.GetComponent<Outline>();
        this.outlineColor = outline.effectColor;
    }

    private void Update()
    {
        // Abs of sin keeps alpha within 0..1; at speed 1 one fade in and out takes about 3.14 s.
        outlineColor.a = Mathf.Abs(Mathf.Sin(Time.time * speed));
        this.outline.effectColor = outlineColor;
    }
}
