/*
 * Lays out the race HUD relative to the camera, runs the start-light sequence, fades the reset
 * hint, and switches to the finish display when GlobalProperties.showFlag is set. Start positions
 * the items once. FixedUpdate advances a shared timer that drives both the lamp textures and the
 * hint fade.
 */
using System;
using UnityEngine;

[Serializable]
public class MenuScale : MonoBehaviour
{
    public Transform target;
    public Vector3 delta;
    public bool adjust;
    public Transform[] transforms;
    public Transform arrowLeft;
    public Transform arrowRight;
    public Transform arrowReset;
    public Transform textReset;
    public Transform lamps;
    public Transform flag;
    public Transform finishRaceButton;
    public Camera cam;
    public bool started;
    public bool finished;
    public float timer;
    public Texture[] lampTextures;

    public virtual void Start()
    {
        started = false;
        finished = false;
        timer = 0.0f;
        delta = this.transform.position - target.position;
        float screenScale = 1.0f;
        float scaleHeight, scaleWidth = 0;
        if (Screen.dpi == 0 || Screen.height == 0)
        {
            screenScale = 1.0f;
        }
        else
        {
            scaleHeight = Screen.height / Screen.dpi;
            scaleWidth  = Screen.width / Screen.dpi;
        
            screenScale = scaleHeight / 2.94f;
        }
        if (screenScale > 2.0f)
            screenScale = 2.0f;
        if (screenScale < 1.0f)
            screenScale = 1.0f;
        screenScale = 1.0f + (screenScale - 1.0f) * 0.5f;
        float min = 0.1f;
        float max = 0.9f;
        if (Screen.dpi != 0)
        {
            min = 0.8f/scaleWidth;
            max = (scaleWidth-0.8f)/scaleWidth;
        }
        
        // Viewport corners are turned into world points 30 units in front of the camera. The HUD
        // items are then offset from those points along the camera's right and up axes; for
        // example, each arrow sits 1.5 units in and 1.5 units up from its bottom corner.
        Vector3 bottomLeft = cam.ViewportToWorldPoint(new Vector3(0, 0, 30));
        
        Vector3 bottomRight = cam.ViewportToWorldPoint(new Vector3(1, 0, 30));
        Vector3 topLeft = cam.ViewportToWorldPoint(new Vector3(0, 1, 30));
        
        arrowLeft.position = bottomLeft + cam.transform.right * 1.5f + cam.transform.up * 1.5f;
        arrowRight.position = bottomRight - cam.transform.right * 1.5f + cam.transform.up * 1.5f;
        lamps.position = topLeft + cam.transform.right * 3.0f - cam.transform.up * 2.0f;
        flag.position = topLeft + cam.transform.right * 2.0f - cam.transform.up * 3.0f;
        flag.gameObject.active = false;
	}

    public virtual void FixedUpdate()
    {
        // The timer counts physics time. The hint stays fully visible for the first 2 s, fades
        // from 2 to 5 s, and is hidden after 5 s.
        timer += Time.fixedDeltaTime;
        if (timer > 5.0f)
        {
            arrowReset.gameObject.active = false;
            textReset.gameObject.active = false;
        }
        else
        if (timer > 2.0f)
        {
            // The alpha drops by 0.01 per fixed step. At Unity's default 0.02 s step that is 0.5
            // per second, so a fully opaque hint reaches zero at about 4 s.
            float alpha = textReset.gameObject.renderer.material.color.a - 0.01f;
            Color clrFrom = textReset.gameObject.renderer.material.color;
            clrFrom.a = alpha;
            textReset.gameObject.renderer.material.color = clrFrom;
        }
        Material lampMaterial = lamps.gameObject.renderer.material;
        // These checks are not chained with else, so the last threshold passed wins. Texture 0 is
        // shown until 3 s, then 1, 0, 1, 0 on each following second, texture 2 from 7 to 9 s,
        // texture 0 again until 10 s, and after that the lamps are hidden.
        if (timer > -1.0f)
            lampMaterial.mainTexture = lampTextures[0];
        if (timer > 3.0f)
            lampMaterial.mainTexture = lampTextures[1];
        if (timer > 4.0f)
            lampMaterial.mainTexture = lampTextures[0];
        if (timer > 5.0f)
            lampMaterial.mainTexture = lampTextures[1];
        if (timer > 6.0f)
            lampMaterial.mainTexture = lampTextures[0];
        if (timer > 7.0f)
            lampMaterial.mainTexture = lampTextures[2];
        if (timer > 9.0f)
            lampMaterial.mainTexture = lampTextures[0];
        if (timer > 10.0f)
            lamps.gameObject.active = false;
        
        // Once the flag is shown, this runs on every step. It overrides the lamp and hint state
        // and keeps only the flag and the finish-race button visible.
        if (GlobalProperties.showFlag)
        {
            arrowLeft.gameObject.active = false;
            arrowRight.gameObject.active = false;
            textReset.gameObject.active = false;
            lamps.gameObject.active = false;
            flag.gameObject.SetActive(true);
            finishRaceButton.gameObject.SetActive(true);
        }
    }

}
