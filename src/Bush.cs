/*
 * Bush decoration that picks a random sprite once and spawns a pooled leaves effect wherever any
 * collider enters its trigger.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class Bush : MonoBehaviour
{
    [SerializeField] private SpriteRenderer spriteRenderer;

    [SerializeField] private List<Sprite> bushes = new List<Sprite>();

    private void Awake()
    {
        // Range with int arguments excludes the max, so any index is valid; the list must not be
        // empty.
        spriteRenderer.sprite = bushes[UnityEngine.Random.Range(0, bushes.Count)];
    }

    public void OnTriggerEnter2D(Collider2D collision)
    {
        GameObject leaves = PoolManager.SpawnObject(Resources.Load("Effects/Leaves") as GameObject);
        leaves.transform.position = collision.transform.position;
    }
}
