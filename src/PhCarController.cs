/*
 * Steers a rigidbody car directly. The turn direction comes from the arrow keys, or from which
 * half of the screen the first touch is on. When both front wheel colliders touch the ground, the
 * body is rotated, pushed forward below maxSpeed, and stripped of part of its sideways velocity.
 * Both ground checks write into hitInformation, so it ends up holding the right wheel's hit.
 */
using System;
using UnityEngine;

[Serializable]
public class PhCarController : MonoBehaviour
{
    public bool simulateAccelerometer;
    public Rigidbody rb;
    public WheelCollider frontLeftMotor;
    public WheelCollider frontRightMotor;
    public float torque;
    public float maxAngle;
    public float forwardForce;
    public float maxSpeed;
    public float frontFactor;
    public float forwardFactor;

    // - VAR: last collision hit info
    public WheelHit hitInformation;

    public PhCarController()
	{
        this.simulateAccelerometer = true;
        this.frontFactor = 0.13f;
    }

    public virtual void Start()
    {
	}
	
	public virtual void FixedUpdate()
    {
        Vector3 dir = Vector3.zero;

        if (simulateAccelerometer)
        {
            dir.x = Input.GetAxis("Horizontal");
            dir.z = Input.GetAxis("Vertical");
        }
        else
        {
            dir.x = -Input.acceleration.y;
            dir.z = Input.acceleration.x;
        }
        
        float TURN_DIRECTION = 0;
        
        if (Input.GetKey(KeyCode.RightArrow))
            TURN_DIRECTION = 1.0f;
        else if (Input.GetKey(KeyCode.LeftArrow))
            TURN_DIRECTION = -1.0f;
        // A held touch overrides the keys. On a 1280-pixel-wide screen, a touch at x = 800 gives
        // 0.625, which steers right, and x = 640 gives 0.5, which steers left.
        if (Input.touchCount > 0)
        {
            Touch theTouch = Input.GetTouch(0);
            if (theTouch.phase == TouchPhase.Began || theTouch.phase == TouchPhase.Moved || theTouch.phase == TouchPhase.Stationary)
            {
                float relativex = theTouch.position.x / Screen.width;
                if (relativex > 0.5f)
                    TURN_DIRECTION = 1.0f;
                else
                    TURN_DIRECTION = -1.0f;
            }
        }

        float angleToTurn = TURN_DIRECTION * maxAngle;
        
        bool grounded = false;
		grounded = frontLeftMotor.GetGroundHit(out hitInformation);
		bool groundedRight = frontRightMotor.GetGroundHit(out hitInformation);
        
        // Driving happens only when both front wheels are grounded, so the car cannot turn or
        // accelerate while airborne or on one wheel.
        if(grounded)
		{
            if(groundedRight)
			{
				// The rotation is maxAngle degrees per physics step and is not scaled by time, so
				// the turn rate depends on the fixed timestep.
				rb.transform.RotateAround(rb.transform.position, rb.transform.up, angleToTurn);
				// Inside FixedUpdate, Time.deltaTime returns the fixed step, so the push per step
				// scales with that step.
				if (rb.velocity.magnitude < maxSpeed)
					rb.AddRelativeForce(Vector3.forward * forwardForce * Time.deltaTime);
				
				// Anti derrapaje
				rb.velocity = rb.velocity - (Vector3.Dot(rb.velocity, rb.transform.right) * frontFactor * rb.transform.right);
				
			}
		}
	}
}
