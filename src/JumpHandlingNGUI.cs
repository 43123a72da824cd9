/*
 * Forwards presses on this NGUI widget to the scene's PlayerInputController as a jump, ignoring
 * releases and ignoring presses while disabled.
 */
using UnityEngine;

public class JumpHandlingNGUI : MonoBehaviour
{
    PlayerInputController playerInputController;

    void Start()
    {
        playerInputController = FindObjectOfType<PlayerInputController>();
    }

    private void OnPress(bool pressed)
    {
        if (enabled && pressed && playerInputController)
            playerInputController.OnJump();
    }
}
