/*
 * Shows one mask, one body and one pants object, chosen on the owning client either at random or
 * from the saved PlayerPrefs choices. Those indices are replayed on every other client through a
 * buffered RPC, so players who join later see the same outfit. Remote copies range-check the
 * received indices before applying them.
 */
using System.Collections.Generic;
using UnityEngine;

public class MPCharacterGarderobe : Photon.MonoBehaviour
{
    [SerializeField] bool randomGardorebe;
    [SerializeField] List<GameObject> masks = new List<GameObject>();
    [SerializeField] List<GameObject> bodys = new List<GameObject>();
    [SerializeField] List<GameObject> pants = new List<GameObject>();

    int currentMask;
    int currentBody;
    int currentPants;



    private void Start()
    {

        if (photonView.isMine)
        {
            UpdateCharacter();
            // AllBuffered keeps the call for late joiners. The owner also receives it, but
            // SyncMasks ignores it there.
            photonView.RPC("SyncMasks", PhotonTargets.AllBuffered, currentMask, currentBody, currentPants);
        }


    }

    public void UpdateCharacter()
    {
        if (randomGardorebe)
        {
            // Integer Random.Range excludes the count, so the indices stay in range as long as
            // each list is non-empty.
            currentMask = Random.Range(0, masks.Count);
            currentBody = Random.Range(0, bodys.Count);
            currentPants = Random.Range(0, pants.Count);
        }
        else
        {
            // Missing keys read as 0, the first item of each list.
            currentMask = PlayerPrefs.GetInt("G_Mask");
            currentBody = PlayerPrefs.GetInt("G_Body");
            currentPants = PlayerPrefs.GetInt("G_Pant");
        }

        SetGarderobe(currentMask, currentBody, currentPants);


    }
    /// <summary>
    /// Hides every item in all three lists, then shows the chosen ones. Each index must be valid
    /// for its list.
    /// </summary>
    public void SetGarderobe(int _mask, int _body, int _pants)
    {
        foreach (var item in masks)
        {
            item.SetActive(false);
        }

        foreach (var item in bodys)
        {
            item.SetActive(false);
        }

        foreach (var item in pants)
        {
            item.SetActive(false);
        }

        masks[_mask].SetActive(true);
        bodys[_body].SetActive(true);
        pants[_pants].SetActive(true);
    }

    [PunRPC]
    void SyncMasks(int mask, int body, int pants)
    {
        if (!photonView.isMine)
        {
            if (mask < 0 || mask >= masks.Count ||
                body < 0 || body >= bodys.Count ||
                pants < 0 || pants >= this.pants.Count)
            {
                return;
            }

            SetGarderobe(mask, body, pants);
        }
    }
}
