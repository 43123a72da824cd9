/*
 * Gives a world-space attach position, this object's position plus a serialized offset, and shows
 * that point as a small red sphere in the editor.
 */
using UnityEngine;

public class PlayerAttachmentPoint : MonoBehaviour
{
	[SerializeField]
	private Vector3 offset;

	// Public Class Methods

	public Vector3 GetPosition()
	{
		return transform.position + offset;
	}

	public Vector3 GetOffset()
	{
		return offset;
	}

	// Editor Methods

	private void OnDrawGizmosSelected()
	{
		Gizmos.color = Color.red;
		// The gizmo drops the offset's z component.
		Gizmos.DrawSphere( new Vector3( offset.x, offset.y, 0f ) + transform.position, 0.1f );
	}
}
