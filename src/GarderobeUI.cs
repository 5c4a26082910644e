/*
 * Lets the player step through mask, body and pants options, each a list of objects of which only
 * the selected one is shown. Selections load from PlayerPrefs on Awake. Every change clamps the
 * index, refreshes the visible objects, saves the indexes and asks the player's CharacterGarderobe
 * to update.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class GarderobeUI : MonoBehaviour {

    private int currentMask;
    private int currentBody;
    private int currentPants;

    [SerializeField] private Text nickName;

    [SerializeField] private List<GameObject> masks = new List<GameObject>();
    [SerializeField] private List<GameObject> bodys = new List<GameObject>();
    [SerializeField] private List<GameObject> pants = new List<GameObject>();

    private void Awake()
    {
        currentMask = PlayerPrefs.GetInt("G_Mask");
        currentBody = PlayerPrefs.GetInt("G_Body");
        currentPants = PlayerPrefs.GetInt("G_Pant");

        nickName.text = PlayerPrefs.GetString("Nickname");
        UpdateUI();
    }

    public void NextMask()
    {
        currentMask++;
        // Next and Prev clamp at the ends rather than wrapping, e.g. pressing next on the last of
        // five masks keeps index 4.
        if(currentMask >= masks.Count)
        {
            currentMask = masks.Count - 1;
        }
        UpdateUI();
    }

    public void PrevMask()
    {
        currentMask--;
        if (currentMask < 0)
        {
            currentMask = 0;
        }
        UpdateUI();
    }

    public void NextBody()
    {
        currentBody++;
        if (currentBody >= bodys.Count)
        {
            currentBody = bodys.Count - 1;
        }
        UpdateUI();
    }

    public void PrevBody()
    {
        currentBody--;
        if (currentBody < 0)
        {
            currentBody = 0;
        }
        UpdateUI();
    }

    public void NextPants()
    {
        currentPants++;
        if (currentPants >= pants.Count)
        {
            currentPants = pants.Count - 1;
        }
        UpdateUI();
    }

    public void PrevPants()
    {
        currentPants--;
        if (currentPants < 0)
        {
            currentPants = 0;
        }
        UpdateUI();
    }

    /// <summary>
    /// Each list must be non-empty and each stored index within its list's range, since the indexes
    /// are used directly to pick the shown object.
    /// </summary>
    private void UpdateUI()
    {
        foreach (var mask in masks)
        {
            mask.SetActive(false);
        }
        
        foreach (var body in bodys)
        {
            body.SetActive(false);
        }

        foreach (var pant in pants)
        {
            pant.SetActive(false);
        }
        
        masks[currentMask].SetActive(true);
        bodys[currentBody].SetActive(true);
        pants[currentPants].SetActive(true);
        // Indexes are saved before the player's character is told to update.
        SaveGarderobe();
        GameController.instance.player.GetComponent<CharacterGarderobe>().UpdateCharacter();
    }

    public void SaveGarderobe()
    {
        PlayerPrefs.SetInt("G_Mask", currentMask);
        PlayerPrefs.SetInt("G_Body", currentBody);
        PlayerPrefs.SetInt("G_Pant", currentPants);
    }

    public void Randomize()
    {
        // The integer overload of Random.Range excludes the upper bound, so each index lands in 0
        // to Count - 1.
        currentMask = Random.Range(0, masks.Count);
        currentBody = Random.Range(0, bodys.Count);
        currentPants = Random.Range(0, pants.Count);
        UpdateUI();
    }
}
