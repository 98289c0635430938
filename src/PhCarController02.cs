/*
 * Drives a four-wheel-collider car, either from player input or by following waypoints. The
 * steering value is reduced with speed, applied as a yaw to both front wheel transforms, and used
 * to decide when motor torque is applied. Start collects the direct children of
 * navigationGameObject, in hierarchy order, as the waypoint list. The AI branch requires that list
 * to have at least one entry.
 */
using System;
using UnityEngine;
using Array = UnityScript.Lang.Array;

[Serializable]
public class PhCarController02 : MonoBehaviour
{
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
    public float steerAngle;

    // - VAR: last collision hit info
    public WheelHit hitInformation;
    public float steerTimer;
    public float lastSteer;
    public bool aiPlayer;
    public GameObject navigationGameObject;
    public Array waypoints;
    public int last_min_i;

    public PhCarController02()
	{
        this.frontFactor = 0.13f;
        this.steerTimer = 30.0f;
        this.last_min_i = -1;
    }

    public virtual void Start()
    {
        iPhoneSettings.screenOrientation = iPhoneScreenOrientation.LandscapeLeft;
        this.waypoints = new Array();
	    foreach (Transform waypoint in this.navigationGameObject.transform){
		    this.waypoints.push(waypoint);
	    }
	}
	
	public virtual void FixedUpdate()
    {
        float horizontalSteer = 0;
        
        if (!this.aiPlayer)
        {
            if (Input.GetKey(KeyCode.RightArrow))
                horizontalSteer = 1.0f;
            else if (Input.GetKey(KeyCode.LeftArrow))
                horizontalSteer = -1.0f;
            if (Input.touchCount > 0)
            {
                Touch theTouch = Input.GetTouch(0);
                if (theTouch.phase == TouchPhase.Began || 
                    theTouch.phase == TouchPhase.Moved || 
                    theTouch.phase == TouchPhase.Stationary)
                {
                    float relativex = theTouch.position.x / Screen.width;
                    
                    if (relativex > 0.5f)
                        horizontalSteer = 1.0f;
                    else
                        horizontalSteer = -1.0f;
                }
            }
        }
        else
        {
			int min_i = -1;
			float min_val = 0;
			Vector3 this_pos = this.rb.transform.position;
            // Finds the waypoint nearest the car, with ties keeping the earlier index.
            for (int j = 0; j < this.waypoints.length; j++){
			    Transform waypoint = this.waypoints[j] as Transform;
				Vector3 pos = waypoint.position;
				float distance = Vector3.Distance(pos, this_pos);
				
				if ((min_i == -1) || (distance < min_val)){
					min_i = j;
					min_val = distance;
				}
			}
			// The target is stepped back one index, wrapping around the list. With 10 waypoints, a
			// nearest index of 0 targets 9 and an index of 4 targets 3.
			min_i = (min_i + this.waypoints.length - 1) % this.waypoints.length;
			this.last_min_i = min_i;
			
	    	Transform the_waypoint = this.waypoints[min_i] as Transform;
			Vector3 dir_lat = this.rb.transform.right;
			Vector3 posw = the_waypoint.position;
			Vector3 dist_to_w = posw - this.rb.transform.position;
			// This is the waypoint offset projected on the car's right axis, in world units and
			// not normalized. The AI steers only when the waypoint is more than 0.8 units to one
			// side; otherwise it goes straight.
			float dotvalue = Vector3.Dot(dir_lat, dist_to_w);
			
			if (dotvalue < -0.8f)
				horizontalSteer = -1.0f;
			else if (dotvalue > 0.8f)
				horizontalSteer = 1.0f;
			else
				horizontalSteer = 0;
        }
        
        if (horizontalSteer != this.lastSteer)
            this.steerTimer = 0;
        else if (horizontalSteer != 0)
            this.steerTimer += 1.0f / 100;

        this.lastSteer = horizontalSteer;

        // The speed ratio is clamped to the range 0 to 1 and mapped to a steering scale from 1.0
        // at a standstill down to 0.2 at maxSpeed.
        float steerScale = rb.velocity.magnitude / maxSpeed;
        if (steerScale < 0.0f)
            steerScale = 0.0f;
        if (steerScale > 1.0f)
            steerScale = 1.0f;
        steerScale = 1.0f - steerScale * 0.8f;
        
        
        float steerBoost = 1.0f;
        // The scale is above 0.7 only below 37.5% of maxSpeed. Example: with maxSpeed 20 and a
        // speed of 5, the ratio is 0.25 and the scale is 0.8, so the boost gives a steer of 1.2.
        if (steerScale > 0.7f)
            steerBoost = 1.5f;
        
        horizontalSteer = horizontalSteer * steerScale * steerBoost;
        
        // Direccion
        frontLeftMotor.transform.rotation = rb.transform.rotation;
        // Each wheel is first reset to the body's orientation so the steering angle does not build
        // up across steps, then yawed by steerAngle times the steer value, in degrees.
        frontRightMotor.transform.rotation = rb.transform.rotation;
        frontLeftMotor.transform.RotateAround(frontLeftMotor.transform.position, frontLeftMotor.transform.up, steerAngle * horizontalSteer);
        frontRightMotor.transform.RotateAround(frontRightMotor.transform.position, frontRightMotor.transform.up, steerAngle * horizontalSteer);

		// Fuerza
        if (rb.velocity.magnitude < maxSpeed && ((horizontalSteer == 0 || steerScale > 0.7f) || (rb.velocity.magnitude < (maxSpeed * 0.5f)))){
    			float torqueFactor = 1.0f;
    			// At low speed the torque is halved.
    			if (steerScale > 0.7f)
    			  torqueFactor = 0.5f;
    			frontLeftMotor.motorTorque = torque * torqueFactor;
    			frontRightMotor.motorTorque = torque * torqueFactor;
    			rearLeftMotor.motorTorque = torque * torqueFactor;
    			rearRightMotor.motorTorque = torque * torqueFactor;
            } else {
    			frontLeftMotor.motorTorque = 0;
    			frontRightMotor.motorTorque = 0;
    			rearLeftMotor.motorTorque = 0;
    			rearRightMotor.motorTorque = 0;
            }
		// The rear motors are cleared after the branch above, so only the front wheels ever end a
		// step with torque.
		rearLeftMotor.motorTorque = 0;
		rearRightMotor.motorTorque = 0;
	}
}
