/*
 * Each frame eases the camera toward a goal: movePos while moveToPos is set, otherwise a fixed
 * overview point or the player's head, depending on GameController's state.
 */
using UnityEngine;

public class GameCamera : MonoBehaviour
{
	private Camera cam;
	private Vector3 savePos, savePos2;
	public static GameCamera instance;
	public bool moveToPos;
	public Vector3 movePos;

	private void Awake ()
	{
		instance = this;
		cam = GetComponent<Camera> ();
		savePos = transform.position;
		savePos2 = savePos;
	}

	Transform playerHead;

	public void Update ()
	{
		if (playerHead == null) {
			// The player's head is looked up lazily and fetched again whenever the cached
			// reference is null.
			playerHead = GameController.instance.player.GetComponent<CharacterParts> ().head.transform;
		}
		if (moveToPos) {
			// A Lerp factor of deltaTime * 5 closes about 8 percent of the gap per frame at 60
			// fps.
			transform.position = Vector3.Lerp (transform.position, movePos, Time.deltaTime * 5);
		} else {
			// The overview point is (0, 0, -30); in game the camera sits 20 units behind the head,
			// and any other state leaves it where it is.
			if (GameController.instance.currentState == GameController.GameState.EndLevel || GameController.instance.currentState == GameController.GameState.Starting || GameController.instance.currentState == GameController.GameState.LevelChanging) {
				transform.position = Vector3.Lerp (transform.position, new Vector3 (0, 0, -30), Time.deltaTime * 5);
			}
			if (GameController.instance.currentState == GameController.GameState.InGame) {
				transform.position = Vector3.Lerp (transform.position, playerHead.position + new Vector3 (0, 0, -20), Time.deltaTime * 5);
			}
		}
	}


	public void Shake (float amount = 10)
	{
	}
}
