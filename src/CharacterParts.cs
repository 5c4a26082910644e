/*
 * Holds references to the ragdoll's rigidbodies and limb roots and can ease the body back to its
 * starting pose. Awake adds eleven limb transforms and records the local position and rotation of
 * each transform in the list. After Reset is called and until StopReset is called, FixedUpdate
 * blends each transform toward its recorded pose.
 */
using System.Collections.Generic;
using UnityEngine;

public class CharacterParts : MonoBehaviour
{
	[Header ("Spine")]
	public Rigidbody2D spineUpper;
	public Rigidbody2D spineLower;

	[Header ("Head")]
	public Rigidbody2D head;

	[Header ("Left Hand")]
	public Transform leftHand;
	public Rigidbody2D leftHandUpper;
	public Rigidbody2D leftHandLower;

	[Header ("Right Hand")]
	public Transform rightHand;
	public Rigidbody2D rightHandUpper;
	public Rigidbody2D rightHandLower;

	[Header ("Left Leg")]
	public Transform leftLeg;
	public Rigidbody2D leftLegUpper;
	public Rigidbody2D leftLegLower;

	[Header ("Right Leg")]
	public Transform rightLeg;
	public Rigidbody2D rightLegUpper;
	public Rigidbody2D rightLegLower;

	[Header ("Other:")]
	public SpriteRenderer healthSprite;
	private Vector3[] lastData;
	public Vector3[] savePosData, saveRotData;
	private bool isReset;
	public List<Transform> transforms = new List<Transform> ();

	private void Awake ()
	{
		// This order fixes the index shared by transforms, savePosData and saveRotData; entries
		// already set in the inspector come before these and are saved as well.
		transforms.Add (spineUpper.transform);
		transforms.Add (spineLower.transform);
		transforms.Add (head.transform);
		transforms.Add (leftHandUpper.transform);
		transforms.Add (leftHandLower.transform);
		transforms.Add (rightHandUpper.transform);
		transforms.Add (rightHandLower.transform);
		transforms.Add (leftLegUpper.transform);
		transforms.Add (leftLegLower.transform);
		transforms.Add (rightLegUpper.transform);
		transforms.Add (rightLegLower.transform);
		savePosData = new Vector3[transforms.Count];
		saveRotData = new Vector3[transforms.Count];
		for (int i = 0; i < transforms.Count; i++) {
			savePosData [i] = transforms [i].localPosition;
			saveRotData [i] = transforms [i].localEulerAngles;
		}
	}

	public void FixedUpdate ()
	{
		if (isReset) {
			for (int i = 0; i < transforms.Count; i++) {
				Transform _trans = transforms [i];
				// Inside FixedUpdate, Time.deltaTime equals the fixed step, so at 0.02 each step
				// closes 10 percent of the remaining gap to the saved pose.
				_trans.localPosition = Vector3.Lerp (_trans.localPosition, savePosData [i], Time.deltaTime * 5);
				_trans.localRotation = Quaternion.Lerp (_trans.localRotation, Quaternion.Euler (saveRotData [i]), Time.deltaTime * 5);
			}
		}
	}

	//Запуск сброски локальных координат 
	//Анимаация упавшего человечка в изначальное положение
	public void Reset ()
	{
		// Blending continues every physics step until StopReset is called.
		isReset = true;
	}

	public void StopReset ()
	{
		isReset = false;
	}
}
