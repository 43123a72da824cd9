/*
 * Tracks one reward pool's limits and running state: a cooldown counted in matches, how many items
 * it gave in the current cup, a price range in cents, and a win chance that shrinks with each win.
 * ItemManager reads CanAddToList, CheckPoolPrice and GetCurrentWinChance to filter and weight
 * pools. It calls OnItemWon, DecreaseLastItemWonCount and the per-cup reset to advance that state.
 */
using UnityEngine;

public class ItemPool {

    public ItemConfigurations.ItemPoolID id{
        get; 
        private set;
    }

    public int currentItemCountPerCup {
        get;
        set;
    }

    public int lastItemWonCount {
        get;
        private set;
    }

    public int minMatchesBetween {
        get;
        private set;
    }
    
    public int maxPerCup {
        get;
        private set;
    }


    public int maxValueInCent {
        get; 
        private set;
    }

    public int minValueInCent {
        get;
        private set;
    }

    public float currentWinChance{
        get;
        private set;
    }

    public float maxChance{
        get;
        private set;
    }

    public float minChance{
        get;
        private set;
    }

    public float chanceDecrease{
        get;
        private set;
    }

    public static ItemPool CreatItemPool(
        ItemConfigurations.ItemPoolID id,
        int minMatchesBetween,
        int maxPerLeague,
        int maxValueInCent,
        int minValueInCent,
        float maxChance,
        float minChance,
        float chanceDecrease
    ){
        // A new pool starts with no items given this cup, a full cooldown of minMatchesBetween and
        // its maximum chance. It can't be drawn until the cooldown has been decreased that many
        // times.
        ItemPool itemPool = new ItemPool();
        itemPool.SetValues(
            id,
            0,
            minMatchesBetween,
            minMatchesBetween,
            maxPerLeague,
            maxValueInCent,
            minValueInCent,
            maxChance,
            maxChance,
            minChance,
            chanceDecrease
        );
        return itemPool;
    }

    /// <summary>
    /// Assigns all fields by position; the per-league parameters fill the per-cup properties.
    /// </summary>
    public void SetValues(
        ItemConfigurations.ItemPoolID id,
        int currentItemCountPerLeague,
        int lastItemWonCount,
        int minMatchesBetween,
        int maxPerLeague,
        int maxValueInCent,
        int minValueInCent,
        float currentWinChance,
        float maxChance,
        float minChance,
        float chanceDecrease
    ){
        this.id = id;
        this.currentItemCountPerCup = currentItemCountPerLeague;
        this.lastItemWonCount = lastItemWonCount;
        this.minMatchesBetween = minMatchesBetween;
        this.maxPerCup = maxPerLeague;
        this.maxValueInCent = maxValueInCent;
        this.minValueInCent = minValueInCent;
        this.currentWinChance = currentWinChance;
        this.maxChance = maxChance;
        this.minChance = minChance;
        this.chanceDecrease = chanceDecrease;
    }

    // Save Progress by set current leag item count, last item won count and current win chances
    public void SetSaveGameValues( int currentItemCountPerLeague, int lastItemWonCount, float currentWinChance )
    {
        // Restores only the three values that change during play; the limits come from SetValues.
        this.currentItemCountPerCup = currentItemCountPerLeague;
        this.lastItemWonCount = lastItemWonCount;
        this.currentWinChance = currentWinChance;
    }


    public bool CanAddToList(){

        // A maxPerCup of 0 means no cap. Example: a cap of 2 with 2 items already given blocks the
        // pool, and so does any nonzero cooldown.
        return ((currentItemCountPerCup < maxPerCup || maxPerCup == 0) && lastItemWonCount == 0);
    }


    public float GetCurrentWinChance()
    {

        // A non-positive chance is treated as unset and restored to maxChance, so a pool whose
        // minChance is 0 jumps back to full chance once it reaches 0.
        if(currentWinChance <= 0){
            currentWinChance = maxChance;
        }
        return currentWinChance;
    }

    public void DecreaseWinChance()
    {
        // Example: max 0.5, decrease 0.2 and min 0.2 give 0.3 after one win and 0.2 after the
        // next, where 0.1 is clamped up.
        this.currentWinChance -= chanceDecrease;

        //no less than the min chance !
        currentWinChance = Mathf.Max(currentWinChance, minChance);
    }
    
    public void DecreaseLastItemWonCount()
    {
        // Clamped so that extra calls leave the counter at 0 instead of letting it go negative.
        lastItemWonCount--;

        //no less thenn 0 !
        lastItemWonCount = Mathf.Max(lastItemWonCount, 0);
    }


    // this Method is used to decrease the current win chance, set the last item won count to the minMatch value, and increment the current Cup Count
    public void OnItemWon(){
        DecreaseWinChance();
        lastItemWonCount = minMatchesBetween;
        currentItemCountPerCup ++;
    }

    public bool CheckPoolPrice(int itemPrice)
    {
        // Both bounds are inclusive, and a maxValueInCent of 0 removes the upper bound; for
        // example, a price of 150 with min 100 and max 0 passes.
        if (itemPrice >= minValueInCent)
        {
            if (itemPrice <= maxValueInCent || maxValueInCent == 0)
            {
                return true;
            }
        }
        

        return false;
    }

}
