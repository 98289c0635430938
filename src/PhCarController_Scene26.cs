/*
 * Steers and drives a car with six wheel colliders. When aiPlayer is off it takes input from the
 * arrow keys or a touch; when it is on it heads for a waypoint taken from the children of
 * navigationGameObject. Start collects those children, and FixedUpdate turns a raw steer of -1, 0
 * or 1 into a speed-scaled angle. That angle is applied to the front pair and to centerMotor and
 * frontMotor, and then motor torque is set.
 */
using System;
using UnityEngine;

[Serializable]
public class PhCarController_Scene26 : MonoBehaviour
{
	public Rigidbody rb;

	public WheelCollider frontLeftMotor;
	public WheelCollider frontRightMotor;
	
	public WheelCollider rearLeftMotor;
	public WheelCollider rearRightMotor;

	public WheelCollider centerMotor;
	public WheelCollider frontMotor;

	public float torque;
	public float maxAngle;

	public float forwardForce;

	public float maxSpeed;

	public float frontFactor = 0.13f;
	public float forwardFactor;
	
	public float steerAngle;
	
	public WheelHit hitInformation;
	
	public float steerTimer = 30;
	public float lastSteer;
	
	public bool aiPlayer;
	
	public GameObject navigationGameObject;
	public UnityScript.Lang.Array waypoints;
	
	public int last_min_i = -1;
	
	public virtual void Start()
	{
		iPhoneSettings.screenOrientation = iPhoneScreenOrientation.LandscapeLeft;
		
		waypoints = new UnityScript.Lang.Array();
		// The waypoints keep hierarchy child order, and the AI step depends on that order when it
		// takes the previous index.
		foreach (Transform t in navigationGameObject.transform)
		{
			waypoints.push(t);
		}
	}
	
	public virtual void FixedUpdate()
	{
		float steer = 0;
		
		if (!aiPlayer)
		{
			if (Input.GetKey(KeyCode.RightArrow))
				steer = 1;
			else if (Input.GetKey(KeyCode.LeftArrow))
				steer = -1;
			
			if (Input.touchCount > 0)
			{	
				Touch touch = Input.GetTouch(0);
				
				if (touch.phase == TouchPhase.Moved || touch.phase == TouchPhase.Stationary || touch.phase == TouchPhase.Began)
				{
					float cx = touch.position.x / Screen.width;
					
					if (cx > 0.5f)
						steer = 1;
					else
						steer = -1;
				}
			}
		}
		else
		{
			int i_min = -1;
			float d_min = 0;
            
			Vector3 carPosition = rb.transform.position;
			for (int i = 0; i < waypoints.length; i++)
			{
				Transform w = waypoints[i] as Transform;
				Vector3 wp = w.transform.position;
				
				float d = Vector3.Distance(wp, carPosition);
				
				if (i_min == -1 || d < d_min)
				{
					if (last_min_i == -1)
					{
						i_min = i;
						d_min = d;
					}
					else
					{
						i_min = i;
						d_min = d;
					}
				}
			}
			
			// The target is the waypoint one index before the nearest, wrapping around, so with 5
			// waypoints a nearest of 0 gives 4. At least one waypoint is needed, since the modulo
			// divides by the count.
			i_min = (i_min + waypoints.length - 1) % waypoints.length;
			
			last_min_i = i_min;
            
			Transform p = waypoints[i_min] as Transform;
            
			Vector3 right = rb.transform.right;
            
			Vector3 u = p.position - rb.transform.position;
            
			// u is not normalised, so the 0.707 thresholds are distances in world units. A target
			// 2 units to the right gives side 2 and steer 1, and one within 0.707 of the forward
			// line gives 0.
			float side = Vector3.Dot(right, u);
            
			if (side < -0.707f)
				steer = -1;
			else if (side > 0.707f)
				steer = 1;
			else
				steer = 0;
		}
		
		// Controll steering
		
		if (steer != lastSteer)
			steerTimer = 0;
		else if (steer != 0)
			steerTimer += 0.01f;
		
		lastSteer = steer;
		
		// The clamped speed share r maps to 1 - 0.8r, which runs from 1 at rest to 0.2 at
		// maxSpeed. It exceeds 0.7 below 0.375 of maxSpeed, where steer also gets a 1.5 boost. A
		// full right input becomes 1.5 at rest and 0.6 at half speed.
		float scale_steer = rb.velocity.magnitude / maxSpeed;
		
		if (scale_steer < 0)
			scale_steer = 0;
		else if (scale_steer > 1)
			scale_steer = 1;
		
		scale_steer = 1 - scale_steer * 0.8f;
		
		float scale2 = 1;
		
		if (scale_steer > 0.7f)
			scale2 = 1.5f;
	
		steer = steer * scale_steer * scale2;
		
		// Each step resets a wheel to the body's rotation before turning it about its own up axis
		// by steerAngle * steer degrees, so the turn does not build up across steps.
		frontLeftMotor.transform.rotation = rb.transform.rotation;
		frontRightMotor.transform.rotation = rb.transform.rotation;
		
		frontLeftMotor.transform.RotateAround(frontLeftMotor.transform.position, frontLeftMotor.transform.up, steerAngle * steer);
		frontRightMotor.transform.RotateAround(frontRightMotor.transform.position, frontRightMotor.transform.up, steerAngle * steer);

		// centerMotor and frontMotor get the same angle as the front pair, so all four steered
		// colliders turn together.
		centerMotor.transform.rotation = rb.transform.rotation;
		centerMotor.transform.RotateAround(centerMotor.transform.position, centerMotor.transform.up, steerAngle * steer);

		frontMotor.transform.rotation = rb.transform.rotation;
		frontMotor.transform.RotateAround(frontMotor.transform.position, frontMotor.transform.up, steerAngle * steer);

		if (rb.velocity.magnitude < maxSpeed && (steer == 0 || scale_steer > 0.7f))
		{
			float scale1 = 1;
			
			if (scale_steer > 0.7f)
				scale1 = 0.5f;
			
			frontLeftMotor.motorTorque = torque * scale1;
			frontRightMotor.motorTorque = torque * scale1;
			rearLeftMotor.motorTorque = torque * scale1;
			rearRightMotor.motorTorque = torque * scale1;
		}
		else
		{
			frontLeftMotor.motorTorque = 0;
			frontRightMotor.motorTorque = 0;
			rearLeftMotor.motorTorque = 0;
			rearRightMotor.motorTorque = 0;
		}
		
		if (rb.velocity.magnitude < maxSpeed)
		{
			frontLeftMotor.motorTorque = torque;
			frontRightMotor.motorTorque = torque;
		}
		rearLeftMotor.motorTorque = 0;
		rearRightMotor.motorTorque = 0;
	
		if (rb.velocity.magnitude < maxSpeed)
		{
			frontLeftMotor.motorTorque = torque;
			frontRightMotor.motorTorque = torque;
		}
		else
		{
			frontLeftMotor.motorTorque = 0;
			frontRightMotor.motorTorque = 0;
		}
		rearLeftMotor.motorTorque = 0;
		rearRightMotor.motorTorque = 0;
		            
		// This block runs last, so its values are the torque the wheels keep. All six colliders
		// get full torque below maxSpeed whatever the steer, and none at or above it.
		if (rb.velocity.magnitude < maxSpeed)
		{
			frontLeftMotor.motorTorque = torque;
			frontRightMotor.motorTorque = torque;
			rearLeftMotor.motorTorque = torque;
			rearRightMotor.motorTorque = torque;
			centerMotor.motorTorque = torque;
			frontMotor.motorTorque = torque;
		}
		else
		{
			frontLeftMotor.motorTorque = 0;
			frontRightMotor.motorTorque = 0;
			rearLeftMotor.motorTorque = 0;
			rearRightMotor.motorTorque = 0;
			centerMotor.motorTorque = 0;
			frontMotor.motorTorque = 0;
		}
	}
}
