/*
 * Each late frame, eases this object's rotation toward rotationAngles[currentAngle], at a rate
 * scaled by rotationSpeed.
 */
using UnityEngine;

public class CameraRotator : MonoBehaviour
{
	public Vector3[] rotationAngles = { Vector3.zero };
	public int currentAngle = 0;
	[SerializeField]
	private float rotationSpeed;

	private void LateUpdate ()
	{
		transform.rotation = Quaternion.Lerp (transform.rotation, Quaternion.Euler (rotationAngles [currentAngle]), Time.deltaTime * rotationSpeed);
	}
}
