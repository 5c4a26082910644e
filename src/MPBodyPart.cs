using UnityEngine;

/// <summary>
/// A limb of an online fighter. On the master, hitting another fighter on the damaged layers hurts it in the name of
/// this fighter's Photon owner; touching the world lets the fighter jump again.
/// </summary>
public class MPBodyPart : MonoBehaviour
{
    public int damage = 10;

    private MPCharacterParams charParams;
    private MPCharacterController charController;
    private PhotonView view;

    private void Awake()
    {
        charParams = transform.root.GetComponent<MPCharacterParams>();
        charController = transform.root.GetComponent<MPCharacterController>();
        view = transform.root.GetComponent<PhotonView>();
    }

    private void OnCollisionEnter2D(Collision2D collision)
    {
        if (!enabled)
        {
            return;
        }
        int layer = 1 << collision.gameObject.layer;
        if ((layer & charParams.worldLayers) != 0)
        {
            charController.allowJump = true;
        }
        if (PhotonNetwork.isMasterClient && (layer & charParams.damagedLayers) != 0)
        {
            Transform other = collision.gameObject.transform.root;
            MPCharacterParams otherParams = other.GetComponent<MPCharacterParams>();
            if (other != transform.root && otherParams != null)
            {
                otherParams.Damage(damage, view.ownerId);
            }
        }
    }
}
