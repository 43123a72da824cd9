/*
 * Spawns unicorn comets at random X positions along the camera top while the power runs, each at a
 * random scale between 1 and 1.25. After each batch and a one-second pause, a new batch of impacts
 * starts if the power is still active. Setting spawnUnicorn spawns one comet on the next Update.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class SuperPowerUnicorn : SuperPower 
{
	public bool spawnUnicorn;
	private float randomScale;
	private UnicornCometController unicornController;
	private int unicornCounter;
	
	protected override void Awake()
	{
		base.Awake();
		
		weaponID = WeaponID._SUPER_POWER_UNICORN;
	}
	
	protected override void  Update ()
	{
		base.Update();
		
		if(spawnUnicorn)
		{
			CreateUnicorn();
			spawnUnicorn = false;
		}
		
	}
	
	public override void OnSuperPowerStarted()
	{
		impactCounter += (impacts);
		
		if(!isActive && impactCounter > 0)
		{
			isActive = true;
			StartCoroutine(StartUnicorns());
			base.OnSuperPowerStarted();
		}
	}
	
	IEnumerator StartUnicorns()
	{
		while(impactCounter > 0)
		{	
			CreateUnicorn();
			impactCounter--;
			yield return new WaitForSeconds(UnityEngine.Random.Range(superPowerDelayMin,superPowerDelayMax));	
		}
		
		yield return new WaitForSeconds(1f);
		if(GetSuperPowerIsActive)
		{
			impactCounter += impacts;
			StartCoroutine(StartUnicorns());
		}
	}
	
	void  CreateUnicorn()
	{
		GameObject go = Instantiate(fxSuperPowerObject) as GameObject;
		go.transform.position = new Vector3(CalculateTargetPoint(true),ScreenInfo.cameraTop,0);
		
		randomScale = Random.Range(1.0f,1.25f);
		go.transform.localScale = new Vector3(randomScale,randomScale,1);
		
		unicornController = go.GetComponent<UnicornCometController>();
		
		// Prefabs without a UnicornCometController are still spawned, just not linked back to this
		// power.
		if(unicornController)
		{
			unicornController.controller = this;
		}
	}
	
	/// <summary>
	/// Decrements unicornCounter; reaching zero triggers nothing in this method.
	/// </summary>
	public void UnicornDestroyed()
	{
		unicornCounter--;
		
		if(unicornCounter <= 0)
		{
			
		}
	}
}
