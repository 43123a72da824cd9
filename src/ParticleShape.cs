/*
 * Holds one editable width value and has no behaviour of its own.
 */
using UnityEngine;

public class ParticleShape : MonoBehaviour {

	public float width = 5;
}
