/*
 * Controls a car that is steered either by the player or by a simple waypoint follower, and moves
 * it with forces on its Rigidbody. Each FixedUpdate first lets a player car ask for a reset, then
 * finds the closest point on the closed loop of waypoint segments and stores it in line_min_p and
 * line_min_v. reset later uses these to put the car back on the track. Once started is true, the
 * car resets after it has stayed at or below 40% of maxSpeed for more than 3 seconds. Steering
 * comes from keys or touch when the car is a player car and checkpointsController.steerable is
 * true, and otherwise from the previous waypoint. Forward thrust is given only while the steer
 * value is zero.
 */
using System;
using UnityEngine;

[Serializable]
public class PhCarControllerArcade44 : MonoBehaviour
{
	public WheelCollider frontLeftMotor;

	public WheelCollider frontRightMotor;

	public WheelCollider rearLeftMotor;

	public WheelCollider rearRightMotor;

	public float maxAngle;

	public float forwardForce;

	public float maxSpeed;

	public float frontFactor;

	public Transform centerOfMass;

	public Transform bumpersFL;

	public Transform bumpersFR;

	public Transform bumpersRL;

	public Transform bumpersRR;

	public WheelCollider[] allBumpers;

	public Collider carCollider;

	public bool mouseAvailable;

	public bool aiPlayer;

	public GameObject navigationGameObject;

	/// <summary>
	/// Holds Transforms read as a closed loop, where element i and element (i+1) mod length form
	/// one segment.
	/// </summary>
	public UnityScript.Lang.Array waypoints;

	/// <summary>
	/// Holds the index of the segment found closest in the latest step.
	/// </summary>
	public int last_min_i;

	/// <summary>
	/// Both counters add deltaTime every step; floorCounter is set back to zero whenever all four
	/// wheels are grounded.
	/// </summary>
	public float waypointCounter;

	public float floorCounter;

	public float speedCounter;

	/// <summary>
	/// Holds the seconds since the last reset; it starts at 4.
	/// </summary>
	public float lastRest;

	public int lastWaypoint;

	/// <summary>
	/// Holds the closest point on the loop and the direction of its segment, which reset uses as
	/// the respawn position and heading.
	/// </summary>
	public Vector3 line_min_p;

	public Vector3 line_min_v;

	public int round;

	public int checkpoint;

	public CheckpointsController checkpointsController;

	/// <summary>
	/// Controls reset, thrust and steering forces; this class only sets it to false, in Start.
	/// </summary>
	public bool started;

	public BoundaryColliderScript boundaryColliderScript;

	public PhCarControllerArcade44()
	{
		frontFactor = 0.13f;
		mouseAvailable = true;
		last_min_i = -1;
		lastRest = 4f;
		lastWaypoint = -1;
		line_min_p = new Vector3(0f, 0f, 0f);
		line_min_v = new Vector3(0f, 0f, 0f);
	}

	public virtual void Start()
	{
		iPhoneSettings.screenOrientation = iPhoneScreenOrientation.Portrait;
		// Both lookups search this object and its children; FixedUpdate reads steerable each step,
		// and thrust reads it too.
		checkpointsController = (CheckpointsController)gameObject.GetComponentInChildren(typeof(CheckpointsController));
		boundaryColliderScript = (BoundaryColliderScript)gameObject.GetComponentInChildren(typeof(BoundaryColliderScript));
		started = false;
	}

	/// <summary>
	/// Returns the vector from p to the foot of its perpendicular on the line through lp along lv.
	/// For example, lp=(0,0,0), lv=(10,0,0) and p=(3,4,0) give offset (-3,-4,0), projection -3 and
	/// result (0,-4,0), so p plus the result is (3,0,0).
	/// </summary>
	public virtual Vector3 deltaPointLine(Vector3 lp, Vector3 lv, Vector3 p)
	{
		Vector3 offset = lp - p;
		Vector3 direction = lv.normalized;
		float projection = Vector3.Dot(offset, direction);
		Vector3 along = direction * projection;
		return offset - along;
	}

	public virtual void FixedUpdate()
	{
		if (!aiPlayer)
		{
			checkInputForReset(carCollider);
		}
		bool allGrounded = frontLeftMotor.isGrounded && frontRightMotor.isGrounded && rearLeftMotor.isGrounded && rearRightMotor.isGrounded;
		if (waypoints != null)
		{
			int closestIndex = -1;
			float closestDistance = 0f;
			// Measures the squared distance from the car to each segment. The distance is clamped
			// to the start point when the car lies behind it, to the end point when the car lies
			// past it, and otherwise uses the perpendicular.
			for (int i = 0; i < waypoints.length; i++)
			{
				Transform from = waypoints[i] as Transform;
				// The modulo joins the last waypoint back to the first.
				Transform to = waypoints[(i + 1) % waypoints.length] as Transform;
				Vector3 carPosition = rigidbody.transform.position;
				Vector3 fromPosition = from.position;
				Vector3 toPosition = to.position;
				Vector3 segment = toPosition - fromPosition;
				Vector3 fromCar = carPosition - fromPosition;
				Vector3 toCar = carPosition - toPosition;
				Vector3 closestPoint = Vector3.zero;
				float distance = 0f;
				if (!(Vector3.Dot(segment, fromCar) <= 0f))
				{
					if (!(Vector3.Dot(segment, toCar) >= 0f))
					{
						Vector3 delta = deltaPointLine(fromPosition, segment, carPosition);
						distance = delta.sqrMagnitude;
						closestPoint = carPosition + delta;
					}
					else
					{
						distance = toCar.sqrMagnitude;
						closestPoint = toPosition;
					}
				}
				else
				{
					distance = fromCar.sqrMagnitude;
					closestPoint = fromPosition;
				}
				// Using !(distance > closestDistance) lets a tie replace the earlier segment, so
				// the last of several equal segments wins.
				if (closestIndex == -1 || !(distance > closestDistance))
				{
					closestDistance = distance;
					closestIndex = i;
					line_min_p = closestPoint;
					line_min_v = segment;
				}
			}
			if (allGrounded)
			{
				floorCounter = 0f;
			}
			floorCounter += Time.deltaTime;
			if (closestIndex < lastWaypoint)
			{
				waypointCounter = 0f;
			}
			waypointCounter += Time.deltaTime;
			if (closestIndex < lastWaypoint)
			{
				lastWaypoint = closestIndex;
			}
			last_min_i = closestIndex;
		}
		if (started)
		{
			// speedCounter restarts whenever the speed is above 40% of maxSpeed; with maxSpeed 30,
			// staying at or below 12 for over 3 seconds triggers reset.
			if (!(rigidbody.velocity.magnitude <= 0.4f * maxSpeed))
			{
				speedCounter = 0f;
			}
			speedCounter += Time.deltaTime;
			lastRest += Time.deltaTime;
			if (speedCounter > 3f)
			{
				reset();
			}
		}
		float steer = 0f;
		// A player car that is not steerable falls through to the waypoint steering below whenever
		// waypoints is set.
		if (!aiPlayer && checkpointsController.steerable)
		{
			if (Input.GetKey(KeyCode.RightArrow))
			{
				steer = 1f;
			}
			else if (Input.GetKey(KeyCode.LeftArrow))
			{
				steer = -1f;
			}
			if (Input.touchCount > 0)
			{
				Touch touch = Input.GetTouch(0);
				if (touch.phase == TouchPhase.Moved || touch.phase == TouchPhase.Stationary || touch.phase == TouchPhase.Began)
				{
					float touchX = touch.position.x / Screen.width;
					steer = ((!(touchX <= 0.5f)) ? 1 : (-1));
				}
			}
		}
		else if (waypoints != null)
		{
			Vector3 position = rigidbody.transform.position;
			int nearest = -1;
			float nearestDistance = 0f;
			// Picks the waypoint nearest by straight-line distance, then aims at the one before
			// it; index 0 wraps to length-1.
			for (int j = 0; j < waypoints.length; j++)
			{
				Transform waypoint = waypoints[j] as Transform;
				Vector3 waypointPosition = waypoint.position;
				float waypointDistance = Vector3.Distance(waypointPosition, position);
				if (nearest == -1 || !(waypointDistance >= nearestDistance))
				{
					nearest = j;
					nearestDistance = waypointDistance;
				}
			}
			nearest = ((nearest - 1 + waypoints.length) % waypoints.length);
			Transform target = waypoints[nearest] as Transform;
			Vector3 carRight = rigidbody.transform.right;
			Vector3 toTarget = target.position - rigidbody.transform.position;
			// side is not normalized, so the 0.707 thresholds are in world units: a target more
			// than 0.707 to the right steers right.
			float side = Vector3.Dot(carRight, toTarget);
			if (!(side >= -0.707f))
			{
				steer = -1f;
			}
			else if (!(side <= 0.707f))
			{
				steer = 1f;
			}
			else
			{
				steer = 0f;
			}
			// The integer Random.Range returns 1 to 99, so rolls 96-99 reverse the steer and rolls
			// 91-95 straighten it.
			int roll = UnityEngine.Random.Range(1, 100);
			if (roll > 95)
			{
				steer *= -1f;
			}
			else if (roll > 90)
			{
				steer = 0f;
			}
		}
		else
		{
			steer = 0f;
		}
		float steerAngle = steer * maxAngle;
		frontLeftMotor.transform.rotation = rigidbody.transform.rotation;
		frontRightMotor.transform.rotation = rigidbody.transform.rotation;
		Vector3 frontLeftPos = wheelPosition(frontLeftMotor);
		Vector3 frontRightPos = wheelPosition(frontRightMotor);
		Vector3 rearLeftPos = wheelPosition(rearLeftMotor);
		Vector3 rearRightPos = wheelPosition(rearRightMotor);
		centerOfMass.position = ((rearLeftPos + rearRightPos) * 0.5f + (frontLeftPos + frontRightPos) * 0.5f) * 0.5f;
		rigidbody.centerOfMass = rigidbody.transform.InverseTransformPoint(centerOfMass.position);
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
		// This is the rightward sliding speed as a fraction of maxSpeed, clamped to 0..1; a slide
		// to the left clamps to 0 and does not reduce thrust.
		float lateralRatio = Vector3.Dot(rigidbody.velocity, rigidbody.transform.right) / maxSpeed;
		if (lateralRatio > 1f)
		{
			lateralRatio = 1f;
		}
		if (lateralRatio < 0f)
		{
			lateralRatio = 0f;
		}
		// Thrust requires all of these: below maxSpeed, all wheels grounded, no bumper contact, no
		// steer, started, and either steerable or below 70% of maxSpeed.
		if (!(rigidbody.velocity.magnitude >= maxSpeed) && allGrounded && !bumperGrounded && steer == 0f && started && (checkpointsController.steerable || !(rigidbody.velocity.magnitude >= maxSpeed * 0.7f)))
		{
			rigidbody.AddForceAtPosition((((1f - lateralRatio) * rigidbody.transform.forward) * forwardForce) * Time.deltaTime, centerOfMass.position);
		}
		if (frontRightMotor.isGrounded || frontLeftMotor.isGrounded)
		{
			if (started)
			{
				float speedRatio = rigidbody.velocity.magnitude / maxSpeed;
				if (speedRatio < 0f)
				{
					speedRatio = 0f;
				}
				if (speedRatio > 1f)
				{
					speedRatio = 1f;
				}
				// The steer force shrinks with speed; with maxAngle 45 it is 45 at rest, 25 at
				// half speed and 5 at maxSpeed, and each front wheel then gets 0.7 of it.
				steerAngle = steer * (maxAngle - speedRatio * 40f);
				rigidbody.AddForceAtPosition(frontLeftMotor.transform.right * steerAngle * 0.7f, frontLeftPos);
				rigidbody.AddForceAtPosition(frontRightMotor.transform.right * steerAngle * 0.7f, frontRightPos);
				float spin = Vector3.Dot(rigidbody.angularVelocity, rigidbody.transform.up);
				rigidbody.AddTorque((-rigidbody.transform.up * spin) * 40f);
			}
		}
		if (!bumperGrounded && (frontLeftMotor.isGrounded || frontRightMotor.isGrounded || rearLeftMotor.isGrounded || rearRightMotor.isGrounded))
		{
			rigidbody.velocity = rigidbody.velocity - Vector3.Dot(rigidbody.velocity, rigidbody.transform.right) * frontFactor * rigidbody.transform.right;
		}
		bumpersFL.position = frontLeftPos;
		bumpersFR.position = frontRightPos;
		bumpersRL.position = rearLeftPos;
		bumpersRR.position = rearRightPos;
	}

	/// <summary>
	/// Does nothing until waypoints is set and started is true. It lifts the car 2 units above
	/// line_min_p and faces it toward line_min_p - line_min_v, then clears the velocities and
	/// counters.
	/// </summary>
	public virtual void reset()
	{
		if (waypoints != null && started)
		{
			waypointCounter = 0f;
			speedCounter = 0f;
			rigidbody.transform.position = line_min_p + Vector3.up * 2f;
			rigidbody.transform.LookAt(line_min_p - line_min_v);
			rigidbody.velocity = new Vector3(0f, 0f, 0f);
			rigidbody.angularVelocity = new Vector3(0f, 0f, 0f);
			lastRest = 0f;
		}
	}

	public virtual Vector3 wheelPosition(WheelCollider wc2)
	{
		RaycastHit hit = default(RaycastHit);
		if (Physics.Raycast(wc2.transform.position, -wc2.transform.up, out hit, wc2.suspensionDistance + wc2.radius))
		{
			return hit.point + wc2.transform.up * wc2.radius;
		}
		return wc2.transform.position - wc2.transform.up * wc2.suspensionDistance;
	}

	public virtual void checkInputForReset(Collider coll)
	{
		// The mask selects only physics layer 15; if no collider on that layer lies within 0.1 of
		// the car's position, the car is reset.
		int layerMask = 1 << 15;
		if (!Physics.CheckSphere(rigidbody.transform.position, 0.1f, layerMask))
		{
			reset();
			return;
		}
		Vector2 pointer = default(Vector2);
		bool hasPointer = false;
		bool released = false;
		Touch touch = default(Touch);
		// After the first touch, mouseAvailable stays false, so the mouse is ignored from then on.
		if (Input.touchCount > 0)
		{
			mouseAvailable = false;
			touch = Input.GetTouch(0);
			released = touch.phase == TouchPhase.Canceled || touch.phase == TouchPhase.Ended;
			pointer = touch.position;
			hasPointer = true;
		}
		else
		{
			hasPointer = false;
		}
		if (mouseAvailable)
		{
			pointer = Input.mousePosition;
			hasPointer = true;
			if (Input.GetMouseButtonUp(0))
			{
				released = true;
			}
		}
		if (hasPointer)
		{
			Ray ray = Camera.main.ScreenPointToRay(pointer);
			RaycastHit hit = default(RaycastHit);
			// A reset needs the pointer ray to hit coll in the same step that the touch ends or
			// the mouse button is released.
			if (coll.Raycast(ray, out hit, float.PositiveInfinity) && released)
			{
				reset();
			}
		}
	}

	public virtual void Main()
	{
	}
}
