/*
 * Spins and pulses a shine sprite. Start stores the authored scale as the maximum and collapses
 * the object to zero. SetAnimationStarted(true) rotates it and pulses each axis between a growing
 * floor and full size. SetAnimationStarted(false) shrinks the pulse and the floor to zero. Nothing
 * happens before the first SetAnimationStarted call, which sets animationIsActive for good.
 */
using UnityEngine;

public class ShineEffectAnimation : MonoBehaviour 
{
    public float rotationSpeed = 100f;
    public float scaleSpeedX = 3.0f;
    public float scaleSpeedY = 3.0f;
    public float minScale;

    bool animationHasStarted = false;
    bool animationIsActive = false;
    Vector3 objectMaxScale;
    float currentScaleX;
    float currentScaleY;
    float currentMinScale;

    public void SetAnimationStarted(bool hasStarted)
    {
        animationHasStarted = hasStarted;
        animationIsActive = true;
    }

	// Use this for initialization
	void Start () 
    {
        objectMaxScale = transform.localScale;
        transform.localScale = Vector3.zero;
	}
	
	// Update is called once per frame
	void Update () 
    {
        if (animationIsActive)
        {
            if (animationHasStarted)
            {
                transform.Rotate(Vector3.back * Time.deltaTime * rotationSpeed);
                // |sin| runs 0..1 with period pi/speed, about 1.05 s at speed 3.
                // timeSinceLevelLoad keeps every instance in phase.
                currentScaleX = Mathf.Abs(Mathf.Sin(Time.timeSinceLevelLoad * scaleSpeedX));
                currentScaleY = Mathf.Abs(Mathf.Sin(Time.timeSinceLevelLoad * scaleSpeedY));
                // The floor grows at scaleSpeedX per second and can pass minScale by up to one
                // frame's step.
                if (currentMinScale < minScale)
                {
                    currentMinScale += Time.deltaTime * scaleSpeedX;
                }
            }
            else
            {
                // Winding down, each factor shrinks at its own speed until pinned at 0.
                if (currentScaleX > 0)
                {
                    currentScaleX -= Time.deltaTime * scaleSpeedX;
                }
                else
                {
                    currentScaleX = 0;
                }

                if (currentScaleY > 0)
                {
                    currentScaleY -= Time.deltaTime * scaleSpeedY;
                }
                else
                {
                    currentScaleY = 0;
                }

                if(currentMinScale > 0)
                {
                    currentMinScale -= Time.deltaTime * scaleSpeedX;
                }
                else
                {
                    currentMinScale = 0;
                }
            }
            // Lerps from floor to full: max 2, floor 0.5 and pulse 0.4 give 0.8 + 0.6 = 1.4. z is
            // forced to 1.
            transform.localScale = new Vector3(currentScaleX * objectMaxScale.x + (1f - currentScaleX) * objectMaxScale.x * currentMinScale,
                                               currentScaleY * objectMaxScale.y + (1f - currentScaleY) * objectMaxScale.y * currentMinScale,
                                               1);
        }
	}
}
