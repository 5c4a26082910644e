/*
 * Unlocks the level buttons the player has reached in two lists: the main levels and the Halloween
 * levels. On Awake every button in both lists is first made non-interactable, then the first N+1
 * buttons of each list are enabled. N is read from PlayerPrefs.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

public class Levels : MonoBehaviour
{
	[SerializeField] private GameObject levelsContent;
	[SerializeField] private GameObject halloweenLevels;

	private void Awake()
	{
		CloseLevels();
		LoadLevels();
	}

	public void LoadLevels()
	{
		// A missing key reads as 0, so the first level is always unlocked. A stored 2 enables
		// children 0, 1 and 2. GetChild throws for an index at or past childCount, so the stored
		// value must stay below the number of buttons.
		int openedLevels = PlayerPrefs.GetInt("OpenedLevels");
		for (int i = 0; i < openedLevels + 1; i++)
		{
			Transform child = levelsContent.transform.GetChild(i);
			child.GetComponent<Button>().interactable = true;
		}

		// The Halloween list uses its own PlayerPrefs key and is counted separately from the main
		// levels.
		int hOpenedLevels = PlayerPrefs.GetInt("HOpenedLevels");
		for (int i = 0; i < hOpenedLevels + 1; i++)
		{
			Transform child = halloweenLevels.transform.GetChild(i);
			child.GetComponent<Button>().interactable = true;
		}
	}

	public void CloseLevels()
	{
		var itemsCount = levelsContent.transform.childCount;

		for (int i = 0; i < itemsCount; i++)
		{
			Transform child = levelsContent.transform.GetChild(i);
			child.GetComponent<Button>().interactable = false;
		}

		var hItemCount = halloweenLevels.transform.childCount;

		for (int i = 0; i < hItemCount; i++)
		{
			Transform child = halloweenLevels.transform.GetChild(i);
			child.GetComponent<Button>().interactable = false;
		}
	}
}
