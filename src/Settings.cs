/*
 * Runs a tabbed settings screen with four panels, each paired with a button. ChangePanel hides the
 * active panel and restores its button's color. It then shows the requested panel and greys its
 * button. Awake opens the Game tab and then wires each button to its tab.
 */
using UnityEngine;
using UnityEngine.UI;

public class Settings : MonoBehaviour 
{
	#region Variables:

	public enum SettingsPanel
	{
		Game,
		Controll,
		Graphics,
		Sound
	}

	private SettingsPanel currentPanel;

	[Header("Buttons:")]
	[SerializeField]
	private Button gameButton;
	[SerializeField]
	private GameObject gamePanel;

	[SerializeField]
	private Button controllButton;
	[SerializeField]
	private GameObject controllPanel;

	[SerializeField]
	private Button graphicsButton;
	[SerializeField]
	private GameObject graphicsPanel;

	[SerializeField]
	private Button soundButton;
	[SerializeField]
	private GameObject soundPanel;

	private GameObject activedPanel;
	private Button activedButton;
	/// <summary>
	/// Holds the active button's original normal color, so it can be put back when another tab is
	/// chosen.
	/// </summary>
	private Color normalColor;

	#endregion

	#region Unity Lifecycle:

	private void Awake()
	{
		// On the first call both references are null, so nothing is hidden or restored.
		ChangePanel(SettingsPanel.Game);
		gameButton.onClick.AddListener(() => { ChangePanel(SettingsPanel.Game); });
		graphicsButton.onClick.AddListener(() => { ChangePanel(SettingsPanel.Graphics); });
		controllButton.onClick.AddListener(() => { ChangePanel(SettingsPanel.Controll); });
		soundButton.onClick.AddListener(() => { ChangePanel(SettingsPanel.Sound); });
	}

	#endregion

	#region Methods:

	public void ChangePanel(SettingsPanel panel)
	{
		if (activedPanel != null)
		{
			activedPanel.SetActive(false);
		}

		if (activedButton != null)
		{
			// Button colors is a struct, so the copy is edited and then assigned back.
			var colors = activedButton.colors;
			colors.normalColor = normalColor;
			activedButton.colors = colors;
		}

		switch (panel)
		{
			case SettingsPanel.Game:
				activedPanel = gamePanel;
				activedButton = gameButton;
				break;
			case SettingsPanel.Controll:
				activedPanel = controllPanel;
				activedButton = controllButton;
				break;
			case SettingsPanel.Graphics:
				activedPanel = graphicsPanel;
				activedButton = graphicsButton;
				break;
			case SettingsPanel.Sound:
				activedPanel = soundPanel;
				activedButton = soundButton;
				break;
			default:
				activedPanel = gamePanel;
				activedButton = gameButton;
				break;
		}

		var color = activedButton.colors;
		// The original color is saved before it is overwritten. Choosing the same tab again
		// restores the color first and then saves it again, so the saved value stays the original.
		normalColor = color.normalColor;
		color.normalColor = Color.gray;
		color.highlightedColor = Color.gray;
		activedButton.colors = color;
		activedPanel.SetActive(true);
	}

	public void OffButtons()
	{
		
	}
	#endregion
}
