/*
 * Shared setup for boat-attacking fish behaviours: Awake caches the level's boat references, the
 * fish's starting layer and difficulty-based values.
 */
using UnityEngine;

public abstract class FishAttackBoatBehaviour : FishBehaviourNormal {
    protected BoatController boatController;
    protected Transform boatTransform;
    protected Rigidbody2D boatRigidbody2D;
    
    protected int defaultLayer;
    protected float difficultyValue;
    protected float bossDamageMod;
    
    public override void Awake() {
        base.Awake();
        boatController = LevelController.instance.boatController;
        boatTransform = boatController.transform;
        boatRigidbody2D = boatController.GetComponent<Rigidbody2D>();
        defaultLayer = gameObject.layer;
        // Difficulty is floored at 0.5, so bossDamageMod ends up in 0.5–0.75.
        difficultyValue = Mathf.Max(DifficultyPathManager.SharedInstance().GetDifficultyValue(), 0.5f);
        bossDamageMod = Mathf.Clamp (difficultyValue, 0.25f, 0.75f);        
    }
}
