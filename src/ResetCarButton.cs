/*
 * Acts as an on-screen button. When the pointer is over coll the label turns white. Releasing over
 * it sets the time scale to 1.2, hides three objects and shows pauseGameObject.
 */
using UnityEngine;

public class ResetCarButton : MonoBehaviour {


    public Color initialColor;
    public TextMesh textMesh;
    public Collider coll;
    public bool mouseAvailable = true;
    public object initialTimeScale;
    public GameObject goOnGameObject;
    public GameObject pauseGameObject;
    public GameObject leaveGameObject;
    public GameObject restartGameObject;

    public void Start() {
        initialColor = textMesh.color;
        initialTimeScale = Time.timeScale;
    }

    public void Update() {
        Vector2 pos = default(Vector2);
        bool avail = false;
        bool reset = false;
        if (Input.touchCount > 0) {
            // The first touch turns off mouse polling for the rest of the object's life, so touch
            // and mouse never both drive the button.
            mouseAvailable = false;
            Touch touch = Input.GetTouch(0);
            // A release counts when the touch ends or is cancelled, whether or not it began over
            // the button.
            reset = (touch.phase == TouchPhase.Canceled || touch.phase == TouchPhase.Ended);
            pos = touch.position;
            avail = true;
        } else
            avail = false;
        if (mouseAvailable) {
            pos = Input.mousePosition;
            avail = true;
            if (Input.GetMouseButtonUp(0))
                reset = true;
        }

        if (avail) {
            Ray ray = Camera.main.ScreenPointToRay(pos);
            RaycastHit hit;
            if (coll.Raycast(ray, out hit, Mathf.Infinity)) {
                textMesh.color = Color.white;
                if (reset) {
			Time.timeScale = 1.2f;
			goOnGameObject.SetActive(false);
			leaveGameObject.SetActive(false);
			restartGameObject.SetActive(false);
			pauseGameObject.SetActive(true);
			
                }
            } else
                textMesh.color = initialColor;
        } else
            textMesh.color = initialColor;
    }
}
