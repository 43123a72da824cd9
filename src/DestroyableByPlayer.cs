using UnityEngine;
using DarkTonic.MasterAudio;

// Logic and methods usefull for all destroyable objects in scene
public abstract class DestroyableByPlayer : MonoBehaviour
{
    /// <summary>
    /// Health at zero or below counts as dead.
    /// </summary>
    protected float currentHealth;

    public bool IsAlive()
    {
        return currentHealth > 0f;
    }

    public abstract void ReceiveDamage(float damage);
}
