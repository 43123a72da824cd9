/*
 * Runs a scripted fish scene in which each child object is a spot and spot i is paired with fish
 * i. Start builds the spot arrays, may spawn assigned fish prefabs, and may start the scene at
 * once. After that, Update watches the public playScenario flag and calls StartScenario or
 * StopScenario when it changes. StartScenario picks free nearby fish, hands each one its spot, and
 * turns on the Animator and particles. The running scene advances one moment every two seconds and
 * stops after scenarioLength moments, when a fish is missing or dead, or when the flag is cleared.
 */
using UnityEngine;
public class ScenarioController : MonoBehaviour
{
	[SerializeField]
	public GameObject[] fish;
	[SerializeField]
	GameObject[] assignedFish;
	[SerializeField]
	private bool	useRandomFish							= true;
	[SerializeField]
	private bool	instantiateObjects;
	[SerializeField]
	private bool	playOnAwake;
	[SerializeField]
	bool			isDynamic;
	[SerializeField]
	bool			controlRotation;
	[SerializeField]
	int				scenarioLength;
	[SerializeField]
	bool			moveScenario;
	[SerializeField]
	Vector3			startPosition;
	[SerializeField]
	Vector3			endPosition;
	[SerializeField]
	GameObject		particleEffect;
	[SerializeField]
	int				particleAmount;
	/// <summary>
	/// Seconds left in the current moment; it restarts at 2, so a scenarioLength of 5 runs for
	/// about 10 seconds.
	/// </summary>
	float timer;
	int scenarioMoment;
	public bool			playScenario;
	/// <summary>
	/// Holds last frame's playScenario value for edge detection; StartScenario also sets it so that
	/// a start made from code is not repeated by the next Update.
	/// </summary>
	bool previousPlayScenario;
	GameObject[] scenarioObjects;
	FishMovement[] fishMovementScripts;
	ScenarioSpot[] scenarioSpots;
	Animator animator;
	FishSituations fishSituation;

	void Awake()
	{
		// The Animator stays disabled until a scenario starts, so spot animation does not run
		// beforehand.
		animator = GetComponent<Animator>();
		if (animator != null)
		{
			animator.enabled = false;
		}

		fishSituation = GetComponentInChildren<FishSituations>();
	}

	void Start()
	{
		timer = 2;
		InitScenario();
		InstatiateAssignedFish();
	}

	void Update()
	{
		ToggleScenarioFromInspector();
		CheckForScenarioEnd();
	}

	void OnDestroy()
	{
		if (particleEffect != null)
		{
			Destroy(particleEffect);
		}
	}


	public void StartScenario()
	{
		#region update for fish array
		// Collects every collider within 15 units, whether or not it is a fish.
		Collider2D[] hitColliders = Physics2D.OverlapCircleAll(transform.position, 15f);


		// This count includes non-fish colliders, so passing it does not ensure there are enough
		// fish; the null-slot check further down catches that case.
		if(hitColliders.Length < scenarioObjects.Length)
		{
			Debug.LogWarning("Not enougth fish available for this Scenario!");
			playScenario = false;
		}
		else
		{

		#endregion


		if (particleEffect != null)
		{
			Debug.Log("Create particles");
			// The field now refers to the spawned instance, and OnDestroy later destroys that
			// instance.
			particleEffect = Instantiate(particleEffect) as GameObject;
			particleEffect.particleSystem.Play();
			particleEffect.particleSystem.emissionRate = particleAmount;
		}
		#region animator on and check fish types
		if (animator != null)
		{
			animator.enabled = true;
		}

		// With playOnAwake and assigned prefabs, fish already holds the spawned instances, so no
		// selection is needed.
		if(playOnAwake && assignedFish != null)
		{

		}
		else
		{
			if(useRandomFish)
			{


				System.Collections.Generic.List<GameObject> aFish = new System.Collections.Generic.List<GameObject>();
				
				for(int i = 0; i < hitColliders.Length; i++)
				{
					if(hitColliders[i].CompareTag("Fish"))
					{
						aFish.Add(hitColliders[i].gameObject);
					}
				}

				for(int j = 0; j < fish.Length; j++)
				{
					// The upper bound is exclusive; on an empty list this returns 0, the loop
					// matches nothing, and the slot stays null.
					int randomIndex = Random.Range(0, aFish.Count); //random alive fish index

					foreach (GameObject iFish in aFish)
					{

						FishController iController = iFish.GetComponent<FishController>();

						// Only the fish at randomIndex is tested; if it is unusable or not NORMAL,
						// slot j stays null without a retry and the start is cancelled below.
						if(randomIndex == aFish.IndexOf(iFish))
						{
							if(iController.IsUseableForSituation)
							{
								if(iController.GetFishState() == FishController.State.NORMAL)
								{

									fish[j] = iFish;

									// Removing the fish stops it being picked twice, and the break
									// leaves the foreach before the changed list is enumerated
									// again.
									aFish.Remove(iFish);

									break;

								}
							}

						}

					}
				}
			}
			#endregion
		}

		#region all fish available play scenario

		bool checkForFish = true;	
		for (int i = 0; i < fish.Length; i++)
		{
			if (fish[i] == null)
			{
				checkForFish = false;
			}
		}
		if(checkForFish)
		{
			playScenario = true;
			previousPlayScenario = true;
			scenarioMoment = 0;
			fishMovementScripts = new FishMovement[fish.Length];
			for (int i = 0; i < fish.Length; i++)
			{
				fishMovementScripts[i] = fish[i].GetComponent<FishMovement>();

				FishController fishController = fish[i].GetComponent<FishController>();
				// Fish i is sent to spot i, so fish and spot arrays must keep the same order.
				fishController.OnSituationStarted(scenarioObjects[i].transform);
			}
		}
		else
		{
			Debug.LogWarning("Not all spots are filled -> cancel");
		}
		#endregion

		}
	}

	public void StopScenario()
	{
		playScenario = false;

		#region animator and particels off
		if (animator != null)
		{
			animator.enabled = false;
		}

		if (particleEffect != null)
		{
			particleEffect.particleSystem.Stop();
		}
		#endregion
		#region setback to normal
		// Restores the defaults so that a later start picks random nearby fish.
		playOnAwake = false;
		useRandomFish = true;
		#endregion
		#region destroy dynamic Scenario
		// A dynamic scenario is removed after a single run.
		if (isDynamic)
		{
			Destroy(gameObject);
		}
		#endregion
	}

	void PlayScenario()
	{
		if(playScenario)
		{
			timer -= Time.deltaTime;
			for (int i = 0; i < fish.Length; i++)
			{
				// A destroyed fish ends the scene at once.
				if (fish[i] == null)
				{
					StopScenario();
					break;
				}
				FishController fishController = fish[i].GetComponent<FishController>();
				if(fishController.GetFishState() == FishController.State.DEAD)
				{
					StopScenario();
				}
				else
				{
				if (controlRotation)
				{
					fishMovementScripts[i].ForceDirection(scenarioSpots[i].lookDirection, false);//Hab ein false weil auferstehen ist zu übel wenn der fisch visible ist

				}
				}
			}
			
			// Any overshoot below zero is discarded when the timer is reset to 2.
			if (timer <= 0)
			{
				timer = 2;
				scenarioMoment++;
			}
		}
		// Once the moment count reaches scenarioLength, the scene stops; with a length of 0, it
		// stops on the first played frame.
		if (scenarioMoment == scenarioLength)
		{
			StopScenario();
		}
	}

	void InitScenario()
	{
		// Create arrays
		scenarioObjects = new GameObject[transform.childCount];
		// Spot i's ScenarioSpot supplies the look direction used for fish i.
		scenarioSpots = new ScenarioSpot[transform.childCount];
		for (int i = 0; i < scenarioObjects.Length; i++)
		{
			scenarioObjects[i] = transform.GetChild(i).gameObject;
			scenarioSpots[i] = scenarioObjects[i].GetComponent<ScenarioSpot>();
		}
		// When prefabs are spawned, InstatiateAssignedFish sizes the array to the prefab count
		// instead.
		if (!instantiateObjects)
			fish = new GameObject[scenarioObjects.Length];
	}

	void ToggleScenarioFromInspector()
	{
		// Acts only on a change of the flag, so setting it in the Inspector starts or stops the
		// scene once.
		if (!previousPlayScenario)
		{
			if (playScenario)
			{
				StartScenario();
			}
		}
		else
		{
			if (!playScenario)
			{
				StopScenario();
			}
		}

		previousPlayScenario = playScenario;
	}

	void CheckForScenarioEnd()
	{
		if (playScenario)
		{
			if (scenarioMoment > scenarioLength)
			{
				StopScenario();
			}
			else
			{
				PlayScenario();
			}
		}
	}

	void InstatiateAssignedFish()
	{
		// Spawning is switched off if it was requested without any prefabs.
		if (instantiateObjects && assignedFish == null)
		{
			instantiateObjects = false;
			Debug.LogWarning("No Objects assigned");
		}
		if (instantiateObjects && assignedFish != null)
		{
			fish = new GameObject[assignedFish.Length];
			for (int i = 0; i < assignedFish.Length; i++)
			{
				GameObject createdObject = Instantiate(assignedFish[i]) as GameObject;
				// Prefab i is placed at spot i, so assignedFish must not be longer than the number
				// of children.
				createdObject.transform.position = scenarioObjects[i].transform.position;
				fish[i] = createdObject;

				createdObject.GetComponent<FishController>().OnSituationStarted(scenarioObjects[i].transform);
			}
		}

		if (playOnAwake)
		{
			StartScenario();
		}
	}
}
