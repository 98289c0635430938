/*
 * Highlights a 3D text label in white while the pointer is over its collider and loads scene index
 * 1 when a press is released there. The first touch takes priority over the mouse, and after any
 * touch is seen the mouse is ignored from then on.
 */
using System;
using UnityEngine;

[Serializable]
public class MenuPlayButton : MonoBehaviour
{
    public Color initialColor;
    public TextMesh textMesh;
    public Collider coll;
    public bool mouseAvailable;

    public MenuPlayButton()
	{
        this.mouseAvailable = true;
    }

    public virtual void Start()
    {
        this.initialColor = this.textMesh.color;
	}
	
	public virtual void Update()
    {
        Vector2 touchPos = new Vector2(0, 0);
        bool touched = false, pressed = false;
        Touch touch = new Touch();
        if (Input.touchCount > 0)
        {
            // Clearing this here means the mouse block below is skipped on this frame and on every
            // later frame.
            mouseAvailable = false;
            touch = Input.GetTouch(0);
            // Only an ended or cancelled touch counts as a press, so a finger that lands on the
            // label and slides off never loads the level.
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
            // The ray is tested against this one collider, so objects in front of the label do not
            // stop the hover or the press.
            if (coll.Raycast(ray, out hit, Mathf.Infinity))
            {
                this.textMesh.color = Color.white;
                if (pressed)
                {
                    Application.LoadLevel(1);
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
