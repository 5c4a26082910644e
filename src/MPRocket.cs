/*
 * On any collision, releases the rocket to its pool and applies a radius-5 blast. The blast spawns
 * an explosion effect, breaks every Explodable in range, damages each character once with a
 * coloured hit effect, and then pushes pieces outward.
 */
using System.Collections.Generic;
using UnityEngine;

public class MPRocket : MonoBehaviour
{
    public LayerMask damagedLayers;
    public Nickname owner;

    void OnCollisionEnter2D(Collision2D collision)
    {
        GameCamera.instance.Shake(20);
        PoolManager.ReleaseObject(gameObject);
        var damaged = Physics2D.OverlapCircleAll(transform.position, 5);
        // A character has many colliders, so this set makes each root take 10 damage only once.
        // Example: three limbs in range still give one Damage call.
        var hurt = new HashSet<CharacterParams>();
        var expl = PoolManager.SpawnObject((GameObject)Resources.Load("Effects/Explosion"));
        expl.transform.position = transform.position;
        foreach (var item in damaged)
        {
            
            var explodeable = item.gameObject.GetComponent<Explodable>();
            if (explodeable != null)
            {
                explodeable.fragmentInEditor();
                explodeable.explode();
            }

            var root = item.gameObject.transform.root;
            CharacterParams damagedParams = root.GetComponent<CharacterParams>();
            if (damagedParams != null && hurt.Add(damagedParams))
            {
                damagedParams.Damage(10, owner);
                

                var effect = PoolManager.SpawnObject((GameObject)Resources.Load("Effects/PlayerHit"));
                effect.transform.position = item.transform.position;

                var main = effect.GetComponent<ParticleSystem>().main;
                // The damaged root must also carry CharacterColor.
                main.startColor = root.GetComponent<CharacterColor>().characterColor;
                
            }
        }
        // Queried again after the explode calls, so this pass sees the colliders present after
        // them; only objects whose name contains piece are pushed, with 5000 and radius 5.
        damaged = Physics2D.OverlapCircleAll(transform.position, 5);

        foreach (var item in damaged)
        {
            if (item.name.Contains("piece"))
            {
                Rigidbody2DExtension.AddExplosionForce(
                item.gameObject.GetComponent<Rigidbody2D>(),
                5000,
                transform.position,
                5);
            }
        }
    }
}
