/*
 * When enabled, schedules Return two seconds later, which destroys the object if destroy is set or
 * otherwise releases it to PoolManager.
 */
using UnityEngine;

public class GameEffect : MonoBehaviour
{
    private const float returnTime = 2f;
    public bool destroy;

    void OnEnable()
    {
        Invoke("Return", returnTime);
    }

    public void Return()
    {
        if(destroy)
        {
            Destroy(gameObject);
        }
        else
        {
            PoolManager.ReleaseObject(gameObject);
        }
    }
}
