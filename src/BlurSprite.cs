/*
 * Swaps a UI Image's material between a blurred copy of its original material and a plain sprite
 * material, following the blur setting whenever the object is enabled or settings change.
 */
using UnityEngine;
using UnityEngine.UI;

public class BlurSprite : MonoBehaviour {

    private Image spriteImage;

    private Material blurMat;
    private Material simpleMat;

    private void UpdateSettings()
    {
        // Setup runs lazily on first use, which also registers this component for later settings
        // updates.
        if(simpleMat == null || blurMat == null)
        {
            PreStart();
        }

        if (GameSettings.Instance.blur)
        {
            spriteImage.material = blurMat;
        } else
        {
            spriteImage.material = simpleMat;
        }
    }
    
    private void OnEnable()
    {
        UpdateSettings();
    }

    private void PreStart()
    {
        spriteImage = GetComponent<Image>();
        GameSettings.Instance.updateSettings.AddListener(UpdateSettings);
        // Copied before any swap, so it holds the Image's original material.
        blurMat = new Material(spriteImage.material);
        simpleMat = new Material(Shader.Find("Sprites/Default"));
    }
}
