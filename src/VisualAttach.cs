/*
 * Copies the reference transform's rotation and position onto this object every frame.
 */
using UnityEngine;

public class VisualAttach : MonoBehaviour {
    public Transform reference;

    public void Start() {}

    public void Update() {
        transform.rotation = reference.rotation;
        transform.position = reference.position;
    }
}
