/*
 * Decoy weapon that lures fish with a child FishAttractor. Start copies the inspector settings
 * into the attractor, using the damage radius as the closest approach and the countdown as the
 * effect duration. StartWeapon refreshes that duration and starts the wind-up and kiss sounds,
 * keeping their results. Explode zeroes the duration, releases the fish, stops both sounds and
 * then runs the base explosion.
 */
using UnityEngine;
using DarkTonic.MasterAudio;

public class SexyFishWeapon : DynamiteWeapon {

    [Header("Sounds")]
    [SerializeField]
    private string soundGroup;
    [SerializeField]
    private string soundWindUp;
    [SerializeField]
    private string soundKiss;

    private PlaySoundResult sfxWindUp;
    private PlaySoundResult sfxKisses;

    [Header("SEXY FISH VALUES")]
	[SerializeField]
	[Tooltip("Attract all Fish in this Radius. (Green Circle Gizmo)")]
    [Range(0, 15f)]
    private float attractionRadius = 2f;
    [SerializeField]
    private bool alwaysFearFish = true;
    [SerializeField]
    private bool updateFishPositions = true;

    [SerializeField]
    private float numberOfMaxAttractedFish = 10f;

    private FishAttractor fa;
    private SpriteRenderer[] srs;

	protected override void Start() {
		base.Start();
		fa = GetComponentInChildren<FishAttractor>();

        fa.attractionRadius = attractionRadius;
        fa.maxApproachDistance = areaDamageRadius;
        fa.updatePositions = updateFishPositions;
        fa.numberOfMaxAttractedFish = numberOfMaxAttractedFish;
        fa.fxDuration = detonationCountDown;

        instantFear = alwaysFearFish;
		srs = GetComponentsInChildren<SpriteRenderer>();
		// Offsets accumulate: +10 here, +20 on start and -20 on explode, leaving the sprites at
		// +10 on the Character layer after one cycle.
		UpdateSortingOrder("Character", 10);
	}

	//START WEAPON
	public override void StartWeapon(PlayerInputController.ThrowType type, bool startCountDown) {
		base.StartWeapon(PlayerInputController.ThrowType.HEAVY, startCountDown);

		UpdateSortingOrder("Fish", 20);

        sfxWindUp = MasterAudio.PlaySound3DAtVector3(soundGroup, myTransform.position, 1f, 1f, 0f, soundWindUp);
        sfxKisses = MasterAudio.PlaySound3DAtVector3(soundGroup, myTransform.position, 1f, 1f, 0f, soundKiss);

        fa.fxDuration = detonationCountDown;

    }

	//////////////////////////////////////////////////////////// 
	// EXPLOSION
	public override void Explode() {
        // Zeroed before the fish are released.
        fa.fxDuration = 0;
		fa.ReleaseFishes();

        // Each field stays null if StartWeapon never played its sound.
        if (sfxWindUp != null) {
            sfxWindUp.ActingVariation.Stop(false);
        }

        if (sfxKisses != null) {
            sfxKisses.ActingVariation.Stop(false);
        }

		base.Explode();
		UpdateSortingOrder("Character", -20);
	}

	/// <summary>
	/// Editor-only green sphere showing attractionRadius, the radius this script passes to the
	/// attractor.
	/// </summary>
	void OnDrawGizmosSelected() {
		Gizmos.color = Color.green;
		Gizmos.DrawWireSphere(transform.position, attractionRadius);
	}

	private void UpdateSortingOrder(string layerName, int indexInLayer) {
		for (int i = 0; i < srs.Length; i++) {
			srs[i].sortingLayerName = layerName;
			srs[i].sortingOrder += indexInLayer;
		}
	}
}
