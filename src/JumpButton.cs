/*
 * On-screen jump control: pressing it asks the player's CharacterController to jump through
 * DelayJump.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.EventSystems;

public class JumpButton : EventTrigger {
    private EventTrigger button;
    private CharacterController characterController;
    private void Start()
    {
        List<GameObject> players = new List<GameObject>();
        players.AddRange(GameObject.FindGameObjectsWithTag("Player"));
        characterController = GameController.instance.player.GetComponent<CharacterController>();
    }

    public override void OnPointerDown(PointerEventData eventData)
    {
        // The controller is fetched again if missing, for example when Start found none or the
        // cached one was destroyed.
        if (characterController == null)
        {
            characterController = GameController.instance.player.GetComponent<CharacterController>();
        }
        characterController.DelayJump();
    }
}
