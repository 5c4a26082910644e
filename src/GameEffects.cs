/*
 * On start, pre-fills PoolManager with copies of six effect and bullet prefabs, fifty touch
 * effects and ten of each other, and keeps this object alive across scene loads.
 */
using UnityEngine;

public class GameEffects : MonoBehaviour
{
    [SerializeField]
    GameObject jumpEffect;
    [SerializeField]
    GameObject bloodEffect;
    [SerializeField]
    GameObject sparkEffect;
    [SerializeField]
    GameObject bullet;
    [SerializeField]
    GameObject touchEffect;
    [SerializeField]
    GameObject hitEffect;

    void Start()
    {
        PoolManager.WarmPool(sparkEffect, 10);
        PoolManager.WarmPool(jumpEffect, 10);
        PoolManager.WarmPool(bloodEffect, 10);
        PoolManager.WarmPool(bullet, 10);
        PoolManager.WarmPool(touchEffect, 50);
        PoolManager.WarmPool(hitEffect, 10);

        DontDestroyOnLoad(gameObject);
    }
}
