/*
 * Fires a web shot from aim joystick input. While the aim stick is deflected and no weapon is in
 * use, both hand animators get Aiming set. If the state is Idle, a coroutine spawns a pooled shoot
 * effect and web bullet at the right hand, pushes the bullet and returns to Idle after 0.4
 * seconds. The state field gates the cycle, so only one shot runs at a time.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class SpiderManSpecial : MonoBehaviour
{ 
    enum AnimState
    {
        Idle,
        Aiming,
        Shooting,
    }

    AnimState state = AnimState.Idle;

    CharacterController characterController;
    CharacterParts parts;
    CharacterWeapons weapons;

    [SerializeField] Animator rightHandAnim, leftHandAnim;

    private void Awake()
    {
        parts = GetComponent<CharacterParts>();
        characterController = GetComponent<CharacterController>();
        weapons = GetComponent<CharacterWeapons>();
    }

    private void Update()
    {
        if ((characterController.aimJoystick.delta.magnitude > 0) && !weapons.usedWeapon)
        {
            rightHandAnim.SetBool("Aiming", true);
            leftHandAnim.SetBool("Aiming", true);

            if (state == AnimState.Idle)
                StartAnim();
        }
        else
        {
            rightHandAnim.SetBool("Aiming", false);
            leftHandAnim.SetBool("Aiming", false);
        }
    }

    public void StartAnim()
    {
        // This repeats the caller's Idle check, so a direct call to StartAnim during a shot does
        // nothing.
        if(state == AnimState.Idle)
        {
            state = AnimState.Aiming;

            StartCoroutine(IAnim());
        }
    }

    IEnumerator IAnim()
    {
        GameObject shootEffect = PoolManager.SpawnObject((GameObject)Resources.Load("Effects/SpiderWebShoot"));
        shootEffect.transform.position = rightHandAnim.transform.position;

        state = AnimState.Shooting;

        GameObject bullet = PoolManager.SpawnObject((GameObject)Resources.Load("SingleWeapons/SpiderWeb"));
        // The bullet spawns one unit along the hand's negative right axis, the same direction the
        // force then pushes it.
        bullet.transform.position = rightHandAnim.transform.position - rightHandAnim.transform.right;

        bullet.GetComponent<Bullet>().owner = gameObject.GetComponent<Nickname>();

        Rigidbody2D bulletRb = bullet.GetComponent<Rigidbody2D>();
        bulletRb.AddForce(-rightHandAnim.transform.right * 10000);

        if (GameCamera.instance != null)
            GameCamera.instance.Shake(2f);

        Vector3 dir = bullet.transform.position - rightHandAnim.transform.right * 100f;
        float angle = Mathf.Atan2(dir.y, dir.x) * Mathf.Rad2Deg;

        bulletRb.transform.rotation = transform.rotation;

        // Scaled-time pause; until it ends the state stays Shooting and Update cannot start
        // another shot.
        yield return new WaitForSeconds(0.4f);

        state = AnimState.Idle;
    }
}
