/*
 * Drives a keyboard- or touch-steered arcade car by applying forces to its Rigidbody in each
 * FixedUpdate. Wheel contact points from wheelPosition set the center of mass and the anchor
 * points for the steering forces, and thrust is added only when all four wheels are grounded.
 * Steering side forces are withheld while the car slides right at 10 or more unless the steer
 * points left. Sideways grip is applied only when there is no steer or the car is below 20% of
 * maxSpeed, so steering at higher speed lets the car slide.
 */
using System;
using UnityEngine;

[Serializable]
public class PhCarControllerArcade44cpy : MonoBehaviour
{
	public bool simulateAccelerometer;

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

	public WheelHit hitInformation;

	public PhCarControllerArcade44cpy()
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
		// The first touch overrides the keys, and its screen half picks a full left or right
		// steer.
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
		// Aligning the front wheels with the body keeps their right vectors on the car's sideways
		// axis.
		frontLeftMotor.transform.rotation = rigidbody.transform.rotation;
		frontRightMotor.transform.rotation = rigidbody.transform.rotation;
		Vector3 frontLeftPos = wheelPosition(frontLeftMotor);
		Vector3 frontRightPos = wheelPosition(frontRightMotor);
		Vector3 rearLeftPos = wheelPosition(rearLeftMotor);
		Vector3 rearRightPos = wheelPosition(rearRightMotor);
		// The center of mass goes to the mean of the four contact points and is converted to local
		// space on the next line.
		centerOfMass.position = ((rearLeftPos + rearRightPos) * 0.5f + (frontLeftPos + frontRightPos) * 0.5f) * 0.5f;
		rigidbody.centerOfMass = rigidbody.transform.InverseTransformPoint(centerOfMass.position);
		bool allGrounded = frontLeftMotor.isGrounded && frontRightMotor.isGrounded && rearLeftMotor.isGrounded && rearRightMotor.isGrounded;
		// Any grounded bumper disables all of them and blocks thrust and grip for this step.
		bool bumperGrounded = false;
		int bumper = 0;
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
		if (!(rigidbody.velocity.magnitude >= maxSpeed) && allGrounded && !bumperGrounded)
		{
			rigidbody.AddForceAtPosition((rigidbody.transform.forward * forwardForce) * Time.deltaTime, centerOfMass.position);
		}
		if (frontRightMotor.isGrounded || frontLeftMotor.isGrounded)
		{
			float speedRatio = rigidbody.velocity.magnitude / maxSpeed;
			// Mathf.Sign returns 1 for zero, so signDifference reaches magnitude 2 only when the
			// sideways speed and the steer have opposite signs. For example, a sideways speed of
			// 12 with steer -1 gives 2 and applies the forces, while steer 0 or 1 skips them.
			float lateralSpeed = Vector3.Dot(rigidbody.velocity, rigidbody.transform.right);
			float signDifference = Mathf.Sign(lateralSpeed) - Mathf.Sign(steer);
			if (lateralSpeed < 10f || Mathf.Abs(signDifference) == 2f)
			{
				rigidbody.AddForceAtPosition(frontLeftMotor.transform.right * steerAngle * speedRatio, frontLeftPos);
				rigidbody.AddForceAtPosition(frontRightMotor.transform.right * steerAngle * speedRatio, frontRightPos);
			}
			// The yaw torque fades with speed: full at rest and zero at maxSpeed.
			rigidbody.AddTorque((rigidbody.transform.up * 1f * steerAngle) * (1f - speedRatio));
			float spin = Vector3.Dot(rigidbody.angularVelocity, rigidbody.transform.up);
			rigidbody.AddTorque((-rigidbody.transform.up * spin) * 50f);
		}
		// Grip removes frontFactor (default 0.13) of the sideways speed, but only with no steer or
		// below 20% of maxSpeed, and only while no bumper touches and at least one wheel is
		// grounded.
		if ((steer == 0f || !(rigidbody.velocity.magnitude >= maxSpeed * 0.2f)) && !bumperGrounded && (frontLeftMotor.isGrounded || frontRightMotor.isGrounded || rearLeftMotor.isGrounded || rearRightMotor.isGrounded))
		{
			rigidbody.velocity = rigidbody.velocity - Vector3.Dot(rigidbody.velocity, rigidbody.transform.right) * frontFactor * rigidbody.transform.right;
		}
		bumpersFL.position = frontLeftPos;
		bumpersFR.position = frontRightPos;
		bumpersRL.position = rearLeftPos;
		bumpersRR.position = rearRightPos;
	}

	/// <summary>
	/// Returns the wheel center resting on the ground hit within suspensionDistance + radius, or
	/// else the position at full suspension extension.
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
