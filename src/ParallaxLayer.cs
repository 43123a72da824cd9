/*
 * Per-camera parallax settings: the camera, its cached transform and a per-axis movement scale.
 */
using System;
using UnityEngine;




[Serializable]
public class ParallaxLayer
{
    public Camera camera;

    [NonSerialized]
    [HideInInspector]
    public Transform transform;
    public Vector3 speed = new Vector3(1f, 1f, 1f);
}
