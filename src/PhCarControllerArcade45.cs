/*
 * Drives a rigidbody car in arcade style each physics step, using the wheel colliders mainly as
 * ground probes. FixedUpdate reads steering from the arrow keys or a touch and finds each wheel's
 * resting point through wheelPosition. It then moves the centre of mass to the mean of those
 * points and pushes, steers and damps the body with direct forces and velocity changes. At the end
 * of the step the four bumper transforms are placed on the same wheel points.
 */
using System;
using UnityEngine;

[Serializable]
public class PhCarControllerArcade45 : MonoBehaviour
{
	public bool simulateAccelerometer = true;

	public Rigidbody rb;

	public WheelCollider frontLeftMotor;
	public WheelCollider frontRightMotor;
	
	public WheelCollider rearLeftMotor;
	public WheelCollider rearRightMotor;

	public float torque;
	public float maxAngle;

	public float forwardForce;

	public float maxSpeed;

	public float frontFactor = 0.13f;
	public float forwardFactor;

	public Transform centerOfMass;
	
	public Transform bumpersFL;
	public Transform bumpersFR;
	public Transform bumpersRL;
	public Transform bumpersRR;
	public WheelCollider[] allBumpers;
	
	public GameObject[] collBumpers;

	public WheelHit hitInformation;
	
	public virtual void Start()
	{
		iPhoneSettings.screenOrientation = iPhoneScreenOrientation.LandscapeLeft;
	}
	
	public virtual void FixedUpdate()
	{
		float h = 0;
		
		if (Input.GetKey(KeyCode.RightArrow))
			h = 1;
		else if (Input.GetKey(KeyCode.LeftArrow))
			h = -1;
		
		if (Input.touchCount > 0)
		{	
			Touch touch = Input.GetTouch(0);
			
			if (touch.phase == TouchPhase.Moved || touch.phase == TouchPhase.Stationary || touch.phase == TouchPhase.Began)
			{
				// A touch overrides the keys, and its x as a share of screen width picks the side.
				// On a 1000 pixel wide screen a touch at x = 300 gives 0.3 and steers left.
				float cx = touch.position.x / Screen.width;
				
				if (cx > 0.5f)
					h = 1;
				else
					h = -1;
			}
		}
		
		float steerAngle = h * maxAngle;
		
		frontLeftMotor.transform.rotation = rb.transform.rotation;
		frontRightMotor.transform.rotation = rb.transform.rotation;

		Vector3 fl = wheelPosition(frontLeftMotor);
		Vector3 fr = wheelPosition(frontRightMotor);
		
		Vector3 rl = wheelPosition(rearLeftMotor);
		Vector3 rr = wheelPosition(rearRightMotor);
		
		// This is the mean of the four wheel points, so the centre of mass sits between the wheels
		// and follows suspension travel.
		centerOfMass.position = ((rl + rr) * 0.5f + (fl + fr) * 0.5f) * 0.5f;
		rb.centerOfMass = rb.transform.InverseTransformPoint(centerOfMass.position);
		
		bool rGround = frontLeftMotor.isGrounded && frontRightMotor.isGrounded && rearLeftMotor.isGrounded && rearRightMotor.isGrounded;
		
		bool bGround = false;
		for (int i = 0; i < allBumpers.Length; i++)
			if (allBumpers[i].isGrounded)
				bGround = true;
				
		// The bumper colliders are switched off for the next step when any of them reported ground
		// contact in this one.
		for (int i = 0; i < allBumpers.Length; i++)
			allBumpers[i].enabled = !bGround;
		
		for (int i = 0; i < collBumpers.Length; i++)
			collBumpers[i].active = false;

		// The drive force needs all four wheels down and no bumper contact, and it is scaled by
		// the step time.
		if (rb.velocity.magnitude < maxSpeed)
		{
			if (rGround && !bGround)
				rb.AddForceAtPosition(rb.transform.forward * forwardForce * Time.deltaTime, centerOfMass.position); 
		}
		
		if (frontRightMotor.isGrounded || frontLeftMotor.isGrounded)
		{
			// speedRatio is speed as a share of maxSpeed and is not clamped; above maxSpeed
			// (1 - speedRatio) goes negative and reverses the yaw torque.
			float speedRatio = rb.velocity.magnitude / maxSpeed;
			
			rb.AddForceAtPosition(frontLeftMotor.transform.right * steerAngle * speedRatio, fl);
			rb.AddForceAtPosition(frontRightMotor.transform.right * steerAngle * speedRatio, fr);
			// Yaw is strongest when slow and fades with speed while the lateral forces grow, e.g.
			// at half speed both terms get 0.5 * steerAngle.
			rb.AddTorque(rb.transform.up * 1 * steerAngle * (1 - speedRatio));
					
			// spin is the yaw rate about the car's up axis, and the torque below opposes it at 50
			// times its size to keep the car from spinning out.
			float spin = Vector3.Dot(rb.angularVelocity, rb.transform.up);
			rb.AddTorque(-rb.transform.up * spin * 50);
		}

		// While grounded, this removes frontFactor of the sideways velocity each step, so 0.13
		// keeps 87% of a slide.
		if (!bGround)
			if (frontLeftMotor.isGrounded || frontRightMotor.isGrounded || rearLeftMotor.isGrounded || rearRightMotor.isGrounded)
				rb.velocity -= Vector3.Dot(rb.velocity, rb.transform.right) * frontFactor * rb.transform.right;
		
		bumpersFL.position = fl;
		bumpersFR.position = fr;
		bumpersRL.position = rl;
		bumpersRR.position = rr;
	}
 
	/// <summary>
	/// Returns where the wheel centre rests. On a hit within suspension travel plus radius, that is
	/// the contact point raised by one radius; on a miss, it is the fully extended suspension point
	/// below the wheel transform.
	/// </summary>
	public virtual Vector3 wheelPosition(WheelCollider wc2)
	{
		RaycastHit hit;
		Vector3 pos;
		if (Physics.Raycast(wc2.transform.position, -wc2.transform.up, out hit, wc2.suspensionDistance + wc2.radius))
		{
			pos = hit.point + wc2.transform.up * wc2.radius;
		}
		else
		{
			pos = wc2.transform.position - wc2.transform.up * wc2.suspensionDistance;
		}
		
		return pos;
	}
}
