using UnityEngine;

/// <summary>
/// A limb of a single-player fighter. While endlessDamage is set (its fighter attacks), hitting another fighter on
/// the damaged layers hurts it in the name of this fighter; touching the world lets the fighter jump again.
/// </summary>
public class BodyPart : MonoBehaviour
{
    public bool endlessDamage;
    public int damage = 10;

    private CharacterParams charParams;
    private CharacterController charController;
    private Nickname nickName;

    private void Awake()
    {
        charParams = transform.root.GetComponent<CharacterParams>();
        charController = transform.root.GetComponent<CharacterController>();
        nickName = transform.root.GetComponent<Nickname>();
    }

    private void OnCollisionEnter2D(Collision2D collision)
    {
        // Unity delivers collisions to disabled behaviours too; a dead fighter's limbs are disabled.
        if (!enabled)
        {
            return;
        }
        int layerBit = 1 << collision.gameObject.layer;
        if ((layerBit & charParams.worldLayers) != 0)
        {
            charController.allowJump = true;
        }
        if (endlessDamage && (layerBit & charParams.damagedLayers) != 0)
        {
            Transform other = collision.gameObject.transform.root;
            CharacterParams otherParams = other.GetComponent<CharacterParams>();
            if (other != transform.root && otherParams != null)
            {
                otherParams.Damage(damage, nickName);
            }
        }
    }
}
