/*
 * Four-wheel arcade physics. Wheel contact points are estimated by raycast, the rigidbody's centre
 * of mass is set to their average, and drive, steering and anti-skid forces are applied depending
 * on which wheels touch the ground. Bumper wheel colliders are disabled during any step in which
 * one of them is grounded, which also suppresses drive and anti-skid. Each step ends by placing
 * the bumper transforms on the estimated wheel points.
 */
using System;
using UnityEngine;

[Serializable]
public class PhCarControllerArcade40 : MonoBehaviour
{
    public bool simulateAccelerometer;
    public Rigidbody rb;
    public WheelCollider frontLeftMotor;
    public WheelCollider frontRightMotor;
    public WheelCollider rearLeftMotor;
    public WheelCollider rearRightMotor;
    public float torque;
    public float maxAngle;
    public float forwardForce;
    public float maxSpeed;
    public float frontFactor;
    public float forwardFactor;
    public Transform centerOfMass;
    public Transform bumpersFL;
    public Transform bumpersFR;
    public Transform bumpersRL;
    public Transform bumpersRR;
    public WheelCollider[] allBumpers;
    public GameObject[] collBumpers;

    // - VAR: last collision hit info
    public WheelHit hitInformation;

    public PhCarControllerArcade40()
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
        float TURN_DIRECTION = 0;
        
        if (Input.GetKey(KeyCode.RightArrow))
            TURN_DIRECTION = 1.0f;
        else if (Input.GetKey(KeyCode.LeftArrow))
            TURN_DIRECTION = -1.0f;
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
        
        frontLeftMotor.transform.rotation = rb.transform.rotation;
        frontRightMotor.transform.rotation = rb.transform.rotation;
        
        
        Vector3 wheelFL = wheelPosition(frontLeftMotor);
        Vector3 wheelFR = wheelPosition(frontRightMotor);
        Vector3 wheelRL = wheelPosition(rearLeftMotor);
        Vector3 wheelRR = wheelPosition(rearRightMotor);
        
        // Center of mass
        centerOfMass.position = ((wheelRL + wheelRR) * 0.5f + (wheelFL + wheelFR) * 0.5f) * 0.5f;
        
        rb.centerOfMass = rb.transform.InverseTransformPoint(centerOfMass.position);
        bool grounded = frontLeftMotor.isGrounded && frontRightMotor.isGrounded && rearLeftMotor.isGrounded && rearRightMotor.isGrounded;
        
                
        bool groundCollider = false;
        // If any bumper collider is grounded, all of them are disabled for this step; otherwise
        // all are enabled.
        for (int i = 0; i < allBumpers.Length; i++)
            if (allBumpers[i].isGrounded)
                groundCollider = true;
        for (int i = 0; i < allBumpers.Length; i++)
            allBumpers[i].enabled = !groundCollider;
        for (int i = 0; i < collBumpers.Length; i++)
            collBumpers[i].active = false;
    
        // Forward force is applied at the centre of mass so it adds no turning torque. It needs
        // all four wheels grounded, no bumper contact, and a speed under maxSpeed.
        if (rb.velocity.magnitude < maxSpeed)
        {
            
            if (grounded && !groundCollider)
                rb.AddForceAtPosition(rb.transform.forward * forwardForce * Time.deltaTime, centerOfMass.position);
        }
        
        if (frontRightMotor.isGrounded || frontLeftMotor.isGrounded)
        {
            // Direccion
            rb.AddForceAtPosition(frontLeftMotor.transform.right * angleToTurn - frontLeftMotor.transform.forward * Mathf.Abs(TURN_DIRECTION), wheelFL);
            rb.AddForceAtPosition(frontRightMotor.transform.right * angleToTurn - frontRightMotor.transform.forward * Mathf.Abs(TURN_DIRECTION), wheelFR);
            // Huelga
            float rotationAngle = Vector3.Dot(rb.angularVelocity, rb.transform.up);
            rb.AddTorque(-rb.transform.up * rotationAngle * 50);
        }
        
        // The sideways bleed of frontFactor per step needs at least one grounded wheel and no
        // grounded bumper.
        if (!groundCollider)
            if (frontLeftMotor.isGrounded || frontRightMotor.isGrounded || rearLeftMotor.isGrounded || rearRightMotor.isGrounded)
                rb.velocity = rb.velocity - (Vector3.Dot(rb.velocity, rb.transform.right) * frontFactor * rb.transform.right);
		// Set bumpers
		bumpersFL.position = wheelFL;
		bumpersFR.position = wheelFR;
		bumpersRL.position = wheelRL;
		bumpersRR.position = wheelRR;
    }
    
    /// <summary>
    /// Estimates where the wheel centre sits. The ray is cast down from the wheel transform for
    /// suspensionDistance + radius. On a hit, the centre is the contact point raised by the radius:
    /// with suspension 0.2 and radius 0.4, a hit 0.5 below gives a centre 0.1 below the transform.
    /// On a miss, the suspension is taken as fully extended.
    /// </summary>
    public virtual Vector3 wheelPosition(WheelCollider wc2)
    {
        RaycastHit hit2 = new RaycastHit();
        if (Physics.Raycast(wc2.transform.position, -wc2.transform.up, out hit2, wc2.suspensionDistance + wc2.radius))
        {
            return hit2.point + wc2.transform.up * wc2.radius;
        }
        return wc2.transform.position - wc2.transform.up * wc2.suspensionDistance;
    }
}
