/*
 * Runs the strike as a physics-driven boombox dropped from the top of the camera view at the
 * target x. On entering water it gains gravity, becomes solid and shows its wave effects. It then
 * pulses damage through the controller once per second until its lifetime runs out, explodes and
 * deactivates itself.
 */
using System.Collections;
using UnityEngine;

public class HipHopBeatController : AirStrikeControllerBase
{
	private Rigidbody2D myRigidbody;

	private BoxCollider2D myCollider;

	private GameObject beatWavesParent;

	private GameObject beatWavesUp;

	private SpriteRenderer boomBoxSprite;

	private void Awake()
	{
		myRigidbody = GetComponent<Rigidbody2D>();
		myCollider = GetComponent<BoxCollider2D>();
		boomBoxSprite = GetComponentInChildren<SpriteRenderer>();
		usePhysicsForMovement = true;
		// One random scale from 0.9 to 1.5 is applied to the transform, the collider size and the
		// collider y offset. The sorting order drops by int(scale*10), so 1.2 lowers it by 12 and
		// bigger boxes draw behind smaller ones.
		float num = Random.Range(0.9f, 1.5f);
		base.transform.localScale = new Vector3(num, num, 1f);
		myCollider.size = new Vector2(myCollider.size.x * num, myCollider.size.y * num);
		myCollider.offset = new Vector2(myCollider.offset.x, myCollider.offset.y * num);
		boomBoxSprite.sortingOrder -= (int)(num * 10f);
		beatWavesParent = CalriVel.GetChildByName(base.gameObject, "FX_SonicWavesRight");
		beatWavesUp = CalriVel.GetChildByName(base.gameObject, "Waves_Up");
		beatWavesUp.SetActive(false);
		beatWavesParent.SetActive(false);
	}

	protected override void OnDiveIn()
	{
		base.OnDiveIn();
		isUnderWater = true;
		myRigidbody.gravityScale = 0.9f;
		myRigidbody.velocity *= 0.98f;
		myCollider.isTrigger = false;
		beatWavesParent.SetActive(true);
		StartCoroutine("ShowBeatWaves");
	}

	public override void SetTargetPosition(float x, float y)
	{
		base.SetTargetPosition(x, y);
		base.transform.position = new Vector3(x, ScreenInfo.cameraTop);
	}

	private IEnumerator ShowBeatWaves()
	{
		yield return new WaitForSeconds(0.5f);
		if (!beatWavesUp.activeSelf)
		{
			beatWavesUp.SetActive(true);
		}
		// With maxLifeTime 5 the timer starts at 4.5, and damage ticks at 4.5, 3.5, 2.5, 1.5 and
		// 0.5, where the last wait shrinks to 0.5 s. controller must be assigned, since it is
		// called without a check.
		float timer = maxLifeTime - 0.5f;
		while (timer >= 0f)
		{
			controller.DealDamage(base.transform.position);
			if (timer > 1f)
			{
				yield return new WaitForSeconds(1f);
			}
			else
			{
				yield return new WaitForSeconds(timer);
			}
			timer -= 1f;
		}
		// Re-arms the dive hook so a reused instance calls OnDiveIn again. CreateExplosion still
		// needs the object to be below the surface.
		dive = true;
		CreateExplosion();
		isUnderWater = false;
		beatWavesUp.SetActive(false);
		beatWavesParent.SetActive(false);
		myCollider.isTrigger = true;
		base.gameObject.SetActive(false);
	}
}
