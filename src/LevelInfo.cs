/*
 * Per-level data; LevelChanger reads its background sprite, spawn points and animator.
 */
using UnityEngine;
using Photon;

public class LevelInfo : Photon.MonoBehaviour
{
    public Sprite backgroundSprite;
    public Transform[] spawnPoints;
    public Animator anim;
    public Color levelColor;
    public int levelID;

    public void RequestOwnerShip()
    {
    }
}
