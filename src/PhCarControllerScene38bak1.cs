/*
 * Aligns a rigidbody car to the ground under it with one downward ray and pushes it forward while
 * it is below maxSpeed, each physics step.
 */
using System;
using UnityEngine;

[Serializable]
public class PhCarControllerScene38bak1 : MonoBehaviour
{
	public bool simulateAccelerometer = true;

	public Rigidbody rb;

	public float maxAngle;

	public float forwardForce;

	public float maxSpeed;
	
	public WheelHit hitInformation;
	
	public Transform lookAtTransform;
	
	public float lookAtLerp;
	
	public virtual void Start()
	{
		iPhoneSettings.screenOrientation = iPhoneScreenOrientation.LandscapeLeft;
	}
	
	public virtual void FixedUpdate()
	{
		Vector3 tilt = Vector3.zero;
		
		if (simulateAccelerometer)
		{
			tilt.x = Input.GetAxis("Horizontal");
			tilt.z = Input.GetAxis("Vertical");
		}
		else
		{
			tilt.x = -Input.acceleration.y;
			tilt.z = Input.acceleration.x;
		}
		
		float h = 0;
		
		if (Input.GetKey(KeyCode.RightArrow))
			h = 1;
		else if (Input.GetKey(KeyCode.LeftArrow))
			h = -1;
		
		float angle = h * maxAngle;
		
		Transform t = rigidbody.transform;
	
		RaycastHit hit;
		
		float maxDistance = 5;
		
		Vector3 n;
		Vector3 f;
		Vector3 l;
		if (Physics.Raycast(t.position, -t.up, out hit, maxDistance))
		{
			n = hit.normal;
			// f is sideways, perpendicular to both the ground normal and the car's forward, and l
			// = f × n is the car's forward projected onto the ground plane.
			f = Vector3.Cross(n, t.forward);
			l = Vector3.Cross(f, n);

			lookAtTransform.position = rigidbody.position;
			lookAtTransform.LookAt(t.position + l, n);
			
			// The rotation eases toward facing l with n as up. With no hit within 5 units the
			// rotation is left unchanged.
			rigidbody.transform.rotation = Quaternion.Lerp(rigidbody.transform.rotation, lookAtTransform.rotation, Time.deltaTime * lookAtLerp);
		}
		
		// The drive force is added whether or not the ray hit.
		if (rigidbody.velocity.magnitude < maxSpeed)
			rigidbody.AddForceAtPosition(rigidbody.transform.forward * forwardForce, rigidbody.transform.position); 
	}
}
