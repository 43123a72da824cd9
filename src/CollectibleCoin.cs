/*
 * Coin pickup that pays its value into the saved money and the level tally when the character or
 * boat enters its trigger, then spawns a particle effect and a sound and destroys itself. Chest
 * coins start blocked and become collectable only once their LootCollisionHandler reports so at a
 * trigger contact. An active level coin modifier doubles the payout and shows an info text on the
 * effect.
 */
using UnityEngine;
using DarkTonic.MasterAudio;

public class CollectibleCoin : MonoBehaviour
{
    public GameObject coinCollectFx;
    [SerializeField] private int coinValue = 1;
    public string[] coinSounds;

    private string coinSoundName;
    private GameObject coinCollectInstance;
    private Transform tempParent;
    private bool canBeCollected = true;

    [SerializeField]
    private bool isChestLoot = false;
    LootCollisionHandler lootCollisionHandler;

    private void Awake() 
    {
        // Chest loot waits for the handler's permission; ordinary coins are collectable from the
        // first contact.
        if (isChestLoot)
        {
            lootCollisionHandler = GetComponent<LootCollisionHandler>();
            canBeCollected = false;
        }
    }

    void OnTriggerEnter2D(Collider2D other)
    {
        bool playerCollide = other.CompareTag("Character");
        bool boatCollide = false;

        if (!playerCollide)
        {
            boatCollide = other.CompareTag("Boat");
        }

        // Checked on every trigger contact, so a chest coin can unlock and be collected in the
        // same call; once true it stays true.
        if (isChestLoot
            && lootCollisionHandler != null
            && lootCollisionHandler.GetCanBeCollected())
        {
            canBeCollected = true;
        }
        
        if(canBeCollected)
        {
            if (playerCollide || boatCollide)
            {
                bool isCoinMultiplierActive = false;
                if (LevelController.instance.GetLevelCoinModifier)
                {
                    isCoinMultiplierActive = true;
                    // Doubles the stored value before paying it, so a coin worth 1 pays 2.
                    coinValue *= 2;
                }
                coinCollectInstance = Instantiate(coinCollectFx, transform.position, Quaternion.identity) as GameObject;

                UserProfile.SharedInstance().GetSaveData().playerSaveData.money.AddMoney(coinValue);
                LevelController.instance.UpdateLevelCoins(coinValue);

                GlobalSocialGamingManager.SharedInstance().AddAchievementProgress(Achievement.AchievementType.ACHIEVEMENT_SUPER_FISH_BROS, 1);

                tempParent = LevelController.instance.tempObjectsContainer;
                coinCollectInstance.transform.parent = tempParent;

                var psChild = coinCollectInstance.GetComponent<ParticleSystem>();
                // The effect is destroyed only after its emission time plus a particle's lifetime,
                // so the last particles can finish.
                float waitTime = psChild.duration + psChild.startLifetime;

                if (coinSounds != null && coinSounds.Length > 0)
                {
                    coinSoundName = coinSounds[Random.Range(0, coinSounds.Length)];
                }

                if (coinSoundName != string.Empty)
                {
                    MasterAudio.PlaySound3DAtVector3("GroupCollectItemsSFX", transform.position, 1f, null, 0, coinSoundName);
                }

                if (isCoinMultiplierActive)
                {
                    ExplosionInfoText eiText = coinCollectInstance.GetComponentInChildren<ExplosionInfoText>();
                    eiText.ShowInfoText(1f);
                }

                Destroy(coinCollectInstance, waitTime);
                Destroy(gameObject);
            }
        }
    }
}
