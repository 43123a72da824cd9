/*
 * Sits on each surface collider segment: when a falling rigidbody enters, its downward speed times
 * mass becomes an impulse that may dent the water node below and trigger a splash.
 */
using UnityEngine;

public class WaterSplashDetector : MonoBehaviour
{
	private const float SPLASH_VELOCITY_MIN = 0.025f;

	private const float SPLASH_VELOCITY_MAX = 0.18f;

	private WaterManager wm;

	private BoatController bc;

	private void Awake()
	{
		wm = base.transform.parent.GetComponent<WaterManager>();
		bc = LevelController.instance.boatController;
	}

	private void OnTriggerEnter2D(Collider2D other)
	{
		bool flag = false;
		if ((bool)bc && other.CompareTag("Boat"))
		{
			flag = true;
			if (!bc.groundedDelayRunning)
			{
				return;
			}
		}
		Rigidbody2D rigidbody2D = null;
		rigidbody2D = ((!flag || !(bc.myRigidbody2D != null)) ? other.GetComponent<Rigidbody2D>() : bc.myRigidbody2D);
		if (rigidbody2D != null)
		{
			// Example: velocity.y −8 and mass 1 give −0.12, which passes the 0.025 threshold and
			// the clamp.
			float num = rigidbody2D.velocity.y * 0.015f * rigidbody2D.mass;
			if (Mathf.Abs(num) > 0.025f && num < 0f)
			{
				num = Mathf.Clamp(num, -0.18f, 0.18f);
				WaterSplashObject waterSplashObject = null;
				waterSplashObject = ((!flag) ? other.GetComponent<WaterSplashObject>() : bc.waterSplashObject);
				if ((bool)waterSplashObject && waterSplashObject.WaterEffectHitSurface)
				{
					wm.ShowWaterHit(base.transform.position.x, num);
				}
				if ((bool)waterSplashObject && Mathf.Abs(num) >= waterSplashObject.splashTriggerVelocity)
				{
					waterSplashObject.OnSplash(wm);
				}
			}
		}
	}
}
