/*
 * Counts an object down from objectLifeTime, showing the remaining whole seconds on a child
 * HGNumberfont, and handles its end of life. InitializeObject, run from Start and from every
 * OnEnable, resets timer, sprite, color and label so the object can be reused. When Update sees
 * the timer run out, it plays an optional sound and particle effect, swaps to the dead sprite,
 * spawns an optional fish, and removes the object either at once or after a delay. InstantDestroy
 * and SetObjectActive end the object early from outside.
 */
using UnityEngine;
using System.Collections;

public class LifetimeObject : MonoBehaviour {
	public float objectLifeTime = 1.0f;
	public Sprite aliveSprite;
	public Sprite deadSprite;
	public GameObject spawningFish;
	public Transform spawningFishParent;
	public Vector3 spawningFishOffset = new Vector3(0, 1, 0);
	public GameObject destroyableChildObject;
	public bool fadeOutObject;
	public GameObject lifeEndFXObject;
	public string soundGroup = string.Empty;
	public string soundLifetimeEnded = string.Empty;
	private float lifeTimer = 1.0f;
	private ParticleSystem[] lifeEndFXSystems;
	private SpriteRenderer spriteRenderer;
	private bool isAlive;
	/// <summary>
	/// Set once the end-of-life actions have run, so Update performs them a single time;
	/// InstantDestroy sets it to skip them entirely.
	/// </summary>
	private bool lifeOver;
	private bool showLifeTime = true;
	private HGNumberfont countdownLabel;
	private int countdownNumber;
	private bool lifeTimeObjectActive = true;

	private bool isFadingOut;
	private Color initialColor;
	private Color tempColor;
	
	void Awake () {
		spriteRenderer = GetComponent<SpriteRenderer>();
		if (spriteRenderer != null) {
			initialColor = spriteRenderer.color;
		}
		else {
			spriteRenderer = GetComponentInChildren<SpriteRenderer>();
			initialColor = spriteRenderer.color;
		}
		if (showLifeTime) {
			countdownLabel = GetComponentInChildren<HGNumberfont>();
		}
		// The cast truncates, so a lifetime of 2.7 shows 2.
		countdownNumber = (int)objectLifeTime;
		if (countdownLabel != null) {
			countdownLabel.SetLabel(countdownNumber.ToString(), false);
		}
	}

	public void SetLifeTime(float lifeTime) {
		objectLifeTime = lifeTime;
		lifeTimer = objectLifeTime;
		countdownNumber = (int)objectLifeTime;
		if (countdownLabel != null) {
			countdownLabel.SetLabel(countdownNumber.ToString(), false);
		}
	}

	void Start () {
		if (lifeEndFXObject != null) {
			GameObject lifeFX = (GameObject)Instantiate(lifeEndFXObject);
			lifeFX.transform.parent = gameObject.transform;
			lifeFX.transform.localScale = Vector3.one;
			// The effect sits at the fish offset's x and at half its height.
			lifeFX.transform.localPosition = new Vector3(spawningFishOffset.x, spawningFishOffset.y * 0.5f, 0);
			lifeEndFXSystems = lifeFX.GetComponentsInChildren<ParticleSystem>();
		}
		InitializeObject();
	}
	
	void OnEnable () {
		InitializeObject();
	}

	public bool GetIsAlive() {
		return isAlive;
	}

	public void InitializeObject() {
		isAlive = true;
		lifeOver = false;
		lifeTimer = objectLifeTime;
		showLifeTime = true;
		if (spriteRenderer != null) {
			spriteRenderer.sprite = aliveSprite;
			spriteRenderer.color = initialColor;
		}
		if (destroyableChildObject != null) {
			destroyableChildObject.SetActive(true);
		}
		countdownNumber = (int)objectLifeTime;
		if (countdownLabel != null) {
			countdownLabel.SetLabel(countdownNumber.ToString(), false);
		}
	}

	void Update () {
		if (lifeTimeObjectActive) {
			if (lifeTimer > 0) {
				lifeTimer -= Time.deltaTime;
				isAlive = true;
				lifeOver = false;
				// Each number is shown once the timer drops below it and is then decremented: with
				// a lifetime of 3 the label reads 3 from the first frame, 2 below two seconds and
				// 1 below one.
				if (countdownLabel != null && lifeTimer < countdownNumber) {
					countdownLabel.SetLabel(countdownNumber.ToString(), false);
					countdownNumber--;
				}
			}
			else {
				if (countdownLabel != null) {
					countdownLabel.SetLabel(string.Empty, false);
				}
				if (!lifeOver) {
					lifeOver = true;
					if (soundGroup != string.Empty && soundLifetimeEnded != string.Empty) {
						DarkTonic.MasterAudio.MasterAudio.PlaySound3DAtVector3(soundGroup, Camera.main.transform.position, 1f, null, 0f, soundLifetimeEnded);
					}
					if (lifeEndFXObject != null) {
						float longestLifeTime = 0;
						for (int i = 0; i < lifeEndFXSystems.Length; i++) {
							lifeEndFXSystems[i].Clear();
							lifeEndFXSystems[i].Play();
							// The despawn wait is the longest duration plus start lifetime among
							// the effect's particle systems, so all of them can finish.
							if (lifeEndFXSystems[i].duration + lifeEndFXSystems[i].startLifetime > longestLifeTime) {
								longestLifeTime = lifeEndFXSystems[i].duration + lifeEndFXSystems[i].startLifetime;
							}
						}
						StartCoroutine("DespawnItemAfterTime", longestLifeTime);
					}
					if (deadSprite != null && spriteRenderer != null) {
						spriteRenderer.sprite = deadSprite;
					}
					// Without an effect or a dead sprite the object vanishes at once; with only a
					// dead sprite it stays for three seconds.
					if (lifeEndFXObject == null && deadSprite == null) {
						gameObject.SetActive(false);
					}
					if (lifeEndFXObject == null && deadSprite != null) {
						StartCoroutine("DespawnItemAfterTime", 3f);
					}
					if (spawningFish != null) {
						GameObject spawnedFish = Instantiate(spawningFish, transform.position, Quaternion.identity) as GameObject;
						if (spawningFishParent != null) {
							spawnedFish.transform.parent = spawningFishParent;
							spawnedFish.transform.localPosition = new Vector3(spawningFishOffset.x, spawningFishOffset.y, Random.Range(0.1f, 0.25f));
						}
						FishController spawnedFishController = spawnedFish.GetComponent<FishController>();
						FishMovement spawnedFishMovement = spawnedFish.GetComponent<FishMovement>();
						spawnedFishController.behaviourDelay = 1f;
						spawnedFishMovement.UpdateLivingAreaWidth(ScreenInfo.screenWidth);
						spawnedFishMovement.UpdateLivingArea(spawnedFish.transform.position);
					}
				}
			}
		}
		else {
			if (countdownLabel != null && countdownLabel.label != string.Empty) {
				countdownLabel.SetLabel(string.Empty, false);
			}
		}
	}

	/// <summary>
	/// The destroyable child hides at once; after the wait only a still-alive object is finished,
	/// so a second pending call does nothing.
	/// </summary>
	private IEnumerator DespawnItemAfterTime(float time) {
		if (destroyableChildObject != null) {
			destroyableChildObject.SetActive(false);
		}
		yield return new WaitForSeconds(time);
		if (isAlive) {
			isAlive = false;		
			if (fadeOutObject && spriteRenderer != null) {
				StartCoroutine(FadeOutObject());
			}
			else {
				gameObject.SetActive(false);
			}
		}
	}

	/// <summary>
	/// Ends a running life without its sound, effect, sprite swap or fish, since lifeOver is set
	/// before Update reaches that branch; the object goes after four seconds.
	/// </summary>
	public void InstantDestroy() {
		if (isAlive && !lifeOver) {
			if (lifeTimer > 0) {
				lifeOver = true;
				lifeTimer = 0;
				StartCoroutine("DespawnItemAfterTime", 4f);
			}
		}
	}

	/// <summary>
	/// Passing false freezes the countdown, fades the object out unless a fade is already running,
	/// and hides the fish parent.
	/// </summary>
	public void SetObjectActive(bool isActive) {
		lifeTimeObjectActive = isActive;
		if (!isActive) {
			if (!isFadingOut && gameObject.activeSelf) {
				StartCoroutine(FadeOutObject());
			}
			if (spawningFishParent != null && spawningFishParent != gameObject) {
				spawningFishParent.gameObject.SetActive(false);
			}
		}
	}

	private IEnumerator FadeOutObject() {
		isFadingOut = true;
		tempColor = spriteRenderer.color;
		while (gameObject.activeSelf && tempColor.a > 0) {
			// Alpha falls by two per second, so a fully opaque sprite fades in half a second;
			// deactivating the object ends the loop early.
			tempColor.a -= Time.deltaTime * 2f;
			if (tempColor.a < 0) {
				tempColor.a = 0;
			}
			spriteRenderer.color = tempColor;
			yield return null;
		}
		isFadingOut = false;
		gameObject.SetActive(false);
	}
}
