/*
 * Drives a rigidbody car that rides on three downward rays. Each physics step it fits a plane to
 * the ground under its nose and rear corners and eases its rotation onto that plane. It then
 * pushes forward, damps sideways slide and yaws from the arrow keys. It shows the arcade object
 * while any ray hits and the wheels object when all rays miss.
 */
using System;
using UnityEngine;

[Serializable]
public class PhCarControllerScene38 : MonoBehaviour
{
	public bool simulateAccelerometer = true;

	public Rigidbody rb;

	public float maxAngle;

	public float forwardForce;

	public float maxSpeed;
	
	public WheelHit hitInformation;
	
	public Transform lookAtTransform;
	
	public float lookAtLerp;
	
	public GameObject wheels;
	public GameObject arcade;
	
	public float slideFactor = 0.13f;
	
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
		
		float forwardOffset = 0.5f;

		float sideOffset = 0.5f;
		
		float maxDistance = 1.5f;
		
		RaycastHit fhit;
		bool fhit1;
		
		// One ray starts ahead of centre and two start behind at the left and right corners, each
		// 1.5 units long. A missed ray keeps its start point in the fit.
		Vector3 f = t.position + t.forward * forwardOffset;
		fhit1 = Physics.Raycast(f, -t.up, out fhit, maxDistance);
		
		RaycastHit lhit;
		bool lhit1;
		Vector3 l = t.position - t.forward * forwardOffset - t.right * sideOffset;
		lhit1 = Physics.Raycast(l, -t.up, out lhit, maxDistance);
		
		RaycastHit rhit;
		bool rhit1;
		Vector3 r = t.position - t.forward * forwardOffset + t.right * sideOffset;
		rhit1 = Physics.Raycast(r, -t.up, out rhit, maxDistance);
		
		if (fhit1) f = fhit.point;
		if (lhit1) l = lhit.point;
		if (rhit1) r = rhit.point;
		
		if (fhit1 || lhit1 || rhit1)
		{
			// a runs from the rear midpoint to the front point and s runs from the right point to
			// the left one, so their cross product n is the ground's up normal for a car sitting
			// level.
			Vector3 a = f - (l + r) * 0.5f;
			
			Vector3 s = l - r;
		
			Vector3 n = Vector3.Cross(s, a);
		
			lookAtTransform.position = rigidbody.position;
			lookAtTransform.LookAt(t.position + a, n);
			
			// Each step the rotation moves deltaTime * lookAtLerp of the way toward the fitted
			// pose, so a larger lookAtLerp settles faster.
			rigidbody.transform.rotation = Quaternion.Lerp(rigidbody.transform.rotation, lookAtTransform.rotation, Time.deltaTime * lookAtLerp);

			Debug.Log("coll");
			
			if (rigidbody.velocity.magnitude < maxSpeed)
				rigidbody.AddForceAtPosition(rigidbody.transform.forward * forwardForce, rigidbody.transform.position); 

			rigidbody.velocity = rigidbody.velocity - Vector3.Dot(rigidbody.velocity, rigidbody.transform.right) * slideFactor * rigidbody.transform.right;
            
			// This turns the transform directly, at maxAngle degrees per second, rather than
			// through forces.
			t.RotateAround(t.position, t.up, Time.deltaTime * angle);
			
			wheels.SetActive(false);
			arcade.SetActive(true);
		}
		else
		{
			wheels.SetActive(true);
			arcade.SetActive(false);
		}
	}
}
