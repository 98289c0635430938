/*
 * Drives an arcade-style car each physics step by pushing a Rigidbody with forces. FixedUpdate
 * reads the steering from the arrow keys or the first touch, then gets each wheel's contact point
 * from wheelPosition. It moves the center of mass to the average of those points and applies
 * forward thrust, steering forces, yaw torque and yaw damping, and it removes part of the sideways
 * velocity. The extra WheelColliders in allBumpers act as a contact probe: if any of them is
 * grounded, all of them are disabled and thrust and sideways damping stop for that step. The
 * bumper transforms are moved onto the wheel points at the end of each step.
 */
using System;
using UnityEngine;

[Serializable]
public class PhCarControllerArcade43 : MonoBehaviour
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

	public WheelHit hitInformation;

	public PhCarControllerArcade43()
	{
		simulateAccelerometer = true;
		frontFactor = 0.13f;
	}

	public virtual void Start()
	{
		iPhoneSettings.screenOrientation = iPhoneScreenOrientation.LandscapeLeft;
	}

	public virtual void FixedUpdate()
	{
		float steer = 0f;
		if (Input.GetKey(KeyCode.RightArrow))
		{
			steer = 1f;
		}
		else if (Input.GetKey(KeyCode.LeftArrow))
		{
			steer = -1f;
		}
		// A touch replaces any keyboard steer with full left or right, chosen by the horizontal
		// position of the first touch; for example x=300 on an 800-pixel screen gives 0.375, which
		// steers -1, and exactly half also steers left.
		if (Input.touchCount > 0)
		{
			Touch touch = Input.GetTouch(0);
			if (touch.phase == TouchPhase.Moved || touch.phase == TouchPhase.Stationary || touch.phase == TouchPhase.Began)
			{
				float touchX = touch.position.x / Screen.width;
				steer = ((!(touchX <= 0.5f)) ? 1 : (-1));
			}
		}
		float steerAngle = steer * maxAngle;
		// The front wheels are kept aligned with the body so that their right vectors, used for
		// the steering forces below, match the car's sideways axis.
		frontLeftMotor.transform.rotation = rb.transform.rotation;
		frontRightMotor.transform.rotation = rb.transform.rotation;
		Vector3 frontLeftPos = wheelPosition(frontLeftMotor);
		Vector3 frontRightPos = wheelPosition(frontRightMotor);
		Vector3 rearLeftPos = wheelPosition(rearLeftMotor);
		Vector3 rearRightPos = wheelPosition(rearRightMotor);
		// The average of the front midpoint and the rear midpoint equals the mean of all four
		// contact points.
		centerOfMass.position = ((rearLeftPos + rearRightPos) * 0.5f + (frontLeftPos + frontRightPos) * 0.5f) * 0.5f;
		// Rigidbody.centerOfMass is in local space, so the world point is converted first.
		rb.centerOfMass = rb.transform.InverseTransformPoint(centerOfMass.position);
		bool allGrounded = frontLeftMotor.isGrounded && frontRightMotor.isGrounded && rearLeftMotor.isGrounded && rearRightMotor.isGrounded;
		bool bumperGrounded = false;
		int bumper = 0;
		// A single grounded bumper is enough to mark the whole car as bumper-grounded for this
		// step.
		for (; bumper < allBumpers.Length; bumper++)
		{
			if (allBumpers[bumper].isGrounded)
			{
				bumperGrounded = true;
			}
		}
		bumper = 0;
		for (; bumper < allBumpers.Length; bumper++)
		{
			allBumpers[bumper].enabled = !bumperGrounded;
		}
		bumper = 0;
		for (; bumper < collBumpers.Length; bumper++)
		{
			collBumpers[bumper].active = false;
		}
		// Thrust is applied only below maxSpeed, with all four wheels grounded and no bumper
		// touching; the force is multiplied by deltaTime.
		if (!(rb.velocity.magnitude >= maxSpeed) && allGrounded && !bumperGrounded)
		{
			rb.AddForceAtPosition((rb.transform.forward * forwardForce) * Time.deltaTime, centerOfMass.position);
		}
		if (frontRightMotor.isGrounded || frontLeftMotor.isGrounded)
		{
			// speedRatio is not clamped; at speed 10 with maxSpeed 20 it is 0.5, so the side
			// forces and the yaw torque each get half of steerAngle.
			float speedRatio = rb.velocity.magnitude / maxSpeed;
			rb.AddForceAtPosition(frontLeftMotor.transform.right * steerAngle * speedRatio, frontLeftPos);
			rb.AddForceAtPosition(frontRightMotor.transform.right * steerAngle * speedRatio, frontRightPos);
			rb.AddTorque((rb.transform.up * 1f * steerAngle) * (1f - speedRatio));
			// spin is the yaw rate about the body's up axis, and the opposing torque (x50) damps
			// it.
			float spin = Vector3.Dot(rb.angularVelocity, rb.transform.up);
			rb.AddTorque((-rb.transform.up * spin) * 50f);
		}
		if (!bumperGrounded && (frontLeftMotor.isGrounded || frontRightMotor.isGrounded || rearLeftMotor.isGrounded || rearRightMotor.isGrounded))
		{
			// Each step removes frontFactor of the sideways speed; with the default 0.13, a
			// sideways speed of 10 becomes 8.7.
			rb.velocity = rb.velocity - Vector3.Dot(rb.velocity, rb.transform.right) * frontFactor * rb.transform.right;
		}
		bumpersFL.position = frontLeftPos;
		bumpersFR.position = frontRightPos;
		bumpersRL.position = rearLeftPos;
		bumpersRR.position = rearRightPos;
	}

	/// <summary>
	/// Casts a ray down the collider's local down axis for suspensionDistance + radius and, on a
	/// hit, returns the hit point raised by one radius. With no hit, it returns the point one
	/// suspensionDistance below the collider.
	/// </summary>
	public virtual Vector3 wheelPosition(WheelCollider wc2)
	{
		RaycastHit hit = default(RaycastHit);
		if (Physics.Raycast(wc2.transform.position, -wc2.transform.up, out hit, wc2.suspensionDistance + wc2.radius))
		{
			return hit.point + wc2.transform.up * wc2.radius;
		}
		return wc2.transform.position - wc2.transform.up * wc2.suspensionDistance;
	}

	public virtual void Main()
	{
	}
}
