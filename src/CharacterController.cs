/*
 * Drives a ragdoll fighter each physics step, either from two on-screen joysticks for the player
 * or by steering toward CharacterWeapons.target for an AI. Awake caches the arm and leg hinge
 * joints, the head's HeadForcer and the upper-arm BodyParts from CharacterParts, and sets each
 * limb's drag, gravity and collision mode. FixedUpdate turns the chosen direction into a hand-IK
 * rotation, attack flags, leg walk and mirror flags, and forces on the lower spine. It calls
 * ReDirection whenever the facing sign flips. Jump and DelayJump push the head upward and spawn a
 * pooled jump effect, sharing jumpDelay and allowJump with both branches.
 */
using CnControls;
using UnityEngine;

public class CharacterController : MonoBehaviour
{

	//PARTS
	private BodyPart leftHandUpperPart, rightHandUpperPart;
	private HingeJoint2D leftHandUpper, rightHandUpper, leftLegUpper, rightLegUpper;
	private Rigidbody2D lowerBody;

	[Header ("Parts")]
	[SerializeField]
	private StickIKHand rightHandIK, leftHandIK;
	[Header ("Legs")]
	[SerializeField]
	private StickIKHand leftLegIK, rightLegIK;
	private HeadForcer headForcer;
	[Header ("HandIK")]
	[SerializeField]
	private GameObject handsIK;
	private CharacterParts charParts;
	private CharacterParams charParams;
	private CharacterWeapons characterWeapons;

	public SimpleJoystick moveJoystick, aimJoystick;

	/// <summary>
	/// Jump and DelayJump clear allowJump, so the AI's upward jump and DelayJump both wait until it
	/// is true again.
	/// </summary>
	public bool isAI, allowJump = true;
	public float jumpHeight = 100f;
	/// <summary>
	/// Timers in seconds, advanced in FixedUpdate; jumpDelay and pushDelay grow at half rate for an
	/// AI, so the AI's 2-second random jump comes about every 4 seconds of game time.
	/// </summary>
	private float jumpDelay = 0f, retargetDelay = 0f;
	[HideInInspector]
	public float pushDelay = 0f;
	public int direction = 1;
	public bool inMove;
	/// <summary>
	/// Starts at 0, so the first step with direction 1 or -1 differs from it and calls ReDirection
	/// to set the arm limits.
	/// </summary>
	private int lastDirection;
	private Vector2 lastVel;

	//Отслеживаем наши части тела и присваиваем переменные
	private void Awake ()
	{
		charParts = GetComponent<CharacterParts> ();
		charParams = GetComponent<CharacterParams> ();
		// Only a player needs joysticks; unassigned ones fall back to those on
		// GameController.instance, which must already exist when this Awake runs.
		if (!isAI) {
			if (moveJoystick == null)
				moveJoystick = GameController.instance.androidJoystick;
			if (aimJoystick == null)
				aimJoystick = GameController.instance.androidJoystickAim;
		}
		characterWeapons = GetComponent<CharacterWeapons> ();
		leftHandUpper = charParts.leftHandUpper.GetComponent<HingeJoint2D> ();
		rightHandUpper = charParts.rightHandUpper.GetComponent<HingeJoint2D> ();
		leftLegUpper = charParts.leftLegUpper.GetComponent<HingeJoint2D> ();
		rightLegUpper = charParts.rightLegUpper.GetComponent<HingeJoint2D> ();
		lowerBody = charParts.spineLower;
		headForcer = charParts.head.GetComponent<HeadForcer> ();
		leftHandUpperPart = charParts.leftHandUpper.GetComponent<BodyPart> ();
		rightHandUpperPart = charParts.rightHandUpper.GetComponent<BodyPart> ();

		// The head gets drag 5 and the other limbs drag 10, gravity scale 10 on most parts, and
		// continuous collision so fast-moving limbs are checked along their path rather than only
		// at step positions.
		charParts.head.drag = 5;
		charParts.head.gravityScale = 10;
		charParts.head.collisionDetectionMode = CollisionDetectionMode2D.Continuous;

		charParts.spineLower.drag = 10;
		charParts.spineLower.gravityScale = 10;
		charParts.spineLower.collisionDetectionMode = CollisionDetectionMode2D.Continuous;

		charParts.spineUpper.drag = 10;
		charParts.spineUpper.gravityScale = 10;
		charParts.spineUpper.collisionDetectionMode = CollisionDetectionMode2D.Continuous;

		charParts.leftHandLower.drag = 10f;
		charParts.leftHandLower.gravityScale = 10;
		charParts.leftHandLower.collisionDetectionMode = CollisionDetectionMode2D.Continuous;

		// Upper arms get gravity scale 4 instead of 10, so the arm IK and weapon forces have less
		// weight to lift.
		charParts.leftHandUpper.drag = 10f;
		charParts.leftHandUpper.gravityScale = 4;
		charParts.leftHandUpper.collisionDetectionMode = CollisionDetectionMode2D.Continuous;

		charParts.rightHandLower.drag = 10f;
		charParts.rightHandLower.gravityScale = 10;
		charParts.rightHandLower.collisionDetectionMode = CollisionDetectionMode2D.Continuous;

		charParts.rightHandUpper.drag = 10f;
		charParts.rightHandUpper.gravityScale = 4;
		charParts.rightHandUpper.collisionDetectionMode = CollisionDetectionMode2D.Continuous;

		charParts.leftLegLower.drag = 10f;
		charParts.leftLegLower.gravityScale = 10f;
		charParts.leftLegLower.collisionDetectionMode = CollisionDetectionMode2D.Continuous;

		charParts.leftLegUpper.drag = 10f;
		charParts.leftLegUpper.gravityScale = 10f;
		charParts.leftLegUpper.collisionDetectionMode = CollisionDetectionMode2D.Continuous;

		charParts.rightLegLower.drag = 10f;
		charParts.rightLegLower.gravityScale = 10f;
		charParts.rightLegLower.collisionDetectionMode = CollisionDetectionMode2D.Continuous;

		charParts.rightLegUpper.drag = 10f;
		charParts.rightLegUpper.gravityScale = 10f;
		charParts.rightLegUpper.collisionDetectionMode = CollisionDetectionMode2D.Continuous;
	}

	//Отслеживаем наш инпут и запускаем соотвествующие процессы
	public void FixedUpdate ()
	{
		lastVel = charParts.head.velocity;
		if (isAI)
			jumpDelay += Time.fixedDeltaTime / 2f;
		else
			jumpDelay += Time.fixedDeltaTime;
		// pushDelay is no longer advanced once it reaches 2, so it saturates after 2 seconds for a
		// player and 4 for an AI.
		if (pushDelay < 2) {
			if (isAI)
				pushDelay += Time.fixedDeltaTime / 2;
			else
				pushDelay += Time.fixedDeltaTime;
		}
		// Advances every step; for an AI, once it passes 10 seconds the target is dropped so that
		// CharacterWeapons picks the closest live player again.
		retargetDelay += Time.fixedDeltaTime;
		if (isAI) {
			Transform target = characterWeapons.target;
			//Если у ИИшки имеется враг 
			if (target != null) {
				//если требуется рандомный прыжок
				if (jumpDelay > 2f) {
					Jump ();
					jumpDelay = 0f;
				}
				//если прошло много времени и враг все еще не убит, то ищем нового
				if (retargetDelay > 10f) {
					// Returning here skips movement for this step; CharacterWeapons sees the null
					// target in its own FixedUpdate and calls GetTarget.
					characterWeapons.target = null;
					retargetDelay = 0f;
					return;
				}
				//Получаем направление, по которому требуется идти к врагу
				var _direction = -(charParts.head.transform.position - target.transform.position).normalized;
				//Дистанция между нами и врагом
				float distance = Vector3.Distance (charParts.head.transform.position, target.transform.position);
				// A normalized vector has length 1 unless the head and target positions coincide,
				// so inMove is false only in that case.
				if (_direction.magnitude > 0) {
					inMove = true;
				} else {
					inMove = false;
				}
				// A target straight above gives y = 1 and triggers a jump; a target at 45 degrees
				// gives about 0.71 and does not.
				if (allowJump && _direction.y > 0.8f && jumpDelay > 0.4f) {
					Jump ();
				}
				//Нужно узнать в какую сторону повернуть часть тела, чтобы смотрела в сторону врага
				Vector3 dir = _direction;
				_direction.y = 0f;
				// Atan2 gives the aim angle in degrees, and the hands root is turned to that angle
				// plus 180; dir (1, 0) gives 0 and a z rotation of 180, and dir (0, 1) gives 90
				// and 270.
				float _angle = Mathf.Atan2 (dir.y, dir.x) * Mathf.Rad2Deg;

				handsIK.transform.rotation = Quaternion.Euler (0f, 0f, _angle + 180f);

				//Определяем в какую сторону атакуем
				if (dir.x > 0) {
					direction = 1;
				}
				if (dir.x < 0) {
					direction = -1;
				}
				//Если ИИшка двигается, то ставим значение атаки на ИИ ничего не стоит
				if (dir.x != 0 || dir.y != 0) {
					leftHandUpperPart.endlessDamage = true;
					rightHandUpperPart.endlessDamage = true;
					leftHandIK.attack = true;
					rightHandIK.attack = true;
				} else {
					handsIK.transform.rotation = Quaternion.Euler (0f, 0f, 0f);
					leftHandUpperPart.endlessDamage = false;
					rightHandUpperPart.endlessDamage = false;
					leftHandIK.attack = false;
					rightHandIK.attack = false;
				}
				//Присваиваем положение ног в прыжке

				leftLegIK.inJump = !headForcer.inGround;
				rightLegIK.inJump = !headForcer.inGround;

				//Проверяем куда идти врагу и меняем значения ног
				if (_direction.x > 0) {
					leftLegIK.walking = true;
					rightLegIK.walking = true;

					leftLegIK.mirror = false;
					rightLegIK.mirror = false;
				}
				if (_direction.x < 0) {
					leftLegIK.walking = true;
					rightLegIK.walking = true;

					leftLegIK.mirror = true;
					rightLegIK.mirror = true;
				}
				if (_direction.x == 0) {
					leftLegIK.walking = false;
					rightLegIK.walking = false;
				}
				//отправляем все по IKшке
				leftHandIK.actived = !characterWeapons.usedWeapon;
				rightHandIK.actived = !characterWeapons.usedWeapon;

				if (lastDirection != direction) {
					lastDirection = direction;
					ReDirection ();
				}
				// The AI pushes sideways, at 2000 times the flattened direction, only when farther
				// than 10 units; the downward push of 500 is applied every step that has a target.
				if (distance > 10) {
					charParts.spineLower.AddForce (_direction * 2000);
				}
				charParts.spineLower.AddForce (Vector2.down * 500);
			}
		} else {
			Vector3 _direction;
			//Если ты игрок, то получаем значения заточек на джойстик

			_direction = new Vector3 (Input.GetAxis ("Horizontal"), Input.GetAxis ("Vertical")).normalized;
			_direction = moveJoystick.delta;
			//Получаем координаты взгляда и запоминаем и описываем все діствия, для аи
			Vector3 _aimDirection = aimJoystick.delta;
			//Узнаем в какую сторону повернуть часть, поворачиваем
			float _angle = Mathf.Atan2 (_aimDirection.y, _aimDirection.x) * Mathf.Rad2Deg;
			handsIK.transform.rotation = Quaternion.Euler (0f, 0f, _angle + 180f);
			//Определено кудаа бьем, соответственно сохраняем
			if (_aimDirection.x > 0) {
				direction = 1;
			}
			if (_aimDirection.x < 0) {
				direction = -1;
			}
			//если бьем то атакуем
			if (_aimDirection.x != 0 || _aimDirection.y != 0) {
				leftHandUpperPart.endlessDamage = true;
				rightHandUpperPart.endlessDamage = true;
				leftHandIK.attack = true;
				rightHandIK.attack = true;
			} else {
				handsIK.transform.rotation = Quaternion.Euler (0f, 0f, 0f);
				leftHandUpperPart.endlessDamage = false;
				rightHandUpperPart.endlessDamage = false;
				leftHandIK.attack = false;
				rightHandIK.attack = false;
			}
			//узнаем если стоим то ноги отображаем носков вообще и наоборот соответственно, так же узнаем в какую сторону находятся ноги
			leftLegIK.inJump = !headForcer.inGround;
			rightLegIK.inJump = !headForcer.inGround;

			if (_direction.x > 0) {
				leftLegIK.walking = true;
				rightLegIK.walking = true;

				leftLegIK.mirror = false;
				rightLegIK.mirror = false;
			}
			if (_direction.x < 0) {
				leftLegIK.walking = true;
				rightLegIK.walking = true;

				leftLegIK.mirror = true;
				rightLegIK.mirror = true;
			}
			if (_direction.x == 0) {
				leftLegIK.walking = false;
				rightLegIK.walking = false;
			}
			leftHandIK.actived = !characterWeapons.usedWeapon;
			rightHandIK.actived = !characterWeapons.usedWeapon;

			if (lastDirection != direction) {
				lastDirection = direction;
				ReDirection ();
			}
			// Pushing the move stick mostly upward, with y above 0.7, asks for a jump; DelayJump
			// applies it only if allowed.
			if (_direction.y > 0.7f) {
				DelayJump ();
			}
			// y is zeroed after the jump check, so the move force is horizontal only; a delta of
			// (0.5, 0.8) both jumps and pushes (1000, 0).
			_direction.y = 0;
			charParts.spineLower.AddForce (_direction * 2000);
			charParts.spineLower.AddForce (Vector2.down * 500);
		}
	}

	//Функция запускающая пинок для прыжка характера (пинок ног)
	public void Jump (bool shake = true, float power = 1)
	{
		// Pushes the head up by jumpHeight * 2 * power (200 with defaults) without checking
		// allowJump or jumpDelay, then clears both and places the effect 2 units below the head.
		charParts.head.AddForce (Vector3.up * (jumpHeight * 2f) * power);
		allowJump = false;
		jumpDelay = 0;
		GameObject _jumpEffect;
		_jumpEffect = PoolManager.SpawnObject ((GameObject)Resources.Load ("Effects/Jump"));
		_jumpEffect.transform.position = charParts.head.position + Vector2.down * 2f;
		_jumpEffect.transform.eulerAngles = new Vector3 (-90, 0, 0);
	}

	//Задержка на прыжок
	public void DelayJump ()
	{
		// This is the same push as Jump with power 1, but it happens only after jumpDelay exceeds
		// 0.4 and while allowJump is true; otherwise the call does nothing.
		if (jumpDelay > 0.4f && allowJump) {
			charParts.head.AddForce (Vector3.up * jumpHeight * 2f);
			allowJump = false;
			jumpDelay = 0;
			GameObject _jumpEffect;
			_jumpEffect = PoolManager.SpawnObject ((GameObject)Resources.Load ("Effects/Jump"));
			_jumpEffect.transform.position = charParts.head.position + Vector2.down * 2f;
			_jumpEffect.transform.eulerAngles = new Vector3 (-90, 0, 0);
		}
	}

	//Функция перезахода в зависимости от текущего направлени рук
	public void ReDirection ()
	{
		Debug.Log ("Redirect");
		// Facing left (-1) limits both upper-arm hinges to 10..170 degrees and facing right (1) to
		// -170..-10, mirroring the allowed arc; any other direction value leaves the limits
		// unchanged.
		JointAngleLimits2D _limits;
		_limits = new JointAngleLimits2D ();
		if (direction == -1) {
			_limits.min = 10;
			_limits.max = 170;
			leftHandUpper.limits = _limits;
			rightHandUpper.limits = _limits;
		}

		if (direction == 1) {
			_limits.min = -170;
			_limits.max = -10;
			leftHandUpper.limits = _limits;
			rightHandUpper.limits = _limits;
		}
	}

}
