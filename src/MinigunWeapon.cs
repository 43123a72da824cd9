/*
 * Minigun on GunWeapon. Starting it forces a heavy throw, locks the body's rotation, moves the
 * sprites to the Water layer and zeroes the tripod angle. Exploding resets the gun and moves the
 * sprites back to Character.
 */
using UnityEngine;

public class MinigunWeapon : GunWeapon {

    [SerializeField]
    MGHandler gun;
    SpriteRenderer[] srs;

    protected override void Start() {
        base.Start();
        // Collected after base.Start; StartWeapon and Explode both read this array, so they depend
        // on Start having run.
        srs = GetComponentsInChildren<SpriteRenderer>();
    }

    //START WEAPON
    public override void StartWeapon(PlayerInputController.ThrowType type, bool startCountDown) {
        base.StartWeapon(PlayerInputController.ThrowType.HEAVY, startCountDown);
        myRigidbody.fixedAngle = true;
        UpdateSortingOrder("Water", 20);
        gun.SetTripodAngle(0);
    }

    private void UpdateSortingOrder(string layerName, int indexInLayer) {
        for (int i = 0; i < srs.Length; i++) {
            srs[i].sortingLayerName = layerName;
        }
    }

    //EXPLODE
    public override void Explode() {
        base.Explode();
        gun.ResetGun();
        UpdateSortingOrder("Character", -20);
    }
}
