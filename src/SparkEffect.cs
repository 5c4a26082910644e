/*
 * Tints the spark trail with the current level's color; if the level lookup throws, the prefab's
 * trail colors stay.
 */
using System;
using UnityEngine;

public class SparkEffect : MonoBehaviour
{
    [SerializeField] private ParticleSystem particle;

    private void Start()
    {
        try
        {
            ParticleSystem.TrailModule tr = particle.trails;
            tr.colorOverLifetime = LevelChanger.instance.currentLevel.levelColor;
        }
        catch(Exception)
        {
            
        }
    }
}
