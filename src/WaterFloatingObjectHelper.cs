/*
 * Switches an object between falling and floating at a water trigger. Entering while moving down
 * enables its WaterFloatingObject and removes gravity; leaving while moving up disables it and
 * restores a gravity scale of 1.
 */
using UnityEngine;
using DarkTonic.MasterAudio;

public class WaterFloatingObjectHelper : MonoBehaviour
{
    private bool floatingEnabled = false;
    private WaterFloatingObject waterFloatingObject;

    void Start()
    {
        waterFloatingObject = this.GetComponent<WaterFloatingObject>();
    }

    void OnTriggerEnter2D(Collider2D other)
    {
        if (other.CompareTag("WaterAreaCollider"))        
        {
            if (this.GetComponent<Rigidbody2D>().velocity.y < 0.0f)
            {
                // Caps downward speed on entry: a body falling at -9 is set to -6, and its x speed
                // is kept.
                if (this.GetComponent<Rigidbody2D>().velocity.y < -6.0f)
                {
                    this.GetComponent<Rigidbody2D>().velocity = new Vector2(this.GetComponent<Rigidbody2D>().velocity.x, -6.0f);
                }
                
                waterFloatingObject.enabled = true;
                floatingEnabled = true;
                this.GetComponent<Rigidbody2D>().gravityScale = 0;
            }
        }
    }

    void OnTriggerExit2D(Collider2D other)
    {
        if (other.CompareTag("WaterAreaCollider"))
        {
            if (this.GetComponent<Rigidbody2D>().velocity.y > 0.0f)
            {
                waterFloatingObject.enabled = false;
                this.GetComponent<Rigidbody2D>().gravityScale = 1;
            }
        }
    }
}
