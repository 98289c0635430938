/*
 * Drives a wheeled car once per physics step. A steering value in -1..1 comes from arrow keys and
 * touches or, for an AI car, from waypoints collected in Start, so Start must run first. That
 * value is damped by speed and applied as a sideways force at com, alongside drive torque on the
 * wheel colliders. steerTimer and lastSteer carry state from one step to the next.
 */
using UnityEngine;
using UnityScript.Lang;

public class PhCarController_Scene34 : MonoBehaviour {
    public Rigidbody rb;
    public WheelCollider frontLeftMotor;
    public WheelCollider frontRightMotor;
    public WheelCollider rearLeftMotor;
    public WheelCollider rearRightMotor;
    public WheelCollider centerMotor;
    public WheelCollider frontMotor;
    public Transform com;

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
    public int last_min_i = -1;


    public void Start() {
        iPhoneSettings.screenOrientation = iPhoneScreenOrientation.LandscapeLeft;
        waypoints = new Array();
        // Waypoints are the direct children of navigationGameObject in hierarchy order, and the AI
        // branch needs at least one.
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

            // Touch is read after the keys and overrides them, and only the first touch counts.
            if (Input.touchCount > 0) {
                Touch touch = Input.GetTouch(0);
                switch (touch.phase) {
                    case TouchPhase.Moved:
                    case TouchPhase.Stationary:
                    case TouchPhase.Began:
                        // A touch on the right half of the screen steers right and one on the left
                        // half steers left.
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
            // On equal distances the earlier index wins, because the test is strictly less than.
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

            // Aims one index before the nearest waypoint, wrapping round: with five waypoints,
            // nearest 0 gives (0+5-1)%5 = 4.
            min_i = (min_i + waypoints.length - 1) % waypoints.length;
            last_min_i = min_i;
            Transform bestWayPoint = waypoints[min_i] as Transform;
            Vector3 carDir = rb.transform.right;
            Vector3 targetDir = bestWayPoint.position - rb.transform.position;

            // targetDir is not normalized, so side is the target's offset along the car's right
            // axis in world units: a target 1 unit to the right gives 1 > 0.707, so dir = 1.
            float side = Vector3.Dot(carDir, targetDir);
            if (side < -0.707f) {
                dir = -1;
            } else if (side > 0.707f) {
                dir = 1;
            } else {
                dir = 0;
            }
        }

        // steerTimer resets on any change of direction and grows by 0.01 per step while a non-zero
        // direction is held.
        if (dir != lastSteer)
            steerTimer = 0;
        else if (dir != 0)
            steerTimer += 0.01f;
        lastSteer = dir;

        // The speed fraction is clamped to 0..1 and mapped so steerScale runs from 1.0 at rest to
        // 0.2 at maxSpeed or above.
        float steerScale = rb.velocity.magnitude / maxSpeed;
        if (steerScale < 0) steerScale = 0;
        if (steerScale > 1.0f) steerScale = 1.0f;
        steerScale = 1.0f - steerScale * 0.8f;

        // Below 37.5% of maxSpeed, steering is boosted 1.5 times: with maxSpeed 20 and speed 5,
        // steerScale is 0.8 and a full steer becomes 1.2.
        float speedFactor = 1.0f;
        if (steerScale > 0.7f)
            speedFactor = 1.5f;

        dir *= steerScale * speedFactor;

        frontLeftMotor.transform.rotation = rb.transform.rotation;
        frontRightMotor.transform.rotation = rb.transform.rotation;
        centerMotor.transform.rotation = rb.transform.rotation;
        frontMotor.transform.rotation = rb.transform.rotation;

        // In FixedUpdate Time.deltaTime is the fixed timestep, so the push is 100000 per second
        // times dir.
        rb.AddForceAtPosition(rb.transform.right * 100000 * Time.deltaTime * dir, com.position);

        if (rb.velocity.magnitude < maxSpeed && (dir == 0 || steerScale > 0.7f)) {
            float torqueFactor = 1.0f;
            if (steerScale > 0.7f) torqueFactor = 0.5f;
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

        if (rb.velocity.magnitude < maxSpeed) {
            frontLeftMotor.motorTorque = torque;
            frontRightMotor.motorTorque = torque;
        }

        rearLeftMotor.motorTorque = 0;
        rearRightMotor.motorTorque = 0;

        if (rb.velocity.magnitude < maxSpeed) {
            frontLeftMotor.motorTorque = torque;
            frontRightMotor.motorTorque = torque;
        } else {
            frontLeftMotor.motorTorque = 0;
            frontRightMotor.motorTorque = 0;
        }

        rearLeftMotor.motorTorque = 0;
        rearRightMotor.motorTorque = 0;

        // This block runs last, so it sets the torque for the step: full torque on all six
        // colliders below maxSpeed and zero otherwise.
        if (rb.velocity.magnitude < maxSpeed) {
            frontLeftMotor.motorTorque = torque;
            frontRightMotor.motorTorque = torque;
            rearLeftMotor.motorTorque = torque;
            rearRightMotor.motorTorque = torque;
            centerMotor.motorTorque = torque;
            frontMotor.motorTorque = torque;
        } else {
            frontLeftMotor.motorTorque = 0;
            frontRightMotor.motorTorque = 0;
            rearLeftMotor.motorTorque = 0;
            rearRightMotor.motorTorque = 0;
            centerMotor.motorTorque = 0;
            frontMotor.motorTorque = 0;
        }
    }
}
