/*
 * Chooses and tracks a target for a character and steers its weapon arm toward it. While a weapon
 * is used, FixedUpdate pushes the right upper arm toward the target, or along the aim joystick for
 * a player using it, with an opposite push on the upper spine. It clears the target once its
 * CharacterParams reports death. Whenever target is null, GetTarget scans the objects tagged
 * Player, drops this character and dead ones, and stores the nearest one's CharacterParams and
 * head transform. CharacterController reads target to steer the AI.
 */
using System.Collections.Generic;
using CnControls;
using UnityEngine;

public class CharacterWeapons : MonoBehaviour
{
	private CharacterParts charParts;
	private CharacterController charControll;
	public bool usedWeapon;
	public Weapon weapon;
	public bool findWeapon, useAimJoystick;
	/// <summary>
	/// Holds the enemy's head transform, while FindClosest compares root positions.
	/// </summary>
	public Transform target;
	private float findTimer;
	public SimpleJoystick androidJoystickAim;
	private List<GameObject> players, weapons, unusedWeapons;
	public CharacterParams targetParams;
	public bool allowShoot;

	private void Start ()
	{
		charParts = GetComponent<CharacterParts> ();
		charControll = GetComponent<CharacterController> ();
		if (!charControll.isAI)
			if (androidJoystickAim == null)
				androidJoystickAim = GameController.instance.androidJoystickAim;
	}

	//Отрисовка 
	public void OnDrawGizmos ()
	{
		Gizmos.color = Color.blue;
		if (target != null) {
			Gizmos.DrawLine (charParts.head.position, target.position);
		}
	}

	//Передаем в fixed Update
	//определение, добавление силы в сторону к цели для удара
	public void FixedUpdate ()
	{
		if (charControll.isAI) {
			// An AI may always shoot; for a player, allowShoot changes only in the aim-joystick
			// branch below.
			allowShoot = true;
			if (usedWeapon) {
				// Setting findWeapon while holding a weapon clears the target, so GetTarget at the
				// end of this step picks an enemy.
				if (findWeapon) {
					target = null;
					findWeapon = false;
				}
				if (target != null) {
					// A force of 550 toward the target is applied one unit from the arm's position
					// against its local up axis, turning the arm, while the upper spine gets 255
					// the other way.
					Vector3 _direction = -(charParts.rightHandUpper.transform.position - target.transform.position).normalized;
					charParts.rightHandUpper.AddForceAtPosition (_direction * 550, charParts.rightHandUpper.transform.position - charParts.rightHandUpper.transform.up);
					charParts.spineUpper.AddForce (-_direction * 255);
				}
			} else {
				if (findWeapon) {
					// Without a weapon, a search is dropped after 3 seconds by clearing target and
					// findWeapon.
					findTimer += Time.deltaTime;
					if (findTimer >= 3.0f) {
						findTimer = 0.0f;
						target = null;
						findWeapon = false;
					}
				}
			}
		} else {
			if (usedWeapon) {
				if (!useAimJoystick) {
					if (target != null) {
						Vector3 _direction = -(charParts.rightHandUpper.transform.position - target.transform.position).normalized;
						// A player aiming at a target gets 250 on the arm instead of the AI's 550.
						charParts.rightHandUpper.AddForceAtPosition (_direction * 250, charParts.rightHandUpper.transform.position - charParts.rightHandUpper.transform.up);
						charParts.spineUpper.AddForce (-_direction * 255);
					}
				} else {
					Vector2 _dir = androidJoystickAim.delta;
					// Shooting is allowed only while the aim stick is off centre; the arm is
					// pushed along the raw stick delta, so half deflection gives half force.
					if (_dir.magnitude > 0) {
						allowShoot = true;
					} else {
						allowShoot = false;
					}
					charParts.rightHandUpper.AddForceAtPosition (_dir * 250, charParts.rightHandUpper.transform.position - charParts.rightHandUpper.transform.up);
					charParts.spineUpper.AddForce (-_dir * 255);
				}
			}
		}
		// A dead target is dropped here, so the null check below searches for a new one in the
		// same step.
		if (targetParams != null) {
			if (targetParams.isDeath) {
				targetParams = null;
				target = null;
			}
		}
		if (target == null) {
			GetTarget ();
		}
	}

	//получить врага
	private void GetTarget ()
	{
		unusedWeapons = new List<GameObject> ();
		players = new List<GameObject> ();
		weapons = new List<GameObject> ();
		players.AddRange (GameObject.FindGameObjectsWithTag ("Player"));
		weapons.AddRange (GameObject.FindGameObjectsWithTag ("Weapon"));
		for (int i = 0; i < weapons.Count; i++) {
			Weapon _weapon = weapons [i].GetComponent<Weapon> ();
			if (!_weapon.used) {
				unusedWeapons.Add (weapons [i]);
			}
		}
		// Removes this character so it never targets itself; dead characters are removed next.
		GameObject _player = players.Find (x => x == this.gameObject);
		if (_player != null) {
			players.Remove (_player);
		}
		players.RemoveAll (x => x.GetComponent<CharacterParams> ().isDeath == true);
		//Если мы ИИ
		if (charControll.isAI) {
			// With no other live player the AI keeps a null target and tries again next step.
			if (players.Count == 0)
				return;
			if (usedWeapon) {
				target = FindClosest (players).transform;
				targetParams = target.GetComponent<CharacterParams> ();
				target = target.GetComponent<CharacterParts> ().head.transform;
			} else {
				target = FindClosest (players).transform;
				targetParams = target.GetComponent<CharacterParams> ();
				target = target.GetComponent<CharacterParts> ().head.transform;
			}
		} else {
			//Иначе если ты игрок то просто находим всех врагов 
			try {
				// If no player remains, FindClosest returns null and reading transform throws; the
				// catch leaves target null, so the player tries again next step.
				target = FindClosest (players).transform;
				targetParams = target.GetComponent<CharacterParams> ();
				target = target.GetComponent<CharacterParts> ().head.transform;
			} catch (System.Exception) {
			}

		}
	}

	//Найти ближнего врага или оружие 
	public GameObject FindClosest (List<GameObject> objs)
	{
		// Starts far beyond any scene distance and keeps only strictly nearer objects, so ties go
		// to the earlier entry and an empty list returns null.
		float minDistance = 1000000000f;
		GameObject nearestObj = null;

		for (int i = 0; i < objs.Count; i++) {

			float distance = Vector3.Distance (this.transform.position, objs [i].transform.position);
			if (distance < minDistance) {
				minDistance = distance;
				nearestObj = objs [i];
			}
		}
		return nearestObj;
	}
}
