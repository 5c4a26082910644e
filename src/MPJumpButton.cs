/*
 * Turns a press on this UI element into a delayed jump for the local player's character, found
 * through MPGame.instance in a match and through MPLobby.instance otherwise.
 */
using UnityEngine;
using UnityEngine.EventSystems;
public class MPJumpButton : EventTrigger
{
    private EventTrigger button;
    private MPCharacterController characterController;

    private void Start()
    {
        if (MPGame.instance != null)
        {
            characterController = MPGame.instance.player.GetComponent<MPCharacterController>();
        }
        else
        {
            characterController = MPLobby.instance.player.GetComponent<MPCharacterController>();
        }
    }

    public override void OnPointerDown(PointerEventData eventData)
    {
        // Looks the controller up again if Start did not find one.
        if (characterController == null)
        {
            if (MPGame.instance != null)
            {
                characterController = MPGame.instance.player.GetComponent<MPCharacterController>();
            }
            else
            {
                characterController = MPLobby.instance.player.GetComponent<MPCharacterController>();
            }
        }
        characterController.DelayJump();
    }
}
