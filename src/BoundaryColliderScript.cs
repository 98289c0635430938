/*
 * Tracks whether a trigger collider overlaps this object, starting as true; an exit sets it false
 * until another enter or stay event sets it true again.
 */
using UnityEngine;
using UnityScript.Lang;

[System.Serializable]
public class BoundaryColliderScript : MonoBehaviour
{
    public bool collision;

    public void Start()
    {
        collision = true;
    }

    public void OnTriggerEnter(Collider other)
    {
        collision = true;
    }

    public void OnTriggerExit(Collider other)
    {
        collision = false;
    }

    public void OnTriggerStay(Collider other)
    {
        collision = true;
    }

    public virtual void Main() {}
}
