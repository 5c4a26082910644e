/*
 * Shows one mask, one body and one pants object from three lists, chosen at random or from the
 * saved G_Mask, G_Body and G_Pant PlayerPrefs indices, on Start and on each later UpdateCharacter
 * call.
 */
using System.Collections.Generic;
using UnityEngine;

public class CharacterGarderobe : MonoBehaviour
{
	[SerializeField]
	private bool randomGardorebe;
	[SerializeField]
	private List<GameObject>
		masks = new List<GameObject> (), bodys = new List<GameObject> (), pants = new List<GameObject> ();

	private int currentMask = 0, currentBody = 0, currentPants = 0;

	private void Start ()
	{
		UpdateCharacter ();
	}

	//обновить характер для примерки шмоток и рандомизации
	public void UpdateCharacter ()
	{
		if (randomGardorebe) {
			// The int overload of Random.Range excludes its upper bound, so each index lies in
			// 0..Count-1; each list needs at least one entry, since SetGarderobe indexes it
			// directly.
			currentMask = Random.Range (0, masks.Count);
			currentBody = Random.Range (0, bodys.Count);
			currentPants = Random.Range (0, pants.Count);
		} else {
			// PlayerPrefs.GetInt returns 0 for a missing key, so with nothing saved the first item
			// of each list is shown.
			currentMask = PlayerPrefs.GetInt ("G_Mask");
			currentBody = PlayerPrefs.GetInt ("G_Body");
			currentPants = PlayerPrefs.GetInt ("G_Pant");
		}

		SetGarderobe (currentMask, currentBody, currentPants);
	}

	//установить гардероб
	public void SetGarderobe (int _mask, int _body, int _pants)
	{
		// Every item is hidden first so only the requested ones stay active; each index must be
		// within its list's range.
		foreach (GameObject _maskGo in masks) {
			_maskGo.SetActive (false);
		}
		foreach (GameObject _bodyGo in bodys) {
			_bodyGo.SetActive (false);
		}
		foreach (GameObject _pantsGo in pants) {
			_pantsGo.SetActive (false);
		}

		masks [_mask].SetActive (true);
		bodys [_body].SetActive (true);
		pants [_pants].SetActive (true);
	}
}
