/*
 * Holds a character's health and death state. Damage takes effect only on the master client. On a
 * fatal hit the master credits the killer and broadcasts RPCDeath, so every client runs Death.
 * Death turns off movement, head support and the body part scripts and marks the name tag dead.
 * RPCReset refills health and clears the death flag.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class MPCharacterParams : Photon.MonoBehaviour
{
    CharacterParts charParts;
    CharacterWeapons characterWeapons;
    Nickname nickName;

    [Header("Character Params:")]
    public int health = 100;
    public int maxHealth = 100;

    public float movementSpeed = 100;
    public float randomizePower = 2;
    public bool randomize;

    public LayerMask damagedLayers;
    public LayerMask worldLayers;

    public Gradient healthGradient;

    public bool isDeath;
    /// <summary>
    /// Photon player ID of the most recent damage source.
    /// </summary>
    int lastDamager;

    void Awake()
    {
        charParts = GetComponent<CharacterParts>();
        nickName = GetComponent<Nickname>();
        characterWeapons = GetComponent<CharacterWeapons>();
    }

    public void Damage(int damage, int idOwner)
    {

        // Other clients ignore Damage, so this method changes health only on the master.
        if (PhotonNetwork.isMasterClient)
        {
            lastDamager = idOwner;
            health -= damage;
            if (health <= 0)
            {
                health = 0;
                // isDeath keeps the same death from being scored twice when more damage arrives
                // before RPCDeath has run.
                if (!isDeath)
                {
                    // The saved kill count grows when the local player's hit is the fatal one.
                    if (PhotonNetwork.player.ID == idOwner)
                    {
                        PlayerPrefs.SetInt("Kills",PlayerPrefs.GetInt("Kills") +1);
                    }
                    Debug.Log("SetScore");
                    // For any ID other than 228 the matching Photon player gains one score point.
                    // An ID with no player found is skipped.
                    if(lastDamager != 228)
                    {
                        PhotonPlayer player = PhotonPlayer.Find(lastDamager);

                        if(player != null)
                        {
                            player.SetScore(player.GetScore() + 1);
                        }

                    }

                    
                    photonView.RPC("RPCDeath", PhotonTargets.All);
                }
            }
        }
    }


    public void Death()
    {
        isDeath = true;
        GetComponentInChildren<MPHeadForcer>().enabled = false;
        GetComponent<MPCharacterController>().enabled = false;
        GetComponent<MPNickname>().Dead();

        MPBodyPart[] bodyParts = GetComponentsInChildren<MPBodyPart>();

        foreach (var item in bodyParts)
        {
            item.enabled = false;
        }

    }

    /// <summary>
    /// Sets health to twice maxHealth, 200 with the default of 100. It does not re-enable the
    /// components that Death turned off.
    /// </summary>
    public void Reset()
    {
        health = maxHealth * 2;
        isDeath = false;
    }

    [PunRPC]
    public void RPCDeath()
    {
        Death();
    }

    [PunRPC]
    public void RPCReset()
    {
        Reset();
    }
}
