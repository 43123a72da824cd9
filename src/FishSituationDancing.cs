/*
 * Animates a fish in a scenario spot along a sine wave. The fish bobs up and sideways around its
 * start position, and it can also tilt, pulse its horizontal scale, fire shot and hit particles,
 * pause after each downswing and drift its frequency at random. Awake records the start position,
 * picks a random phase and finds the particle systems. Update waits out startDelay, computes one
 * sine value from timer and currentFrequency, and drives every effect from that value, with the
 * spot's look direction flipping tilt and scale.
 */
using System.Collections.Generic;
using UnityEngine;

public class FishSituationDancing : MonoBehaviour
{

    [SerializeField]
    private float frequency = 5.0f; //default frequency
    [SerializeField]
    private float height = 0.1f;
    [SerializeField]
    private float width = 1f;
    [SerializeField]
    private float angle = 25f; //default rotation
	[SerializeField]
	private float startDelay = 0f;

    public Vector3 rotationAxis = new Vector3(0, 0, 1);
    private float timer;
    private Vector3 startPosition;
    private ScenarioSpot thisSpot;

    [SerializeField]
    private float changeFrequencyTimeMin = 1f;
    [SerializeField]
    private float changeFrequencyTimeMax = 5f;
    [SerializeField]
    private float frequencyRandomMod;
    [SerializeField]
    private bool changeAngleInUpdate = false;
    [SerializeField]
    private float offsetAngle = 0.0f;

    private float currentFrequency;
    private float targetFrequency;
    private float changeFrequencyTime = 1.0f; //to start calculating frequency
    private int changeFrequency;
    private int directionHelper = 1; //to check starting direction of fish

	#region Scaling
	[Header ("SCALING - DONT FORGET TO UNCHECK 'CanChangeDirection'")]
	public bool useScaleChange = false;
	public float scaleFrequency = 1f;
	public float minScale = 0.5f;

	private float thisXScale = -1f;
	private Vector3 scaleFactor = Vector3.one;
	private Vector3 scaleVector = Vector3.one;
	#endregion
	
	#region shooting
	public bool playOnceThenPause = false;
	public float pauseTime = 1.0f;
	private float pauseTimer = 0f;
	private bool pauseNow = false;
	public GameObject shootParticle;
	private ParticleSystem shootSystem;
	public float firstShotPause;
	public float pauseBetweenShots;
	private float shotPauseTimer;
	#endregion
	
	#region hit
	public GameObject hitParticleObj;
	private List<ParticleSystem> hitPsList;
	#endregion
	
	#region optimize
	float danceFrequency;
	Transform myTransform;
	bool hitFxActive = false;
	#endregion

    void Awake()
    {
		myTransform = this.transform;
        startPosition = transform.position;
        // The int overload of Random.Range is used, so the phase is a whole number from 0 to 258.
        timer = Random.Range(0, 259);
        thisSpot = this.GetComponent<ScenarioSpot>();
		scaleFactor = this.transform.localScale;
        currentFrequency = frequency;
        changeFrequencyTime = timer;
        targetFrequency = timer;
		scaleVector = new Vector3(Mathf.Abs(myTransform.localScale.x), myTransform.localScale.y, myTransform.localScale.z);
		pauseTimer = pauseTime;
		
		if (shootParticle != null)
		{
			shootSystem = shootParticle.GetComponent<ParticleSystem>();
		}
		shotPauseTimer = firstShotPause;
		// danceFrequency is still 0 here and directionHelper is 1, so the starting rotation is
		// just offsetAngle about rotationAxis.
		myTransform.rotation = Quaternion.AngleAxis(danceFrequency * angle * directionHelper + directionHelper * offsetAngle, rotationAxis);

		if (hitParticleObj != null)
		{
			hitPsList = new List<ParticleSystem>();
			
			ParticleSystem ps = hitParticleObj.GetComponent<ParticleSystem>();
			if (ps != null)
			{
				hitPsList.Add(ps);
			}
			
			ParticleSystem[] childrenPs = hitParticleObj.GetComponentsInChildren<ParticleSystem>();
			for(int i = 0; i < childrenPs.Length; ++i)
			{
					hitPsList.Add(childrenPs[i]);
			}
		}
    }

    void Update()
    {
		
		if (startDelay > 0f)
		{
			startDelay -= Time.deltaTime;
			return;
		}
		
		danceFrequency = Mathf.Sin(timer * currentFrequency);

		if (hitParticleObj != null
			&& hitPsList != null
			&& hitPsList.Count > 0)
		{
			// The hit effect restarts once per wave. Crossing 0.9 plays it and sets hitFxActive,
			// and the effect is re-armed only after the sine falls to -0.9.
			if (danceFrequency >= 0.9f)
			{ 				
				if (!hitFxActive)
				{
					hitFxActive = true;
					for (int i = 0; i < hitPsList.Count; ++i)
					{
						hitPsList[i].Stop();
						hitPsList[i].Play();
					}
				}
			}
			else if (danceFrequency <= -0.9f)
            {
                if (hitFxActive)
                {
                    hitFxActive = false;
                }
			}
		}
		
		// When pauseBetweenShots is set, shot particles fire on a countdown that starts at
		// firstShotPause and then repeats every pauseBetweenShots seconds, independent of the
		// wave.
		if (pauseBetweenShots != 0f)
		{
			if (shotPauseTimer > 0f)
			{
				shotPauseTimer -= Time.deltaTime;
			}
			else
			{
				if (shootSystem != null)
				{
					shootSystem.Play();
				}
				shotPauseTimer = pauseBetweenShots;
			}
		}
		
		if (danceFrequency <= 0.0f 
			&& playOnceThenPause
			&& pauseNow == false)
		{
			pauseNow = true;
			pauseTimer = 0f;
			
			// The exact zero test holds when no shot countdown runs, for example when
			// firstShotPause and pauseBetweenShots are both 0, so the downswing itself fires the
			// shot.
			if (shootSystem != null && shotPauseTimer == 0f)
			{
				shootSystem.Play();
			}
		}
		
		// pauseNow stays set until the sine turns positive. Position, tilt and scale therefore
		// stay frozen through the pauseTime wait and through the rest of the negative half of the
		// wave.
		if (danceFrequency > 0.0f 
			&& pauseNow == true)
		{
			pauseNow = false;
		}
		
		if (pauseTimer < pauseTime 
			&& pauseNow)
		{
			pauseTimer += Time.deltaTime;
		}
		
		// timer stops while a pause is waited out. Outside pauses, pauseTimer stays at or above
		// pauseTime, so timer advances every frame.
		if (pauseTimer >= pauseTime)
		{
			timer += Time.deltaTime;	
		}

        if (frequencyRandomMod != 0.0f 
			&& timer >= changeFrequencyTime) //if we should calc new targetFrequency
        {
            // The next retarget time moves 1 to 5 seconds further by default, measured on timer,
            // so it also waits during pauses.
            changeFrequencyTime += Random.Range(changeFrequencyTimeMin, changeFrequencyTimeMax); //we do the calculation when the next sinus range is reached

            if (frequencyRandomMod > 0.0f)
            {
                targetFrequency = frequency + Random.Range(0.0f, frequencyRandomMod); //& what sinus is yout aim
            }
            else
            {
                targetFrequency = frequency + Random.Range(frequencyRandomMod, 0.0f); //& what sinus is yout aim
            }

            if (targetFrequency > currentFrequency)
            {
                changeFrequency = 1;
            }
            else
            {
                changeFrequency = -1;
            }
        }

        // currentFrequency moves a whole unit per frame toward the target and stops once it
        // reaches or passes it. With frequency 5 and target 6.3 it steps 5, 6, 7 and settles at 7.
        if ( changeFrequency == 1 )
        {
            if (currentFrequency < targetFrequency) //setting stepwisely changing currentFrequencyValue to new targetFrequency
            {
                currentFrequency++;
            }
            else
            {
                changeFrequency = 0;
            }
        }

        if ( changeFrequency == -1)
        {
            if (currentFrequency > targetFrequency)
            {
                currentFrequency--;
            }
            else
            {
                changeFrequency = 0;
            }
        }
		
		if (!pauseNow)
		{
			// The offset is taken from the start position and does not accumulate. With height
			// 0.1, width 1 and a sine of 1, the fish sits 0.1 up and 1 to the left.
			myTransform.position = startPosition + Vector3.up * (danceFrequency * height); 
			myTransform.position = myTransform.position + Vector3.left * (danceFrequency * width); 
		}
		
        if (thisSpot.GetLookDirection() == FishMovement.FishDirection.LEFT)
        {  
            directionHelper = -1;
        }
        else
        {  
            directionHelper = 1;
        }
       
        if (changeAngleInUpdate == true && !pauseNow)
        {
            myTransform.rotation = Quaternion.AngleAxis(danceFrequency * angle * directionHelper + directionHelper * offsetAngle, rotationAxis);
        }
		
		if (useScaleChange == true
			&& !pauseNow)
		{
			// With minScale 0, the x scale follows the raw sine times the starting x scale, so it
			// passes through zero and turns negative. Otherwise it stays between minScale and 1;
			// for example, minScale 0.5 and a sine of ±0.5 give 0.75, before directionHelper
			// mirrors it.
			if (minScale == 0.0f)
			{
				scaleVector.x = Mathf.Sin(timer * scaleFrequency) * scaleFactor.x;
				
			}
			else
			{
				scaleVector.x = Mathf.Abs(Mathf.Sin(timer * scaleFrequency)) * (1.0f - minScale) + minScale;
			}
			
			scaleVector = new Vector3(scaleVector.x * directionHelper, scaleVector.y, scaleVector.z);
			
			myTransform.localScale = scaleVector;
		}
    }
	
	public void DisableScript()
	{
		this.enabled = false;
	}
}
