/*
 * Holds the player's special weapon and four timed multipliers: speed, jump, shoot and damage.
 * Each setter stores a value with a duration in seconds; Update counts every duration down and
 * resets its multiplier to 1 once it runs out. Only speed and damage are exposed through getters.
 */
using UnityEngine;

public class PowerupController : MonoBehaviour {
	[SerializeField] GameObject specialWeapon = null;

	private void Update () {
		CountPowerUpTimer ();
	}

	public void ChangeSpecialWeapon(GameObject newWeapon){
		specialWeapon = newWeapon;
	}

    public GameObject GetSpecialWeapon() {
        return specialWeapon;
    }

    public float GetSpeedMultiplier() {
        return speedMultiplier;
    }

    public float GetDamageMultiplier() {
        return damageMultiplier;
    }

    /// <summary>
    /// The value holds until the timer runs out, e.g. SetSpeedMultiplier(2, 3) gives double speed
    /// for about three seconds. A time of 0 or less is reset on the next Update.
    /// </summary>
    public void SetSpeedMultiplier(float value, float time) {
        speedMultiplier = value;
        powerUpTimerSpeed = time;
    }

    public void SetJumpMultiplier(float value, float time) {
        jumpMultiplier = value;
        powerUpTimerJump = time;
    }

    public void SetShootMultiplier(float value, float time) {
        shootMultiplier = value;
        powerUpTimerShoot = time;
    }

    public void SetDamageMultiplier(float value, float time) {
        damageMultiplier = value;
        powerUpTimerDamage = time;
    }

    /// <summary>
    /// Timers only count down while they are positive; once one is at or below zero, its multiplier
    /// is forced back to 1 every frame, so the neutral value is kept without any extra flags.
    /// </summary>
    private void CountPowerUpTimer() {
		if (powerUpTimerSpeed > 0)
			 powerUpTimerSpeed -= Time.deltaTime;

		if (powerUpTimerJump > 0)
			powerUpTimerJump -= Time.deltaTime;

		if (powerUpTimerShoot > 0)
			powerUpTimerShoot -= Time.deltaTime;

		if(powerUpTimerDamage > 0)
			powerUpTimerDamage -= Time.deltaTime;

		if (powerUpTimerSpeed <= 0)
			speedMultiplier = 1f; 

		if (powerUpTimerJump <= 0)
			jumpMultiplier = 1f;

		if (powerUpTimerShoot <= 0)
			shootMultiplier = 1f;

		if(powerUpTimerDamage <= 0)
			damageMultiplier = 1f;
	}

    private float powerUpTimerSpeed = 0f;
    private float powerUpTimerJump = 0f;
    private float powerUpTimerShoot = 0f;
    private float powerUpTimerDamage = 0f;

    private float speedMultiplier = 1f;
    private float jumpMultiplier = 1f;
    private float shootMultiplier = 1f;
    private float damageMultiplier = 1f;
}
