/*
 * Empty marker component whose scene instances OpponentPreview collects as waypoints.
 */
using UnityEngine;

public class OpponentWaypoint : MonoBehaviour {

}
