/*
 * Keeps the in-level weight and coin labels up to date: weight is re-read from the user profile's
 * current level score for each fish, while coins are summed locally from zero.
 */
using UnityEngine;

public class HUDLevelInfoDisplay : MonoBehaviour
{
	UILabel weightDisplay;
	UILabel coinDisplay;
	
	float weight;
	int coins;
	
	[SerializeField] [Range(0, 1)] [Tooltip("0 = show on destroy, 1 = always show shipWarning")] float showPercentage = 0.25f;
	[SerializeField] float startBlickInterval = 1.0f;
	[SerializeField] float endBlickInterval = 0.10f;
	
	void Start()
	{		
		weightDisplay = transform.Find("WeightDisplay").GetComponent<UILabel>();
		coinDisplay = transform.Find("CoinsDisplay").GetComponent<UILabel>();
		
		coins = 0;
	}

    public void OnFishCollected()
    {
        // Replaces rather than adds, so the label mirrors the profile's total.
        weight = Singleton<UserProfile>.SharedInstance().GetCurrentLevelScore();
        weightDisplay.text = weight.ToString();
    }
    
    public void OnCoinCollected(int coinAmount)
	{
		coins += coinAmount;
		coinDisplay.text = coins.ToString();
	}
}
