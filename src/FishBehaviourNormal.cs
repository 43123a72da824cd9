/*
 * Empty intermediate base that adds nothing to FishBehaviour.
 */
using UnityEngine;

public abstract class FishBehaviourNormal : FishBehaviour {
}
