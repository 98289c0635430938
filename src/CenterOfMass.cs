/*
 * Sets the attached rigidbody's center of mass once at start from a reference transform's local
 * position; the other callbacks do nothing.
 */
using UnityEngine;
using UnityScript.Lang;

[System.Serializable]
public class CenterOfMass : MonoBehaviour
{
    public Transform referenceCenterOfMass;

    public void Start()
    {
        rigidbody.centerOfMass = referenceCenterOfMass.localPosition;
    }

    public void FixedUpdate()
    {
    }

    public void Update()
    {
    }

    public virtual void Main() {}
}
