/*
 * Shows a name tag above a character's head. The owning human client publishes its saved nickname
 * to Photon and sends it, with a colour index, to the others through a buffered RPC. Bots are
 * named from their instantiation data. The local human's tag is white and every other tag is red,
 * a rule Reset restores after Dead.
 */
using UnityEngine;

public class MPNickname : Photon.MonoBehaviour
{
    MPCharacterController charController;
    CharacterParts charParts;

    [SerializeField] TextMesh textMesh;

    public string nickName;

    void Start()
    {
        charController = GetComponent<MPCharacterController>();
        charParts = GetComponent<CharacterParts>();
        nickName = PlayerPrefs.GetString("Nickname");

        if (photonView.isMine && !charController.isAI)
        {
            PhotonNetwork.player.NickName = nickName;

            textMesh.text = nickName;

            // The colour index is the Photon player ID minus one; it is applied locally and sent
            // to the others unchanged.
            var id = PhotonNetwork.player.ID;

            textMesh.color = Color.white;
            var charColor = GetComponent<CharacterColor>();
            if (charColor != null)
                GetComponent<CharacterColor>().SetColor(id - 1);

            photonView.RPC("RPCSetNickname", PhotonTargets.AllBuffered, nickName, id-1);
        }
        else
        {
            textMesh.color = Color.red;
        }

        if (charController.isAI)
        {
            // The bot number is the first instantiation data value, so a bot must be instantiated
            // with it.
            textMesh.text = nickName = "Bot " + (int)photonView.instantiationData[0];
            textMesh.color = Color.red;
        }
    }

    public void Update()
    {
        // Keeps the tag three units above the head every frame.
        textMesh.transform.position = charParts.head.transform.position + Vector3.up * 3;
    }

    public void Dead()
    {
        textMesh.text = "dead";
        textMesh.color = Color.red;
    }

    public void Reset()
    {
        textMesh.text = nickName;
        if (charController.isAI || !photonView.isMine)
        {
            textMesh.color = Color.red;
        }
        else
        {
            textMesh.color = Color.white;
        }

    }
    [PunRPC]
    public void RPCSetNickname(string _nickName,int id)
    {
        // The owner already set its own tag in Start.
        if (!photonView.isMine)
        {
            nickName = _nickName;
            textMesh.text = nickName;
            var charColor = GetComponent<CharacterColor>();
            if (charColor != null)
                GetComponent<CharacterColor>().SetColor(id);
        }
    }
}
