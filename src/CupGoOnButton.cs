/*
 * Returns to the first scene when a release lands on coll. This only happens after a moment has
 * been seen with no press held, so a press that was already held when the component started cannot
 * trigger it. The first stage waits for the pointer to be free; the second repeats the
 * ray-and-release handling of the menu buttons, without any highlight.
 */
using UnityEngine;
using UnityScript.Lang;

[System.Serializable]
public class CupGoOnButton : MonoBehaviour
{
    public Color initialColor;
    public Collider coll;
    public bool mouseAvailable = true;
    public object initialTimeScale;
    public bool ready;

    public void Start()
    {
        initialTimeScale = Time.timeScale;
    }

    public void Update()
    {
        // ready turns true as soon as no touch or mouse button is down, or when a held press ends;
        // nothing sets it back to false.
        if (!(ready))
        {
            var pressHeld = false;
            if (0 < Input.touchCount)
            {
                var touch = Input.GetTouch(0);
                // A touch that is neither ending nor cancelled counts as a held press.
                if (!(touch.phase == TouchPhase.Ended || touch.phase == TouchPhase.Canceled))
                {
                    pressHeld = true;
                }
            }
            if (mouseAvailable && Input.GetMouseButton(0))
            {
                pressHeld = true;
            }
            if (!(pressHeld))
            {
                ready = true;
            }
            else
            {
                if (0 < Input.touchCount)
                {
                    var touch = Input.GetTouch(0);
                    if ((touch.phase == TouchPhase.Ended) || (touch.phase == TouchPhase.Canceled))
                    {
                        ready = true;
                    }
                }
                if (mouseAvailable && Input.GetMouseButtonUp(0))
                {
                    ready = true;
                }
            }
        }
        else
        {
            var screenPosition = default(Vector2);
            var gotAPosition = false;
            var clickHappened = false;
            var touch = default(Touch);
            if (0 < Input.touchCount)
            {
                // After any touch, mouse input is ignored for the rest of this component's life.
                mouseAvailable = false;
                touch = Input.GetTouch(0);
                clickHappened = (touch.phase == TouchPhase.Ended) || (touch.phase == TouchPhase.Canceled);
                screenPosition = touch.position;
                gotAPosition = true;
            }
            else
            {
                gotAPosition = false;
            }
            if (mouseAvailable)
            {
                screenPosition = Input.mousePosition;
                gotAPosition = true;
                if (Input.GetMouseButtonUp(0))
                {
                    clickHappened = true;
                }
            }
            if (gotAPosition)
            {
                var ray = Camera.main.ScreenPointToRay(screenPosition);
                var hit = default(RaycastHit);
                if (coll.Raycast(ray, out hit, Mathf.Infinity))
                {
                    if (clickHappened)
                    {
                        // Loads the scene at build index 0, which replaces the current scene.
                        Application.LoadLevel(0);
                    }
                }
            }
        }
    }

    public virtual void Main() {}
}
