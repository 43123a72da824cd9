/*
 * Base for fish behaviours: Awake caches sibling components, and StartBehaviour, CancelBehaviour
 * and FinishBehaviour toggle the active and canceled flags. A finish is reported to the
 * FishController once per start. Subclasses override the start, reached-destination and
 * water-transition hooks.
 */
using UnityEngine;

/// <summary>
///   Base class for fish behaviours.
/// </summary>
public abstract class FishBehaviour : MonoBehaviour {
    protected bool isCanceled;
    [SerializeField]
    protected float behaviourMaxSpeed = 5f;
    [SerializeField] protected float behaviourStartRadius = 5f;
    protected FishController.State fishState = FishController.State.UNKNOWN;

    protected FishController fishController;
    protected FishMovement fishMovement;
    protected Animator anim;
    protected AnimationHashIDs animHash;
    protected bool isBehaviourActive;
    protected Transform myTranform;
    protected Rigidbody2D myRigidbody2D;
    
    public FishController.State FishState { get { return fishState; } }
    public bool IsCanceled { get { return isCanceled; } }
    
    
    public virtual void Awake() {
        fishController = GetComponent<FishController>();
        // Without a FishController, Awake stops here and leaves the other cached references unset.
        if(fishController == null) {
            return;
        }
        myTranform = this.transform;
        myRigidbody2D = GetComponent<Rigidbody2D>();
        
        fishMovement = GetComponent<FishMovement>();
        
        anim = GetComponentInChildren<Animator>();
        animHash = AnimationHashIDs.SharedInstance();
        isCanceled = false;
        isBehaviourActive = false;
    }
    
    public virtual bool StartBehaviour() {
        isBehaviourActive = true;
        isCanceled = false;
        return true; 
    }
    
    protected void ResetValues() {
        isBehaviourActive = false;
        isCanceled = false;
    }
    
    protected virtual void FinishBehaviour() {        
        // The active check makes finishing idempotent: a second finish, or a cancel after
        // finishing, does not notify the controller again.
        if(isBehaviourActive) {
            isBehaviourActive = false;
            fishController.OnFinishFishBehaviour();
        }       
    }
    
    public virtual void CancelBehaviour() {        
        // Canceled stays true after the finish, so callers can read IsCanceled to tell a cancel
        // from a normal end.
        isCanceled = true;
        FinishBehaviour();
    }
    
    public virtual void ReachedDestinationPosition() {
    }   
    
    public virtual void OnExitWater() {} 
    public virtual void OnEnterWater() {}    
}
