/*
 * Highlights a 3D text label in white while the pointer is over its collider and quits the
 * application when a press is released there. Each frame one pointer is chosen: the first touch if
 * any exists, otherwise the mouse. A ray from the main camera through that point is tested against
 * coll alone, so other colliders in front of the label do not block it.
 */
using System;
using UnityEngine;

[Serializable]
public class MenuExitButton : MonoBehaviour
{
    public Color initialColor;
    public TextMesh textMesh;
    public Collider coll;
    public bool mouseAvailable;

    public MenuExitButton()
	{
        // Mouse input stays on until the first touch arrives. Update then clears this flag for the
        // rest of the component's life, so touch devices never fall back to the mouse.
        this.mouseAvailable = true;
    }

    public virtual void Start()
    {
        // Keeps the colour set in the scene so the label can be restored when the pointer leaves.
        this.initialColor = this.textMesh.color;
	}
	
	public virtual void Update()
    {
        Vector2 touchPos = new Vector2(0, 0);
        bool touched = false, pressed = false;
        Touch touch = new Touch();
        if (Input.touchCount > 0)
        {
            mouseAvailable = false;
            touch = Input.GetTouch(0);
            // A touch counts as a press only when it ends or is cancelled, so the quit fires on
            // release, not on first contact.
            pressed = (touch.phase == TouchPhase.Canceled || touch.phase == TouchPhase.Ended);
            touchPos = touch.position;
            touched = true;
        }
        else
        {
            touched = false;
        }
        
        if (mouseAvailable)
        {
            touchPos =  Input.mousePosition;
            touched = true;
            if (Input.GetMouseButtonUp(0))
                pressed = true;
        }
            
        if (touched)
        {
            Ray ray = Camera.main.ScreenPointToRay(touchPos);
            RaycastHit hit = new RaycastHit();
            if (coll.Raycast(ray, out hit, Mathf.Infinity))
            {
                this.textMesh.color = Color.white;
                if (pressed)
                {
                    Application.Quit();
                }
            }
            else
            {
                this.textMesh.color = this.initialColor;
            }
        }
        else
        {
            this.textMesh.color = this.initialColor;
        }
	}
}
