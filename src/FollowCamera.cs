/*
 * Empty component whose start and update callbacks do nothing.
 */
using UnityEngine;
using UnityScript.Lang;

[System.Serializable]
public class FollowCamera : MonoBehaviour
{
    public void Start()
    {
    }

    public void Update()
    {
    }

    public virtual void Main() {}
}
