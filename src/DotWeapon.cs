/*
 * A dynamite weapon that deals damage repeatedly once StartDot is called, and keeps doing so until
 * the explosion is triggered.
 */
using UnityEngine;
using System.Collections;

public class DotWeapon : DynamiteWeapon {
	[SerializeField] public float damageOutputInterval = 1f;
	protected bool dotStarted;

	public override void StartWeapon(PlayerInputController.ThrowType type, bool startCountDown){
		// The requested throw type is ignored and HEAVY is always used.
		base.StartWeapon(PlayerInputController.ThrowType.HEAVY, startCountDown);
		dotStarted = false;
	}

	public override void Explode ()
	{
		base.Explode ();
		dotStarted = false;
	}
	/// <summary>
	/// The dotStarted guard stops repeat calls from starting more coroutines; StartWeapon and
	/// Explode clear it so the next use can start again.
	/// </summary>
	public virtual void StartDot(){
        if (!dotStarted)
        {
            StartCoroutine(UpdateDamageOutput());
            StartCountTimer(true);
            dotStarted = true;
        }
	}
	IEnumerator UpdateDamageOutput () {
		// The first DealDamage happens at once, then once every damageOutputInterval seconds; the
		// loop ends when explosionTriggered is set.
		while (!explosionTriggered) {
			DealDamage ();
			yield return new WaitForSeconds (damageOutputInterval);
		}
	}

}
