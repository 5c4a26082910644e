/*
 * Holds the scene's power-up buttons and applies their effects to the player. Awake publishes the
 * static instance that Peark calls. ResetPearks re-arms every listed button, and UsePeark adds to
 * two saved counters and changes the player's CharacterParams by type.
 */
using System.Collections.Generic;
using UnityEngine;

public class PearkController : MonoBehaviour
{
    public static PearkController instance;
    
    [SerializeField]
    private List<Peark> pearks = new List<Peark>();
    
    private void Awake()
    {
        // A later controller's Awake replaces an earlier one.
        instance = this;
    }
    
    /// <summary>
    /// Makes every listed power-up usable again for a new round and reloads each saved count.
    /// </summary>
    public void ResetPearks()
    {
        foreach (var peark in pearks)
        {
            peark.Reset();
        }
    }

    public void UsePeark(Peark.PearkType peark)
    {
        // Every use adds 1 to both counters, whatever the type.
        PlayerPrefs.SetInt("Quest3",PlayerPrefs.GetInt("Quest3") + 1);
        PlayerPrefs.SetInt("Quest4",PlayerPrefs.GetInt("Quest4") + 1);
        switch (peark)
        {
            case Peark.PearkType.Bubble:
                GameController.instance.player.GetComponent<CharacterParams>().Bubble();
                break;
            case Peark.PearkType.Heal:
                // Heal sets health to 200 outright instead of adding to it.
                GameController.instance.player.GetComponent<CharacterParams>().health = 200;
                break;
            case Peark.PearkType.Weapon:
                GameController.instance.player.GetComponent<CharacterParams>().GetRandomWeapon();
                break;
        }
    }
}
