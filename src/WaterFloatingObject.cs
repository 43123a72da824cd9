/*
 * Keeps a 2D rigidbody floating on a WaterManager's surface. Inside a water trigger, FixedUpdate
 * tilts the body to the water slope sampled at two horizontal offsets. It also pushes the body
 * toward the surface height minus offsetY, with a force proportional to the gap and limited by a
 * speed cap. Outside the trigger, it eases the rotation back to level. Movable objects sample the
 * water by world x on every step, while fixed ones use indices cached on entry or through
 * UpdateWaterManager.
 */
using UnityEngine;
using DarkTonic.MasterAudio;

    // attach as script the the top of a water stream collider and configure height offset
    
    public class WaterFloatingObject : MonoBehaviour
    {
		// water values
        public float offsetY;
        /// <summary>
        /// Horizontal offsets from the pivot where the water height is sampled for tilting; equal
        /// values turn tilting off.
        /// </summary>
        public float waterLinePosX1;
        public float waterLinePosX2;
        public bool canLeaveWaterManager;

		// set value in prefab or start method of class using it
        public bool rockingEnabled = true;
        public float waterApproximationFactor = 400.0f;

		// safety checks
        public float maxVelocityY = 5.0f;

		// colliders
        public bool colliderHandlingEnabled = true;
        public bool OutOfCollider { get { return outOfCollider; } }
        public bool ColliderHandlingEnabled { get { return colliderHandlingEnabled; } }

        public bool isMovable;

        private bool restoreAngle = true;
        /// <summary>
        /// Starts true, so nothing floats until a water trigger has been entered.
        /// </summary>
        private bool outOfCollider = true;

        // optional
        private float diffX; // precalculated diff between both points
        private WaterManager waterManager;
        private int waterMangerIndexPosCenter;
        private int waterMangerIndexPosX1;
        private int waterMangerIndexPosX2;

        // should only be updated when water mananger is refreshed
        private Transform myTransform;
        private Rigidbody2D myRigidbody2D;

        // Use this for initialization
        void Awake()
        {
            myTransform = this.transform;

            myRigidbody2D = GetComponent<Rigidbody2D>();
            
            diffX = Mathf.Abs(waterLinePosX1 - waterLinePosX2);
        }
        
        void OnTriggerEnter2D(Collider2D other)        
        {
            if (colliderHandlingEnabled && other.CompareTag("WaterAreaCollider"))
            {
                outOfCollider = false;
                if (myRigidbody2D)
                {
                    // Zero gravity leaves the height to the buoyancy force in FixedUpdate; leaving
                    // the trigger does not restore it in this class.
                    myRigidbody2D.gravityScale = 0;
                }
                waterManager = other.GetComponent<WaterManager>();
                UpdateWaterPosIndex();
            }
        }

        void OnTriggerExit2D(Collider2D other)
        {
            if (colliderHandlingEnabled && other.CompareTag("WaterAreaCollider"))
            {
                outOfCollider = true;
            }
        }

        /// <summary>
        /// Requires a Rigidbody2D on the object whenever rocking or buoyancy runs.
        /// </summary>
        void FixedUpdate()
        {
            if (outOfCollider)
            {
                if (restoreAngle && rockingEnabled)
                {
                    Vector3 rot = myTransform.rotation.eulerAngles;
                    if (rot.z != 0.0f)
                    {
                        rot.z = 0.0f;
                        float newAngle = Quaternion.Lerp(myTransform.rotation, Quaternion.Euler(rot), Time.fixedDeltaTime * 2f).eulerAngles.z;
                        // MoveRotation takes degrees; a lerp factor of 2 × fixedDeltaTime eases
                        // the tilt back toward level over many steps.
                        myRigidbody2D.MoveRotation(newAngle);
                    }
                }
            }
            else
            {
                if (rockingEnabled)
                {
                    // change rotation to water direction
                    if (waterLinePosX1 != waterLinePosX2)
                    {
                        // update current waterline points before every rotstion test
                        float waterY1 = 0.0f;
                        float waterY2 = 0.0f;
                        float diffY = 0.0f;

                        if(isMovable)
                        {
                            float waterPosX1 = myTransform.position.x + waterLinePosX1;
                            float waterPosX2 = myTransform.position.x + waterLinePosX2;
                            
                            // Movable objects sample at their current x on every step, so the
                            // slope follows them as they drift.
                            waterY1 = waterManager.GetCurrentWaterY(waterPosX1);
                            waterY2 = waterManager.GetCurrentWaterY(waterPosX2);
                            diffY = waterY1 - waterY2;
                        }
                        else
                        {
                            waterY1 = waterManager.GetCurrentWaterYByIndex(waterMangerIndexPosX1);
                            waterY2 = waterManager.GetCurrentWaterYByIndex(waterMangerIndexPosX2);
                            diffY = waterY1 - waterY2;

                        }

                        // With offsets -1 and 1, diffX is 2; water at 0.5 on the left and 0 on the
                        // right gives atan2(0.5, 2) ≈ 14°, so the target z rotation is about -14°.
                        float newAngle = Mathf.Rad2Deg * Mathf.Atan2(diffY, diffX);

                        // change rotation
                        Vector3 rot = myTransform.rotation.eulerAngles;
                        rot.z = -newAngle;
                        
                        // At the default fixedDeltaTime of 0.02 the factor is 0.2, so each step
                        // covers about a fifth of the remaining angle.
                        float newRotZ = Quaternion.Lerp(myTransform.rotation, Quaternion.Euler(rot), Time.fixedDeltaTime * 10f).eulerAngles.z;
                        myRigidbody2D.MoveRotation(newRotZ);
                    }
                }

                // stabilize water values
                Vector2 waterPoint = myTransform.position;
                if (isMovable)
                {
                    waterPoint.y = waterManager.GetCurrentWaterY(waterPoint.x) - offsetY;
                }
                else
                {
                    waterPoint.y = waterManager.GetCurrentWaterYByIndex(waterMangerIndexPosCenter) - offsetY;
                }
				
				float diff = waterPoint.y - myTransform.position.y;
                // Spring toward the target height: with the surface at 1.0 and offsetY 0.3, the
                // target is 0.7, so a body at 0.5 has a gap of 0.2 and gets 0.2 × 400 = 80 upward.
                Vector2 forceY = Vector2.up * diff * waterApproximationFactor;

                if (diff > 0)
                {
                    // Force is added only while the speed toward the target is below maxVelocityY,
                    // which caps how fast the body is pulled in either direction.
                    if (myRigidbody2D.velocity.y < maxVelocityY)
                    {
                        myRigidbody2D.AddForce(forceY);
                    }
                }
                else if (diff < 0)
                {
                    if (myRigidbody2D.velocity.y > -maxVelocityY)
                    {
                        myRigidbody2D.AddForce(forceY);
                    }
                }
            }
        }

        /// <summary>
        /// Use this instead of setting the fields directly, so diffX stays in step with the two
        /// points.
        /// </summary>
        public void UpdateFloatingValues(float fPoint1, float fPoint2, float fOffsetY)
        {
            waterLinePosX1 = fPoint1;
            waterLinePosX2 = fPoint2;
            offsetY = fOffsetY;
            diffX = Mathf.Abs(waterLinePosX1 - waterLinePosX2);
        }

        public void UpdateWaterManager()
        {
            // Looks up the manager from the current x instead of from a trigger, then refreshes
            // the cached indices.
            waterManager = WaterManager.GetWaterManagerByPosX(myTransform.position.x);
            UpdateWaterPosIndex();

        }

        private void UpdateWaterPosIndex()
        {
            // Only fixed objects use cached indices, and these are taken at the current position,
            // so they go stale if such an object moves without this being called again.
            if (!isMovable)
            {
                if (waterManager)
                {
                    waterMangerIndexPosCenter = waterManager.FindIndexByPosX(myTransform.position.x);
                    if(waterLinePosX1 != waterLinePosX2)
                    {
                        waterMangerIndexPosX1 = waterManager.FindIndexByPosX(myTransform.position.x + waterLinePosX1);
                        waterMangerIndexPosX2 = waterManager.FindIndexByPosX(myTransform.position.x + waterLinePosX2);
                    }
                }
            }
        }

        void OnDrawGizmosSelected()
        {
            Gizmos.color = Color.black;
            // At rest the pivot sits offsetY below the surface, so these markers show where the
            // waterline should meet the object.
            Gizmos.DrawSphere(new Vector3(waterLinePosX1, offsetY, 0) + this.transform.position, 0.1f);
            Gizmos.DrawSphere(new Vector3(waterLinePosX2, offsetY, 0) + this.transform.position, 0.1f);
        }
    }
