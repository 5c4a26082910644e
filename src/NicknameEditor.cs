/*
 * Edits the saved nickname through an input field, which is filled from PlayerPrefs on Start.
 */
using UnityEngine;
using UnityEngine.UI;

public class NicknameEditor : MonoBehaviour 
{
	#region Variables:

	[SerializeField]
	private InputField field;

	#endregion

	#region Unity LifeCycle:

	private void Start () 
	{
		field.text = PlayerPrefs.GetString("Nickname");
	}

	#endregion
	#region Methods:

	/// <summary>
	/// Saves and respawns directly, without closing the editor panel.
	/// </summary>
	public void OnEnded()
	{
		PlayerPrefs.SetString("Nickname", field.text);
		GameController.instance.ReSpawnPlayer();
	}

	public void NicknameConfirmed()
	{
		PlayerPrefs.SetString("Nickname", field.text);
		// Hands off to NewMainMenu, which fades the editor and respawns the player.
		NewMainMenu.instance.NicknameEditEnd();
	}
	#endregion
}
