/*
 * Turret that aims at the nearest living character tagged Player, fires pooled bullets at a fixed
 * unscaled interval and looks for a new target when its target's health reaches 0. FixedUpdate
 * aims and counts time, Shoot launches a bullet from shootingPos, and FindTarget scans all tagged
 * characters. When no target is found, it scans again on every fixed step.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class Turret : MonoBehaviour
{
    [SerializeField] private ParticleSystem shootEffect;
    [SerializeField] private Transform shootingPos;
    [SerializeField] private Transform target;
    [SerializeField] private CharacterParams targetParams;

    [SerializeField] private float shootSpeed = 1f;
    [SerializeField] private float bulletSpeed = 1f;

    private float timerToShoot;

    public void FixedUpdate()
    {
        if(target != null)
        {
            Vector3 dir = target.position - transform.position;
            dir.Normalize();
            float angle = Mathf.Atan2(dir.y, dir.x) * Mathf.Rad2Deg;
            // The two turns add up to angle + 90, which points the turret's -up at the target: a
            // target to the right gives angle 0, z 90 and -up = (1,0).
            transform.rotation = Quaternion.Euler(0, 0, angle - 90);
            transform.rotation *= Quaternion.Euler(0, 0, 180);
            timerToShoot += Time.fixedUnscaledDeltaTime;
            if (timerToShoot >= shootSpeed)
            {
                timerToShoot = 0;
                Shoot();
            }
            // Checked after any shot in this step; health at 0 or below starts a new search.
            if(targetParams.health <= 0) FindTarget();
        }
        else
        {
            FindTarget();
        }
    }
    public void Shoot()
    {
        if(shootEffect != null) shootEffect.Play();
        GameObject bullet = PoolManager.SpawnObject(Resources.Load("Weapons/Bullet") as GameObject);
        bullet.transform.position = shootingPos.position;
        Rigidbody2D bulletRb = bullet.GetComponent<Rigidbody2D>();
        Physics2D.IgnoreCollision(bulletRb.GetComponent<Collider2D>(), GetComponent<Collider2D>());
        // As in the aiming, a positive x scale fires along the -up of shootingPos.
        if (transform.localScale.x > 0)
        {
            bulletRb.AddForce(-shootingPos.up * bulletSpeed);
        }
        else
        {
            bulletRb.AddForce(shootingPos.up * bulletSpeed);
        }
        Vector3 dir = transform.localScale.x > 0 ? -shootingPos.up : shootingPos.up;
        float angle = Mathf.Atan2(dir.y, dir.x) * Mathf.Rad2Deg;
        // Turns the bullet to face its flight direction.
        bulletRb.transform.rotation = Quaternion.AngleAxis(angle, Vector3.forward);
    }

    public void FindTarget()
    {
        List<GameObject> allCharacters = new List<GameObject>();
        allCharacters.AddRange(GameObject.FindGameObjectsWithTag("Player"));
        Transform resultTarget = null;
        // The start value is larger than any expected distance, so the first living character
        // checked becomes the candidate.
        float shortestDistance = 100000000;
        foreach (GameObject character in allCharacters)
        {
            // Each tagged object must have CharacterParts and CharacterParams on itself; distance
            // is measured to the head.
            Rigidbody2D targetHead = character.GetComponent<CharacterParts>().head;
            CharacterParams charParams = character.GetComponent<CharacterParams>();
            if (charParams.health <= 0) continue;
            float currentDist = Vector3.Distance(transform.position, targetHead.transform.position);
            if (currentDist < shortestDistance)
            {
                shortestDistance = currentDist;
                resultTarget = targetHead.transform;
            }
        }
        target = resultTarget;
        if(resultTarget != null) targetParams = resultTarget.transform.root.GetComponent<CharacterParams>();
    }
}
