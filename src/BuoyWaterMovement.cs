/*
 * Bobs and rocks an object in local space. Update lerps position and rotation toward targets
 * chosen by OnStartMove and OnStartRotate, each on its own timer, and picks new targets when a
 * timer runs out. Awake sets up only the motions whose time and amplitude are nonzero, and objects
 * with a Renderer update only while visible.
 */
using UnityEngine;
using DarkTonic.MasterAudio;

public class BuoyWaterMovement : MonoBehaviour
{
    [SerializeField]
    private Vector3 maxRotation = new Vector3(0, 0, 5.0f);

    [SerializeField]
    private Vector3 maxMovementUpDown = new Vector3(0.0f, 0.2f, 0.0f);
    [SerializeField]
    private float rotationTime = 2.0f;
    [SerializeField]
    private float movementTime = 2.0f;
    
    private float rotateTimer = 0;
    private float moveTimer = 0;
    private float startClipValueY = 0.0f;

    private bool moveLeft = false;
    private bool moveUp = true;

    private Quaternion startRotation;
    private Quaternion endRotation;

    private Vector3 startMovement;
    private Vector3 endMovement;

    private bool hasMovement;
    private bool hasRotation;

    void Awake()
    {
		// A zero time would make the lerp factor in Update divide by zero, so a motion is skipped
		// unless its time is positive and its amplitude nonzero.
		hasMovement = movementTime > 0.0f && maxMovementUpDown != Vector3.zero;
		hasRotation = rotationTime > 0.0f && maxRotation != Vector3.zero;

        if (hasMovement)
        {
            OnStartMove();
            moveTimer = 0;
        }
        
        if (hasRotation)
        {
            moveLeft = Random.Range(0, 2) == 0;
            OnStartRotate();
            rotateTimer = 0;
        }

        if (this.GetComponent<Renderer>() != null)
        {
            // Starts disabled; OnBecameVisible and OnBecameInvisible then switch Update on and off
            // with the renderer's visibility.
            this.enabled = false;
        }
    }
    
    void Update()
    {
        if (hasMovement)
        {
            moveTimer += Time.deltaTime;
            float lerpFaktor = moveTimer / movementTime;

            this.transform.localPosition = Vector3.Lerp(startMovement, endMovement, lerpFaktor);

            if (moveTimer >= movementTime)
            {
                OnStartMove();
            }
        }

        if (hasRotation)
        {
            rotateTimer += Time.deltaTime;
            float lerpFaktor = rotateTimer / rotationTime;
            this.transform.localRotation = Quaternion.Lerp(startRotation, endRotation, lerpFaktor);


            if (rotateTimer >= rotationTime)
            {
                OnStartRotate();
            }
        }
    }

    void OnStartRotate()
    {
        moveLeft = !moveLeft;
        startRotation = this.transform.localRotation;

        if(moveLeft)
        {
            // Targets are absolute angles, so after the first leg the object swings between
            // +maxRotation and -maxRotation.
            endRotation = Quaternion.Euler(maxRotation);
        }
        else
        {
            endRotation = Quaternion.Euler(-maxRotation);
        }
        
        rotateTimer -= rotationTime;
    }

    void OnStartMove()
    {
        // moveUp starts true, so the first leg goes down: with an offset of (0, 0.2, 0) from y =
        // 1, the object moves to 0.8, then back to 1, and so on.
        moveUp = !moveUp;
        startMovement = this.transform.localPosition;

        if(moveUp)
        {
            endMovement = startMovement + maxMovementUpDown;
        }
        else
        {
            endMovement = startMovement - maxMovementUpDown;
        }
        
        // Keeps the overshoot: with movementTime 2 and the timer at 2.05, the next leg starts at
        // 0.05.
        moveTimer -= movementTime;
    }

    void OnBecameVisible()
    {
        this.enabled = true;
    }

    void OnBecameInvisible()
    {
        this.enabled = false;
    }
}
