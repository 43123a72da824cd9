using UnityEngine;

public static class Rigidbody2DExtension 
{
    public static void AddExplosionForce(this Rigidbody2D body, float explosionForce, Vector3 explosionPosition, float explosionRadius)
    {
        Vector3 dir = (body.transform.position - explosionPosition);
        // Falls off linearly: half the radius gives half the force. Past the radius the factor
        // stays at zero.
        float wearoff = Mathf.Max(0.0f, 1.0f - ( dir.magnitude / explosionRadius));
        body.AddForce(dir.normalized * explosionForce * wearoff);
    }
}
