/*
 * Switches to the Menu scene once more than five seconds of frame time have accumulated.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class Loader : MonoBehaviour
{
    float t;

    public void SkeapScene()
    {
        SceneManager.LoadScene("Menu");
    }

    void Update()
    {
        t += Time.deltaTime;
        if (t > 5)
        {
            SkeapScene();
        }
    }
}
