/*
 * Base for clickable 3D text buttons: each frame it casts a ray from the main camera through the
 * touch or mouse position, turns the text white while the ray hits coll, and calls the overridable
 * callback when a press ends over it. Subclasses hook in through initializeButtonTemplate and
 * callbackButtonTemplate. A subclass that overrides Start must call privateStart so that the
 * original text color and time scale are recorded.
 */
using UnityEngine;
using UnityScript.Lang;

[System.Serializable]
public class ButtonTemplate : MonoBehaviour
{
    public Color initialColor;
    public TextMesh textMesh;
    public Collider coll;
    public bool mouseAvailable = true;
    /// <summary>
    /// Holds Time.timeScale as captured at start, boxed as an object.
    /// </summary>
    public object initialTimeScale;
    public GameObject goOnGameObject;
    public GameObject pauseGameObject;
    public GameObject leaveGameObject;
    public GameObject restartGameObject;
    public GameObject finishRaceGameObject;

    public virtual void Start()
    {
        privateStart();
    }

    public virtual void privateStart()
    {
        initialColor = textMesh.color;
        initialTimeScale = Time.timeScale;
        initializeButtonTemplate();
    }

    public virtual void initializeButtonTemplate()
    {
    }

    public void Update()
    {
        var screenPosition = default(Vector2);
        var gotAPosition = false;
        var clickHappened = false;
        var touch = default(Touch);
        if (0 < Input.touchCount)
        {
            // Once any touch is seen, mouse input stays off for the rest of this component's life.
            mouseAvailable = false;
            touch = Input.GetTouch(0);
            // A click counts when the touch ends or is cancelled, so it fires on release rather
            // than on press.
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
                textMesh.color = Color.white;
                if (clickHappened)
                {
                    callbackButtonTemplate();
                }
            }
            else
            {
                textMesh.color = initialColor;
            }
        }
        else
        {
            textMesh.color = initialColor;
        }
    }

    public virtual void callbackButtonTemplate()
    {
    }
}
