using System.Collections;
using System.Collections.Generic;
using UnityEngine;


/// <summary>
/// The fish puffs up behind armor until the armor breaks or blownUpTime runs out.
/// </summary>
public class FishBlowUpBehaviour : FishAttackBoatBehaviour
{
    //Appearance
    [SerializeField]
    private Sprite blowUpSprite;
    
    private GameObject blowUpObjReference = null;

    //Some usefull variables
    private bool blownUp = true;
    private bool playingAttackSounds = false;

    //Time values
    [SerializeField]
    private float blownUpTime = 6;  

    [SerializeField]
    private float armorMaxValue = 25;

    private bool behaviourHasBeenCancelled = false;

    [SerializeField]
    private string blowUpSpriteParent = string.Empty;
    [SerializeField]
    private Vector3 blowUpSpriteOffset = Vector3.zero;
    [SerializeField]
    private Vector3 blowUpSpriteScale = Vector3.one;

    //Sound

    [SerializeField]
    private string soundGroup = "GroupIngameSFX";

    private void Start()
    {
        //Create the Blow up OBJ

        if (blowUpSprite != null)
        {
            GameObject maskObj = new GameObject();
            maskObj.name = "BlowUpMaskObj";

            if (blowUpSpriteParent != string.Empty)
            {
                // GetChildByName must find the named child, because its transform is used here
                // directly.
                maskObj.transform.parent = CalriVel.GetChildByName(gameObject, blowUpSpriteParent).transform;
            }
            else
            {
                maskObj.transform.parent = transform;
            }
            maskObj.transform.localPosition = blowUpSpriteOffset;
            maskObj.transform.localScale = blowUpSpriteScale;

            // The sprite is assigned before the object is stored and hidden, so StartBlowup only
            // needs to enable it.
            if (blowUpSprite != null)
            {
                SpriteRenderer sRenderer = maskObj.AddComponent<SpriteRenderer>();
                sRenderer.sprite = blowUpSprite;
                sRenderer.sortingLayerName = "Fish";
                sRenderer.sortingOrder = 0;
            }

            blowUpObjReference = maskObj;
            blowUpObjReference.SetActive(false);
        }
    }

    //Start the "attack"
    public override bool StartBehaviour()
    {

        //If the player is close by, does not have current boss behaviour and hasn't already been blown up...
        if (!behaviourHasBeenCancelled && !isBehaviourActive && CalriVel.Get2DDistanceSqr(boatTransform.position, myTranform.position) < 10 * 10 &&
            !fishController.GetArmorIsActive())
        {
            //Start Behaviour
            base.StartBehaviour();

            //start attack
            StartBlowup();

            return true;
        }
        else
        {
            if (behaviourHasBeenCancelled)
            {
                behaviourHasBeenCancelled = false;
            }
            return false;
        }
    }

    private void OnEnable()
    {
        behaviourHasBeenCancelled = false;
    }

    //Start the attack
    //Trigger the armor and the blown up animation
    void StartBlowup()
    {
        if (behaviourHasBeenCancelled)
        {
            return;
        }

        fishController.TriggerArmor(armorMaxValue);

        StartCoroutine(CheckArmorActiveTime());

        StartCoroutine(CheckBehaviour());

        anim.SetTrigger(animHash.fishStateBlownUpTrigger);

        if (blowUpObjReference != null)
        {
            blowUpObjReference.SetActive(true);
        }
    }

    //Check the behaviour to ensure we keep the FishArmor active
    IEnumerator CheckBehaviour()
    {
        while (isBehaviourActive && !behaviourHasBeenCancelled)
        {
            yield return null;

            //If the player has destroyed our Armor!...
            if (fishController.GetArmorHasBeenDestroyed())
            {
                FinishBehaviour();
            }
        }
    }

    //Check the time the armor is active for.
    //If it hasn't been destroyed yet, destroy it and finish the behaviour
    IEnumerator CheckArmorActiveTime()
    {
        // The timer ends the behaviour only if no earlier finish cleared blownUp. A stale timer
        // from a previous puff can still end a newer puff early.
        blownUp = true;
        yield return new WaitForSeconds(blownUpTime);

        if (blownUp && !behaviourHasBeenCancelled)
        {
            FinishBehaviour();
        }
    }

    public override void CancelBehaviour()
    {
        base.CancelBehaviour();
        fishMovement.CanDelecerate = true;
        behaviourHasBeenCancelled = true;

        FinishBehaviour();
    }

    protected override void FinishBehaviour()
    {
        base.FinishBehaviour();

        fishMovement.CanDelecerate = true;
        blownUp = false;

        // Armor that is still intact when the time runs out is destroyed, so it never outlasts the
        // behaviour.
        if (fishController.GetArmorIsActive())
        {
            fishController.DestroyArmor();
        }

        if (blowUpObjReference != null)
        {
            blowUpObjReference.SetActive(false);
        }
    }
}
