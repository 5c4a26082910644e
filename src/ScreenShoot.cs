/*
 * Screenshot helpers. The main camera is rendered into a temporary RenderTexture and read into a
 * new RGB24 texture, which can also be written to a PNG file. Pressing G captures a numbered PNG.
 */
using UnityEngine;

public class ScreenShoot : MonoBehaviour
{
    public static Texture2D TakeScreenShot()
    {
        return Screenshot();
    }

    static Texture2D Screenshot()
    {
        int width = Camera.main.pixelWidth;
        int height = Camera.main.pixelHeight;

        Camera cam = Camera.main;
        RenderTexture rt = new RenderTexture(width, height, 32);
        cam.targetTexture = rt;
        Texture2D screenShot = new Texture2D(width, height, TextureFormat.RGB24, false);
        cam.Render();
        // ReadPixels reads from the active RenderTexture, so it is set before reading and cleared
        // together with the camera target afterwards.
        RenderTexture.active = rt;
        screenShot.ReadPixels(new Rect(0, 0, width, height), 0, 0);
        screenShot.Apply();

        cam.targetTexture = null;
        RenderTexture.active = null;
        Destroy(rt);

        return screenShot;
    }

    public static Texture2D SaveScreenshotToFile(string fileName)
    {

        // The caller also gets the texture back and owns it.
        Texture2D screenShot = Screenshot();
        byte[] bytes = screenShot.EncodeToPNG();

        System.IO.File.WriteAllBytes(fileName, bytes);
        return screenShot;
    }

    public void Update()
    {
        if (Input.GetKeyDown(KeyCode.G))
        {
            ScreenCapture.CaptureScreenshot("Test" + UnityEngine.Random.Range(0, 1000000) + ".png", 1);
        }
    }
}
