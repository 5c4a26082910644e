/*
 * Runs one power-up button. Start finds the count label and the image and loads the saved count.
 * UsePeark spends one charge, saves it and asks PearkController to apply the effect. UpdateUI
 * greys the button when no charge is left or it is used up for the round.
 * PearkController.ResetPearks calls Reset to clear the used flag.
 */
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// One power-up button. Its count is stored in PlayerPrefs under pearkID and loaded in Start and in Reset.
/// </summary>
public class Peark : MonoBehaviour
{
    public PearkType peark;

    public enum PearkType
    {
        Bubble,
        Heal,
        Weapon
    }
    
    [Header("Params")]
    [SerializeField] private string pearkID;
    
    public int pearkCount = 0;
    public bool isUsed = false;

    public bool allowMultiUse = false;
    
    private Text pearkCountText;
    private Image pearkImage;
    
    public void Reset()
    {
        isUsed = false;
        pearkCount = PlayerPrefs.GetInt(pearkID);
        UpdateUI();
    }
    
    void Start()
    {
        // With more than one child, the label comes from the first child; otherwise it is the
        // first Text on this object or below it.
        if (transform.childCount > 1)
        {
            pearkCountText = transform.GetChild(0).GetComponent<Text>();
        }
        else
        {
            pearkCountText = this.GetComponentInChildren<Text>();
        }
        pearkCount = PlayerPrefs.GetInt(pearkID);
        
        pearkImage = GetComponent<Image>();
        
        UpdateUI();
    }

    public void UsePeark()
    {
        // With no charges, or already used this round, nothing changes. With allowMultiUse, isUsed
        // stays false, so the button works until the count reaches 0.
        if (pearkCount <= 0 || isUsed)
        {
            return;
        }

        if (allowMultiUse)
        {
            isUsed = false;
        }
        else
        {
            isUsed = true;
        }
        pearkCount--;

        // The lowered count is saved before the effect is applied.
        PlayerPrefs.SetInt(pearkID,pearkCount);
        
        PearkController.instance.UsePeark(peark);

        UpdateUI();
    }

    void UpdateUI()
    {
        if (pearkCount <= 0 || isUsed)
        {
            pearkImage.color = Color.gray;
        }
        else
        {
            pearkImage.color = Color.white;
        }
        
        pearkCountText.text = pearkCount.ToString();
    }

}
