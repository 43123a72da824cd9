/*
 * Fullscreen photo effect built on FullscreenFXHandler. Start plays an impact sound and scans
 * nearby fish for a bass, nice guy or salmon to store in subject. Each polaroid frame gets a
 * distinct random sprite, drawn without replacement from polaroidPool, and is then hidden. Update
 * reveals the frames one at a time on a schedule spread across the remaining duration.
 */
using UnityEngine;
using System.Collections.Generic;
using DarkTonic.MasterAudio;

public class FullscreenFXCamera : FullscreenFXHandler {

	[SerializeField]
	private GameObject[] polaroids;

	[SerializeField]
	private SpriteRenderer[] polaroidImages;

	[SerializeField]
	private Sprite[] polaroidPool;

	[SerializeField]
	private Sprite polaroidBass;
	[SerializeField]
	private Sprite polaroidNiceguy;
	[SerializeField]
	private Sprite polaroidSalmon;

	public FishController.FishID subject;

	private bool[] showPolaroid;

	[Header("Sounds")]
	[SerializeField]
	private string soundGroup;
	[SerializeField]
	private string soundImpact;

	private float timer = 0f;

	private List<Sprite> polaroidList;


	protected override void Start(){

		base.Start ();

		if (soundGroup != string.Empty && soundImpact != string.Empty) {
			MasterAudio.PlaySound3DAtVector3 (soundGroup, Camera.main.transform.position, 1f, 1f, 0f, soundImpact);
		}

		if(polaroids != null){
			showPolaroid = new bool[polaroids.Length];
		}

		//create random polaroid set, to avoid two polaroids of the same picture
		polaroidList = new List<Sprite> ();
		for (int i = 0; i < polaroidPool.Length; i++) {
			polaroidList.Add (polaroidPool[i]);
		}

		//get fishtype
		int m = 1 << LayerMask.NameToLayer ("Fish");
		bool found = false;
		Collider2D[] fx = Physics2D.OverlapCircleAll(transform.position, 3f, m);
		for (int i = 0; i < fx.Length; i++) {
			if (!found) {
				if (fx [i].CompareTag ("Fish")) {
					// subject is overwritten by every Fish-tagged collider checked, so if none of
					// the three IDs matches it keeps the last one seen.
					subject = fx [i].GetComponentInParent<FishController> ().fishID;
					switch (subject) {
						case FishController.FishID.BASS:
							found = true;
							break;
						case FishController.FishID.NICE_GUY:
							found = true;
							break;
						case FishController.FishID.SALMON:
							found = true;
							break;
					}

					if(found){
						break;
					}
				}
			}
		}

		for (int i = 0; i < showPolaroid.Length; i++) {
			showPolaroid [i] = false;
			SpriteRenderer s = polaroids [i].GetComponent<SpriteRenderer> ();

			//picture
			int n = Random.Range (0, polaroidList.Count);
			polaroidImages [i].sprite = polaroidList[n];
			//remove polaroid from drawing pool
			polaroidList.RemoveAt (n);

			polaroids[i].SetActive(false);
		}
	}

	protected override void Update(){

		base.Update ();

		timer += deltaTime;

		if (polaroids != null) {
			for (int i = 0; i < showPolaroid.Length; i++) {
				// duration shrinks each frame in the base class, so the thresholds move too. Frame
				// 0 appears on the first Update, and later frames appear as timer catches up.
				if (timer > (duration / showPolaroid.Length) * i && !showPolaroid [i]) {
					showPolaroid [i] = true;
					polaroids[i].SetActive(true);
				}
			}
				
		}
	}
}
