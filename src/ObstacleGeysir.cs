/*
 * Runs a repeating geyser cycle. After an optional random first delay, every two seconds it
 * restarts its child particle systems, plays a sound and enables its trigger collider for one
 * particle duration. While the collider is on, a touching boat or character takes per-second
 * damage. The damage goes to the BoatController found on the "Boat"-tagged object.
 */
using System.Collections;
using DarkTonic.MasterAudio;
using UnityEngine;

public class ObstacleGeysir : MonoBehaviour
{
	private Collider2D myCollider;

	private ParticleSystem[] myParticleSystems;

	private BoatController boatController;

	private float pTime = 1f;

	public float damagePerSecond = 1f;

	public float startDelay = 1f;

	public string soundGroup = "GroupIngameSFX";

	public string soundToPlay = "SFX_Geysir";

	private bool initialStart = true;

	private Vector3 soundPosition = Vector3.zero;

	private void Awake()
	{
		myCollider = base.GetComponent<Collider2D>();
		myParticleSystems = base.GetComponentsInChildren<ParticleSystem>();
		boatController = GameObject.FindGameObjectWithTag("Boat").GetComponent<BoatController>();
		// The eruption window uses the first particle system's duration, so at least one child
		// ParticleSystem must exist.
		pTime = myParticleSystems[0].duration;
		soundPosition = new Vector3(base.transform.position.x, base.transform.position.y, -10f);
	}

	private void OnEnable()
	{
		StartCoroutine(CoroutineGeysir());
		// The collider starts off and is switched on only while an eruption plays.
		myCollider.enabled = false;
	}

	private void OnDisable()
	{
		myCollider.enabled = false;
	}

	private IEnumerator CoroutineGeysir()
	{
		if (initialStart)
		{
			yield return new WaitForSeconds(Random.Range(0f, startDelay));
		}
		while (true)
		{
			yield return new WaitForSeconds(2f);
			for (int i = 0; i < myParticleSystems.Length; i++)
			{
				myParticleSystems[i].Clear();
				myParticleSystems[i].Play();
			}
			if (soundGroup != string.Empty && soundToPlay != string.Empty)
			{
				MasterAudio.PlaySound3DAtVector3(soundGroup, Camera.main.transform.position, 1f, null, 0f, soundToPlay);
			}
			myCollider.enabled = true;
			yield return new WaitForSeconds(pTime);
			myCollider.enabled = false;
			// Clearing this after the first cycle means a later re-enable skips the random start
			// delay.
			initialStart = false;
		}
	}

	private void OnTriggerStay2D(Collider2D other)
	{
		if (other.transform.CompareTag("Boat") || other.transform.CompareTag("Character"))
		{
			// Scaling by deltaTime turns the per-second rate into per-frame damage: 1 per second
			// at 0.02-second frames gives 0.02.
			boatController.OnCollideWithObstacle(damagePerSecond * Time.deltaTime, false, true, 200f);
		}
	}
}
