/*
 * Arcade car control driven by the arrow keys alone. Each step the front wheel colliders are reset
 * to the body's orientation and turned a little further. When both front wheels are grounded, the
 * body is turned, pushed forward below maxSpeed, and has part of its sideways velocity removed.
 * The dir vector is built from the input axes or the accelerometer.
 */
using System;
using UnityEngine;

[Serializable]
public class PhCarControllerArcade : MonoBehaviour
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

    public PhCarControllerArcade()
	{
        this.simulateAccelerometer = true;
        this.frontFactor = 0.13f;
    }

    public virtual void Start()
    {
        iPhoneSettings.screenOrientation = iPhoneScreenOrientation.LandscapeLeft;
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

        float angleToTurn = TURN_DIRECTION * maxAngle;
        
        // The wheels are reset to the body's orientation before turning, so the wheel offset never
        // builds up beyond one step's 30 * direction * deltaTime.
        frontLeftMotor.transform.rotation = rb.transform.rotation;
        frontRightMotor.transform.rotation = rb.transform.rotation;
        
        frontLeftMotor.transform.RotateAroundLocal(Vector3.up, 30.0f * TURN_DIRECTION * Time.deltaTime);
        frontRightMotor.transform.RotateAroundLocal(Vector3.up, 30.0f * TURN_DIRECTION * Time.deltaTime);

        bool grounded = false;
        
		grounded = frontLeftMotor.GetGroundHit(out hitInformation);
		bool groundedRight = frontRightMotor.GetGroundHit(out hitInformation);
        // Steering and drive need both front wheels on the ground. hitInformation is overwritten
        // by the second check and keeps the right wheel's hit.
        if(grounded)
        {
            if(groundedRight)
            {
                // Direccion
				rb.transform.RotateAroundLocal(Vector3.up, angleToTurn * Time.deltaTime);
				
				// The same rotation is applied twice, so the body turns by 2 * maxAngle *
				// deltaTime per step, and the time scaling makes the rate per second rather than
				// per step.
				rb.transform.RotateAroundLocal(Vector3.up, angleToTurn * Time.deltaTime);
                // The forward push is applied only under maxSpeed; above that the car keeps its
                // speed without being pushed further.
                if (rb.velocity.magnitude < maxSpeed)
			        rb.AddRelativeForce(Vector3.forward * forwardForce * Time.deltaTime);
			    
	            // Anti derrapaje
		        rb.velocity = rb.velocity - (Vector3.Dot(rb.velocity, rb.transform.right) * frontFactor * rb.transform.right);
            }
        }
    }
}
