/*
 * Adds Renderer.IsVisibleFrom: true when the renderer's world bounds intersect the camera's
 * frustum, occlusion ignored.
 */
using UnityEngine;

public static class RendererExtensions
{
    public static bool IsVisibleFrom(this Renderer renderer, Camera camera)
    {
        Plane[] planes = GeometryUtility.CalculateFrustumPlanes(camera);

        return GeometryUtility.TestPlanesAABB(planes, renderer.bounds);
    }
}
