/*
 * Copies a physics car onto its visual model each frame. The chassis pose is copied directly. Each
 * visual wheel takes its collider's rotation and a position found by raycasting below the
 * collider. The front wheels are then turned for steering from the arrow keys. Only the vi
 * transforms are written; the physics objects are only read.
 */
using UnityEngine;
using UnityScript.Lang;

[System.Serializable]
public class CarAttach : MonoBehaviour
{
    public Quaternion deltaRotation;
    public Vector3 deltaTranslation;
    public Transform phChassis;
    public Transform viChassis;
    public WheelCollider phColliderFrontLeft;
    public WheelCollider phColliderFrontRight;
    public WheelCollider phColliderRearLeft;
    public WheelCollider phColliderRearRight;
    public Transform viWheelFrontLeft;
    public Transform viWheelFrontRight;
    public Transform viWheelRearLeft;
    public Transform viWheelRearRight;
    public Vector3 upVector = new Vector3(0, 1, 0);

    public void Start()
    {
    }

    public void Update()
    {
        viChassis.position = phChassis.position;
        viChassis.rotation = phChassis.rotation;
        viWheelFrontLeft.rotation = phColliderFrontLeft.transform.rotation;
        viWheelFrontRight.rotation = phColliderFrontRight.transform.rotation;
        viWheelRearLeft.rotation = phColliderRearLeft.transform.rotation;
        viWheelRearRight.rotation = phColliderRearRight.transform.rotation;
        wheelUpdate(phColliderFrontLeft, viWheelFrontLeft);
        wheelUpdate(phColliderFrontRight, viWheelFrontRight);
        wheelUpdate(phColliderRearLeft, viWheelRearLeft);
        wheelUpdate(phColliderRearRight, viWheelRearRight);
        // The right arrow wins when both arrows are held. The turn is a fixed 30 degrees about
        // each front wheel's own up axis, applied after the rotation was reset from the collider,
        // so it does not build up across frames.
        var direction = 0f;
        if (Input.GetKey(KeyCode.RightArrow))
        {
            direction = 1;
        }
        else if (Input.GetKey(KeyCode.LeftArrow))
        {
            direction = -1;
        }
        viWheelFrontLeft.RotateAround(viWheelFrontLeft.position, viWheelFrontLeft.up, 30 * direction);
        viWheelFrontRight.RotateAround(viWheelFrontRight.position, viWheelFrontRight.up, 30 * direction);
    }

    /// <summary>
    /// Places a visual wheel so its center sits one radius above the ground hit, searching as far
    /// below the collider as the suspension distance plus the radius; with no hit it drops to full
    /// suspension travel. For example, with radius 0.4, suspension 0.3 and ground 0.5 below, the
    /// center ends up 0.1 below the collider.
    /// </summary>
    public virtual void wheelUpdate(WheelCollider phWheel, Transform viWheel)
    {
        var hit = default(RaycastHit);
        if (Physics.Raycast(phWheel.transform.position, -phWheel.transform.up, out hit, phWheel.suspensionDistance + phWheel.radius))
        {
            viWheel.position = hit.point + phWheel.transform.up * phWheel.radius;
        }
        else
        {
            viWheel.position = phWheel.transform.position - phWheel.transform.up * phWheel.suspensionDistance;
        }
    }

    public virtual void Main() {}
}
