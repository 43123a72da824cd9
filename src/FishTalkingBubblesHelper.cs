/*
 * Forwards a call to the assigned FishMovement's talking bubbles and does nothing when none is
 * assigned.
 */
using UnityEngine;

public class FishTalkingBubblesHelper : MonoBehaviour {   
    
    [SerializeField] private FishMovement fishMovement;
    
    public void CreateBubbles() {
        if(fishMovement) {
            fishMovement.EmitTalkingBubbles();
        }
    }
    
}
