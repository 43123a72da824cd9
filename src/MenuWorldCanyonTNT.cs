/*
 * Animates a decorative TNT in a loop. After a random fuse time it explodes, jumps 0.75 units left
 * and waits five seconds. It then slides back at half a unit per second, which takes 1.5 seconds,
 * and rearms with a new random timer. Update drives every phase from its timers.
 */
using UnityEngine;

public class MenuWorldCanyonTNT : MonoBehaviour
{
	[SerializeField]
	private ParticleSystem fuse;

	[SerializeField]
	private GameObject explosion;

	[SerializeField]
	private SpriteRenderer sprite;

	[SerializeField]
	private TweenScale tween;

	[SerializeField]
	private float timer = 3f;

	private bool explode;

	private float alpha = 1f;

	private float resurectTimer;

	private float xx;

	private Vector3 startPos;

	private void Start()
	{
		startPos = base.transform.localPosition;
		// The integer overload of Random.Range gives a whole number from 7 to 14 and replaces the
		// serialized timer.
		timer = Random.Range(7, 15);
	}

	private void Update()
	{
		sprite.color = new Color(1f, 1f, 1f, alpha);
		base.transform.localPosition = startPos + Vector3.right * xx;
		timer -= Time.deltaTime;
		if (timer <= 0f && !explode)
		{
			explode = true;
			fuse.emissionRate = 0f;
			explosion.SetActive(true);
			xx = -0.75f;
			tween.Play();
			resurectTimer = 5f;
		}
		if (explode)
		{
			resurectTimer -= Time.deltaTime;
			if (resurectTimer <= 0f)
			{
				xx += Time.deltaTime * 0.5f;
				if (xx >= 0f)
				{
					explode = false;
					timer = Random.Range(5, 10);
					fuse.emissionRate = 20f;
					explosion.SetActive(false);
					tween.ResetToBeginning();
				}
			}
		}
	}
}
