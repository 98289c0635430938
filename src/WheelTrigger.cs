/*
 * Sets collision while a trigger contact enters or stays, and clears it on any exit.
 */
using UnityEngine;

public class WheelTrigger : MonoBehaviour {
    public string scriptname;
    public bool collision;

    public void OnTriggerEnter(Collider other) {
        collision = true;
    }

    public void OnTriggerStay(Collider other) {
        collision = true;
    }

    public void OnTriggerExit(Collider other) {
        collision = false;
    }
}
