/*
 * Throws a dynamite preview that sinks, fades and explodes, then resets for the next throw. Start
 * saves the rigidbody's velocity and gravity, turns gravity off, hides the sprite and creates the
 * splash and explosion effects as children. Throw restores gravity, adds spin and force, and sets
 * isActive. Once the object drops below startY, Update starts a single dive and counts the timer
 * down underwater. When the timer runs out it calls Explode, which plays the explosion and resets
 * everything.
 */
using UnityEngine;

public class PreviewDynamite : MonoBehaviour
{
    [SerializeField]
    private float timer = 2.0f;

    [SerializeField]
    private float throwPower = 250;

    [SerializeField]
    private GameObject splash;

    [SerializeField]
    private GameObject explosion;

    [SerializeField]
    private GameObject container;

    private bool underWater = false;

    public bool isActive { get; private set; }

    /// <summary>
    /// Height below which Update starts the dive.
    /// </summary>
    public float startY = 0.0f;

    private SpriteRenderer sr = null;
    private float timerCurrent = 0.0f;

    private GameObject dynamitePreview = null;
    private Rigidbody2D myRigidbody = null;

    private Vector2 myVelocity = Vector2.zero;
    private float myGravity = 0.0f;

    private Transform myTransform = null;

    private GameObject explosionObject = null;
    private ParticleSystem explosionSystems = null;

    private GameObject splashObject = null;
    private ParticleSystem splashSystems = null;
    void Awake()
    {
        isActive = false;
    }

    void Start()
    {
        container = GameObject.Find("ObjectContainer");

        sr = GetComponentInChildren<SpriteRenderer>();

        // The countdown is refilled from timer here and in ResetDynamite, so timer is the delay
        // between the dive and the explosion.
        timerCurrent = timer;
        myTransform = transform;

        dynamitePreview = sr.gameObject;
        myRigidbody = GetComponent<Rigidbody2D>();

        // Velocity and gravity are saved before gravity is zeroed, so Throw and ResetDynamite can
        // restore them.
        myVelocity = myRigidbody.velocity;
        myGravity = myRigidbody.gravityScale;

        myRigidbody.gravityScale = 0.0f;

        dynamitePreview.SetActive(false);

        // The effects are created once and reused; each play moves them instead of creating new
        // ones.
        explosionObject = (GameObject)Instantiate(explosion, myTransform.position + (Vector3.back * 4.0f), Quaternion.Euler(Vector3.right * -90));
        explosionObject.transform.parent = myTransform;
        explosionObject.transform.localScale = transform.localScale;
        explosionSystems = explosionObject.GetComponent<ParticleSystem>();

        splashObject = (GameObject)Instantiate(splash);
        splashObject.transform.parent = myTransform;
        splashObject.transform.localScale = transform.localScale;
        splashSystems = splashObject.GetComponent<ParticleSystem>();
    }

    void Update()
    {
        if (!isActive)
            return;

        // Dive is called on every frame spent below startY but acts only on the first call,
        // guarded by underWater.
        if (myTransform.position.y < startY)
        {
            Dive();
        }

        if (underWater)
        {
            timerCurrent -= Time.deltaTime;

            if (timerCurrent <= 0)
            {
                explosionObject.transform.parent = myTransform; 
                Explode();
            }

            float alpha = sr.color.a;
            // Alpha drops by 0.5 per second after Dive has halved it: starting from 1, it is 0.5
            // at the dive and 0 one second later.
            alpha -= Time.deltaTime * 0.5f;
            sr.color = new Color(sr.color.r, sr.color.g, sr.color.b, alpha);
        }
    }

    public void Throw(float tp)
    {
        dynamitePreview.SetActive(true);
        myRigidbody.gravityScale = myGravity;
        
        var sign = Mathf.Sign(tp);

        myRigidbody.angularVelocity = 250f * sign;
        // Example: tp −250 gives force (−200, 250) and spin −250; the sign sets the direction,
        // while the upward part stays positive.
        myRigidbody.AddForce(new Vector2(0.8f, 0) * tp + (Vector2.up * Mathf.Abs(tp)));

        isActive = true;
    }

    private void Dive()
    {
        if (!underWater)
        {
            underWater = true;
          
            sr.color = new Color(sr.color.r, sr.color.g, sr.color.b, sr.color.a * 0.5f);

            if (splash != null)
            {
                splashObject.transform.position = myTransform.position;
                splashObject.transform.rotation = Quaternion.Euler(Vector3.right * -90);

                if (container != null)
                {
                    // Moving the splash under the container leaves it in place when the dynamite
                    // resets to the origin.
                    splashObject.transform.parent = container.transform;
                }

                splashSystems.Stop();
                splashSystems.Play();
            }

            myRigidbody.velocity = Vector2.zero;
            // Clearing the velocity and lowering gravity to 0.2 makes the dynamite sink slowly
            // instead of keeping its throw speed.
            myRigidbody.gravityScale = 0.2f;
        }
    }

    private void Explode()
    {
        // Without a container no explosion plays, but the dynamite still resets.
        if (container != null)
        {
            CreateExplosion();
        }

        ResetDynamite();
    }

    private void CreateExplosion()
    {
        if (explosion != null)
        {
            explosionObject.transform.position = myTransform.position;
            explosionObject.transform.rotation = Quaternion.Euler(Vector3.right * -90);

            if (container != null)
            {
                explosionObject.transform.parent = container.transform;
            }

            explosionSystems.Stop();
            explosionSystems.Play();
        }
    }

    private void ResetDynamite()
    {
        timerCurrent = timer;

        myRigidbody.velocity = myVelocity;
        myRigidbody.gravityScale = 0.0f;
        myRigidbody.angularVelocity = 0.0f;

        myTransform.position = Vector3.zero;

        underWater = false;

        sr.color = Color.white;
        myTransform.localScale = Vector3.one;

        dynamitePreview.SetActive(false);

        // With isActive false, Update does nothing until Throw is called again.
        isActive = false;       
    }
}
