/*
 * Controls the newer main menu, which is a set of FadeGroup panels. It also launches game modes
 * through the singleton GameController and GameCamera. On first start (FirstStart flag is 0) it
 * opens the nickname editor, sets the flag and calls GetCoins with 300. Later starts respawn the
 * player immediately. Elite and fake-multiplayer starts set GameController's elite flags, show a
 * two-second panel, then call StartGame(999).
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;

public class NewMainMenu : MonoBehaviour 
{
	#region Variables:
		
	[SerializeField]
	private Vector3 selectGamePos;
	[SerializeField]
	private GameObject mainCamera;

	[SerializeField]
	private FadeGroup nickNameEditor, settingsEditor, levelSelector, shopPanel, rouletePanel,
		 searchGamePanel, eliteModeStart, quests, gameUI;

	public static NewMainMenu instance;

	public bool isOneGame;

	#endregion

	#region Unity Methods:

	private void Awake()
	{
		// Other scripts, such as NicknameEditor and SettingsEditor, call back through this static
		// instance.
		instance = this;
	}

	#endregion

	#region Methods:

	public void OpenRoulete()
	{
		rouletePanel.UnFade(0.1f);
	}

	public void CloseRoulete()
	{
		rouletePanel.Fade(0.1f);
	}

	public void OpenShop()
	{
		ShopController.instance.UpdateUI();
		shopPanel.UnFade(0.1f);
	}

	public void CloseShop()
	{
		shopPanel.Fade(0.1f);
	}

	public void NicknameEditEnd()
	{
		nickNameEditor.Fade(0.02f);
		GameController.instance.ReSpawnPlayer();
	}

	#endregion

	#region Unity Lifecycle:
	private void Start()
	{
		if (PlayerPrefs.GetInt("FirstStart") == 0)
		{
			nickNameEditor.gameObject.SetActive(true);
			PlayerPrefs.SetInt("FirstStart", 1);
			GetCoins.instance.ShowGeted(300, true);
		}
		else
		{
			GameController.instance.ReSpawnPlayer();
		}
	}

	private void Update()
	{
		if (Input.GetKeyDown(KeyCode.Escape))
		{
			// Escape only clears the camera's moveToPos flag; no panel is closed.
			OpenMainMenu();
		}
	}

	#endregion

	#region Buttons:

	public void OpenNicknameEditor()
	{
		nickNameEditor.gameObject.SetActive(true);
		nickNameEditor.UnFade(0.02f);
	}

	public void TestSkin()
	{
		// isOneGame is set before the game starts so a skin test runs as a single game.
		isOneGame = true;
		shopPanel.Fade(0.1f);
		GameController.instance.ReSpawnPlayer();
		GameController.instance.StartGame(999);
	}

	public void OpenSettings()
	{
		settingsEditor.UnFade(0.05f);
		// inSettings lets SettingsEditor's Escape handler close this panel only while it is open.
		settingsEditor.GetComponent<SettingsEditor>().inSettings = true;
	}

	public void CloseSettings()
	{
		settingsEditor.Fade(0.05f);
	}

	public void StartEliteMode()
	{
		// Stopping earlier coroutines keeps two start sequences from running at once.
		StopAllCoroutines();
		StartCoroutine(IStartEliteMode());
	}

	public IEnumerator IStartEliteMode()
	{
		eliteModeStart.UnFade(0.1f);
		yield return new WaitForSeconds(2);
		eliteModeStart.Fade(0.1f);
		GameController.instance.eliteMode = true;
		GameController.instance.eliteModeEnd = false;
		GameController.instance.eliteModeLevels = 0;
		GameController.instance.StartGame(999);
	}

	public void OpenLevelSelector()
	{
		// Buttons are refreshed before the fade-in. Passing true includes inactive children.
		foreach (var button in levelSelector.GetComponentsInChildren<LevelButton>(true)) button.UpdateUI();
		levelSelector.UnFade(0.1f);
	}

	public void CloseLevelSelector()
	{
		levelSelector.Fade(0.1f);
	}

	public void OpenQuests()
	{
		QuestController.instance.UpdateUI();
		quests.UnFade(0.1f);
	}

	public void CloseQuests()
	{
		quests.Fade(0.1f);
	}

	public void OpenMainMenu()
	{
		GameCamera.instance.moveToPos = false;
	}

	public void StartFakeMultiplayerGame()
	{
		GameController.instance.eliteMode = false;
		GameController.instance.eliteModeEnd = false;
		GameController.instance.eliteModeLevels = 0;
		// The camera's target is set to selectGamePos; moveToPos is cleared at the same time.
		GameCamera.instance.moveToPos = false;
		GameCamera.instance.movePos = selectGamePos;
		StopAllCoroutines();
		StartCoroutine(IStartFakeMult());
	}

	public IEnumerator IStartFakeMult()
	{
		searchGamePanel.UnFade(0.1f);
		yield return new WaitForSeconds(2);
		searchGamePanel.Fade(0.1f);
		GameController.instance.StartGame(999);
	}

	public void StopGame()
	{
		StartCoroutine(IStopGame());
	}

	IEnumerator IStopGame()
	{
		// LevelChanger and GameController are told to stop first. After one second GameController
		// returns to the main menu.
		LevelChanger.instance.MainMenu();
		GameController.instance.StopGame();
		yield return new WaitForSeconds(1f);
		GameController.instance.MainMenu();
		yield return new WaitForSeconds(2f);
	}

	#endregion
}
