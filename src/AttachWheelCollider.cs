/*
 * Keeps this object at a wheel collider's ground contact each physics step, finding the ground
 * with a downward ray as long as the suspension distance plus the radius, and shifting the result
 * along the collider's up axis by dis.
 */
using UnityEngine;
using UnityScript.Lang;

[System.Serializable]
public class AttachWheelCollider : MonoBehaviour
{
    public WheelCollider wc2;
    public float dis;

    public void Start()
    {
    }

    public void FixedUpdate()
    {
        var hit = default(RaycastHit);
        if (Physics.Raycast(wc2.transform.position, -wc2.transform.up, out hit, wc2.suspensionDistance + wc2.radius))
        {
            this.transform.position = hit.point + wc2.transform.up * (wc2.radius + (dis));
        }
        else
        {
            // With no ground hit, the object hangs at full suspension travel, raised by dis.
            this.transform.position = wc2.transform.position - wc2.transform.up * (wc2.suspensionDistance - (dis));
        }
    }

    public virtual void Main() {}
}
