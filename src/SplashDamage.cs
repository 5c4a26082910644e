/*
 * On Start, deals 30 damage once to each character within a 5-unit radius except the owner. Each
 * damaged character gets a pooled hit particle tinted with its CharacterColor.
 */
using System.Collections.Generic;
using UnityEngine;

public class SplashDamage : MonoBehaviour
{
    public Nickname owner;

    public void Start()
    {
        Collider2D[] hitColliders = Physics2D.OverlapCircleAll(transform.position, 5f);
        // Several colliders can share one root, so the set makes each CharacterParams take damage
        // only once.
        var damaged = new HashSet<CharacterParams>();

        for (int i = 0; i < hitColliders.Length; i++)
        {
            Transform root = hitColliders[i].transform.root;
            CharacterParams parameters = root.GetComponent<CharacterParams>();

            // Skips every collider whose root is the owner's object.
            if (root.gameObject == owner.gameObject)
                continue;

            if (parameters != null && damaged.Add(parameters))
            {
                parameters.Damage(30, owner);

                var bullethit = PoolManager.SpawnObject((GameObject)Resources.Load("Effects/PlayerHit"));
                bullethit.transform.position = hitColliders[i].transform.position;
                var main = bullethit.GetComponent<ParticleSystem>().main;
                main.startColor = root.GetComponent<CharacterColor>().characterColor;
            }
        }
    }
}
