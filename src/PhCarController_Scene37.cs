/*
 * Steers a car body directly with forces and rotation, once per physics step, rather than through
 * wheel torque. The steering value comes from keys and touches or, for an AI car, from the
 * waypoints collected in Start. It is damped by speed the same way as in the wheeled controller.
 * Each step then adds a constant forward force, a sideways force scaled by the steering value, and
 * a turn about the body's up axis.
 */
using UnityEngine;
using UnityScript.Lang;

public class PhCarController_Scene37 : MonoBehaviour {
    public Rigidbody rb;

    public float torque;
    public float maxAngle;
    public float forwardForce;
    public float maxSpeed;
    public float frontFactor = 0.13f;
    public float forwardFactor;
    public float steerAngle;
    public WheelHit hitInformation;
    public float steerTimer = 30.0f;
    public float lastSteer;
    public bool aiPlayer;
    public GameObject navigationGameObject;
    public Array waypoints;
    public int left;
    public int forward;
    public int rotation;
    public Transform com;
    public int last_min_i = -1;

    public void Start() {
        iPhoneSettings.screenOrientation = iPhoneScreenOrientation.LandscapeLeft;
        waypoints = new Array();
        foreach (Transform tr in navigationGameObject.transform)
            waypoints.push(tr);
    }

    public void FixedUpdate() {
        float dir = 0;

        if (!aiPlayer) {
            if (Input.GetKey(KeyCode.RightArrow))
                dir = 1;
            else if (Input.GetKey(KeyCode.LeftArrow))
                dir = -1;

            if (Input.touchCount > 0) {
                Touch touch = Input.GetTouch(0);
                switch (touch.phase) {
                    case TouchPhase.Moved:
                    case TouchPhase.Stationary:
                    case TouchPhase.Began:
                        float xCoord = touch.position.x / Screen.width;
                        if (xCoord > 0.50f)
                            dir = 1;
                        else
                            dir = -1;
                        break;
                }
            }
        } else {
            int min_i = -1;
            float min_dist = 0;
            Vector3 currentPos = rb.transform.position;
            for (int i = 0; i < waypoints.length; i++) {
                Transform wayPoint = waypoints[i] as Transform;
                Vector3 p = wayPoint.position;
                float dist = Vector3.Distance(p, currentPos);
                if (min_i == -1 || dist < min_dist) {
                    if (last_min_i == -1) {
                        min_i = i;
                        min_dist = dist;
                    } else {
                        min_i = i;
                        min_dist = dist;
                    }
                }
            }

            // Picks one index before the nearest waypoint, wrapping round: with four waypoints,
            // nearest 2 gives index 1.
            min_i = (min_i + waypoints.length - 1) % waypoints.length;
            last_min_i = min_i;
            Transform bestWayPoint = waypoints[min_i] as Transform;
            Vector3 carDir = rb.transform.right;
            Vector3 targetDir = bestWayPoint.position - rb.transform.position;

            // side is the unnormalized sideways offset of the target in world units, and the AI
            // steers fully toward it only beyond ±0.707.
            float side = Vector3.Dot(carDir, targetDir);
            if (side < -0.707f) {
                dir = -1;
            } else if (side > 0.707f) {
                dir = 1;
            } else {
                dir = 0;
            }
        }

        if (dir != lastSteer)
            steerTimer = 0;
        else if (dir != 0)
            steerTimer += 0.01f;
        lastSteer = dir;

        float steerScale = rb.velocity.magnitude / maxSpeed;
        if (steerScale < 0) steerScale = 0;
        if (steerScale > 1.0f) steerScale = 1.0f;
        // steerScale runs from 1.0 at rest to 0.2 at maxSpeed or above, and dir gets a 1.5 boost
        // below 37.5% of maxSpeed.
        steerScale = 1.0f - steerScale * 0.8f;

        float speedFactor = 1.0f;
        if (steerScale > 0.7f)
            speedFactor = 1.5f;

        dir *= steerScale * speedFactor;



        // The forward push is applied every step, whatever the speed or steering.
        rb.AddForceAtPosition(rb.transform.forward * forward * Time.deltaTime, com.position);
        rb.AddForceAtPosition(rb.transform.right * left * Time.deltaTime * dir, com.position);


        // Turns the transform directly by dir × rotation degrees per physics step, outside the
        // rigidbody's angular velocity: rotation 2 with dir 1.2 turns 2.4 degrees.
        rb.transform.RotateAround(rb.transform.position, rb.transform.up, dir * rotation);
    }
}
