/*
 * Pooled projectile that handles its first collision and then returns to the pool. A hit on
 * damagedLayers damages and shoves a character and shows a hit effect in that character's color.
 * Any other hit shows sparks and breaks an Explodable object. The owner set by the shooter is
 * credited with the damage.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
public class Bullet : MonoBehaviour
{
    public LayerMask damagedLayers;
    public GameObject explode;
    private bool isUsed;
    public Nickname owner;
    /// <summary>
    /// Rotation as of the last frame; the hit effect uses it for its angle because collisions are
    /// handled in the physics step.
    /// </summary>
    Quaternion lastRotation;
    private void Update()
    {
        lastRotation = transform.rotation;
    }
    private void OnCollisionEnter2D(Collision2D collision)
    {

        // << binds before &, so this tests the bit for the hit object's layer in the mask.
        if ((1 << collision.gameObject.layer & damagedLayers) == 0)
        {
            if (GameSettings.Instance.effects)
            {
                GameObject sparks = PoolManager.SpawnObject(Resources.Load("Effects/Sparks") as GameObject);
                if (sparks != null && collision.contacts.Length > 0)
                {
                    sparks.transform.position = collision.contacts[0].point;
                    sparks.transform.rotation = Quaternion.LookRotation(collision.contacts[0].point, collision.contacts[0].normal);
                    sparks.transform.rotation *= Quaternion.Euler(180, 0, 0);
                }
            }
            Explodable exp = collision.gameObject.GetComponent<Explodable>();
            if (exp != null)
            {
                exp.fragmentInEditor();
                exp.explode();
            }
        }
        else
        {
            Transform target = collision.gameObject.transform.root;
            target.GetComponent<CharacterParams>().Damage(25, owner);
            // Pushes the struck body away from the bullet, scaled by the distance between their
            // centers.
            Vector3 dir = collision.transform.position - transform.position;
            collision.gameObject.GetComponent<Rigidbody2D>().AddForce(dir * 10000);
            if (GameSettings.Instance.effects)
            {
                GameObject hit = PoolManager.SpawnObject(Resources.Load("Effects/PlayerHit") as GameObject);
                hit.transform.position = collision.contacts[0].point;
                hit.transform.rotation = Quaternion.Euler(-lastRotation.eulerAngles.z, 90, 0);
                ParticleSystem.MainModule main = hit.GetComponent<ParticleSystem>().main;
                main.startColor = target.GetComponent<CharacterColor>().characterColor;
            }
        }
        // Released after every collision, so each bullet reacts to only one contact.
        PoolManager.ReleaseObject(gameObject);
    }
}
