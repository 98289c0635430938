/*
 * Follows the target at the fixed offset recorded at start; with adjust on, the offset is enlarged
 * for screens that are physically taller.
 */
using UnityEngine;
using UnityScript.Lang;

[System.Serializable]
public class IsoCamera : MonoBehaviour
{
    public Transform target;
    public Vector3 delta;
    public bool adjust;
    public float initY;

    public void Start()
    {
        delta = transform.position - target.position;
        initY = target.position.y;
        // Screen height in inches divided by 2.94 is clamped to the range 1 to 2, and then only
        // half of its excess over 1 is used; for example, a raw 2.5 clamps to 2 and gives 1.5,
        // making the offset half again as long.
        if (adjust)
        {
            var multiplier = 1f;
            if (Screen.dpi == 0 || Screen.height == 0)
                multiplier = 1;
            else {
                var height = (Screen.height/Screen.dpi);
                multiplier = height/(2.94f);
            }
            if (!(multiplier <= 2))
                multiplier = 2;
            if (!(multiplier >= 1))
                multiplier = 1;
            multiplier = 1 + (multiplier - 1)*(0.5f);
            delta *= multiplier;
        }
    }

    public void Update()
    {
        var wantedPosition = target.position + delta;
        transform.position = wantedPosition;
    }

    public virtual void Main() {}
}
