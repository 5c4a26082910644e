/*
 * Level-select button: a click starts its level and closes the selector, it shows the stored
 * stars, and it is interactive only when the previous level is marked completed.
 */
using UnityEngine;
using UnityEngine.UI;

public class LevelButton : MonoBehaviour {
    
	private Button button;
    
	[SerializeField] private int id;
    [SerializeField] private Image stars;

    private void Awake()
    {
        button = GetComponent<Button>();
        button.onClick.AddListener(OnClick);
        UpdateUI();
        // The second child's Text shows a 1-based label, e.g. id 0 reads Level 1.
        transform.GetChild(1).GetComponent<UnityEngine.UI.Text>().text = "Level "+(id + 1);
    }

    private void OnClick()
    {
        GameController.instance.StartGame(id);
        NewMainMenu.instance.CloseLevelSelector();
    }

    public void UpdateUI()
    {
        stars.fillAmount = PlayerPrefs.GetFloat("LevelFilled" + id);
        if(PlayerPrefs.GetInt("Level"+(id - 1)) == 1)
        {
            button.interactable = true;
        }
        else
        {
            button.interactable = false;
        }

        // Level 0 has no predecessor, so it is always unlocked.
        if(id == 0)
        {
            button.interactable = true;
        }
    }
}
