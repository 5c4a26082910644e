/*
 * Holds a character's health and death state and handles damage, death, revival, spawning a random
 * weapon and a timed protective bubble. Damage lowers health and makes the held weapon drop. On
 * the first drop to zero it runs Death, which disables HeadForcer, CharacterController and every
 * BodyPart. Reset restores health, re-enables HeadForcer and the body parts, and calls Reset on
 * the Nickname.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class CharacterParams : MonoBehaviour
{
	private CharacterParts charParts;
	private CharacterWeapons characterWeapons;
	[Header ("Character Params:")]
	public int health = 100;
	public int maxHealth = 100;
	public float movementSpeed = 100f;
	public bool randomize;
	public float randomizePower = 2;
	public LayerMask damagedLayers, worldLayers;
	public Gradient healthGradient;
	public bool isDeath;
	private Nickname lastDamager, nickName;
	[SerializeField]
	private GameObject bubble;

	private void Awake ()
	{
		charParts = GetComponent<CharacterParts> ();
		nickName = GetComponent<Nickname> ();
		characterWeapons = GetComponent<CharacterWeapons> ();
		// Health is stored at twice the inspector value, so 100 becomes 200; Reset keeps the same
		// scale with maxHealth * 2.
		health = health * 2;
	}


	//Функция взаимодействия с получением дамага
	public void Damage (int damage, Nickname damager)
	{
		lastDamager = damager;
		health -= damage;
		// Any hit, even one of zero damage, makes the character drop a held weapon.
		if (characterWeapons.weapon != null) {
			characterWeapons.weapon.DropWeapon ();
		}
		if (health <= 0) {
			health = 0;
			// isDeath stops Death and the kill count from running again when a dead body keeps
			// taking hits; the saved Kills counter rises on every character's death, whoever dealt
			// the damage.
			if (!isDeath) {
				Death ();
				PlayerPrefs.SetInt ("Kills", PlayerPrefs.GetInt ("Kills") + 1);
				if (damager != null) damager.kills++;
			}
		}
	}

	//Логика смерти
	public void Death ()
	{
		nickName.Dead ();
		isDeath = true;
		GetComponentInChildren<HeadForcer> ().enabled = false;
		GetComponent<CharacterController> ().enabled = false;
		BodyPart[] bodyPart = GetComponentsInChildren<BodyPart> ();
		Weapon _weapon = GetComponent<CharacterWeapons> ().weapon;
		if (_weapon != null) {
			_weapon.DropWeapon ();
		}
		foreach (BodyPart _body in bodyPart) {
			_body.enabled = false;
		}
	}

	//Сброс хп на старое
	public void Reset ()
	{
		health = maxHealth * 2;
		if (nickName == null) {
			nickName = GetComponent<Nickname> ();
		}
		nickName.Reset ();
		isDeath = false;
		GetComponentInChildren<HeadForcer> ().enabled = true;
		GetComponent<CharacterController> ().enabled = false;
		BodyPart[] bodyPart = GetComponentsInChildren<BodyPart> ();
		Weapon _weapon = GetComponent<CharacterWeapons> ().weapon;
		if (_weapon != null) {
			_weapon.DropWeapon ();
		}
		foreach (BodyPart _body in bodyPart) {
			_body.enabled = true;
		}
	}

	//Получить рандомное оружие
	public void GetRandomWeapon ()
	{
		// The int overload gives 0 to 4, and each value maps to one prefab name under
		// Resources/SingleWeapons, which is spawned at the head.
		int _weaponIndex = Random.Range (0, 5);
		string _weaponName = string.Empty;
		if (_weaponIndex == 0) {
			_weaponName = "AK47";
		}
		if (_weaponIndex == 1) {
			_weaponName = "Minigun";
		}
		if (_weaponIndex == 2) {
			_weaponName = "Revolver";
		}
		if (_weaponIndex == 3) {
			_weaponName = "SniperRifle";
		}
		if (_weaponIndex == 4) {
			_weaponName = "RocketLauncher";
		}
		Instantiate (Resources.Load ("SingleWeapons/" + _weaponName), charParts.head.transform.position, Quaternion.identity);
	}

	//Защитный пузырь
	public void Bubble ()
	{
		// Each call starts its own 15-second coroutine, which hides the bubble when it ends.
		bubble.SetActive (true);
		StartCoroutine (IDestroyBubble ());
	}

	IEnumerator IDestroyBubble ()
	{
		yield return new WaitForSeconds (15);
		bubble.SetActive (false);

	}
}
