/*
 * Lets the player step through car skins with left and right 3D arrows, using the same touch and
 * mouse handling as the menu buttons. The chosen index lives in the static
 * GlobalProperties.currentCar. Every frame it is read, changed by clicks, clamped to the textures
 * array, shown on the shared material and written back. Each arrow is hidden when the index is at
 * that end of the range.
 */
using UnityEngine;
using UnityScript.Lang;

[System.Serializable]
public class CarChooser : MonoBehaviour
{
    public Color initialColor;
    public TextMesh leftTextMesh;
    public TextMesh rightTextMesh;
    public GameObject leftArrow;
    public GameObject rightArrow;
    public Collider leftCollider;
    public Collider rightCollider;
    public Texture[] textures;
    public Material material;
    public bool mouseAvailable = true;
    public GlobalProperties globalProperties;

    public void Start()
    {
        initialColor = leftTextMesh.color;
    }

    public void Update()
    {
        // The index is read fresh each frame, so a change made elsewhere is kept; the clamping
        // below makes it a valid texture index again.
        var carType = GlobalProperties.currentCar;
        var screenPosition = default(Vector2);
        var gotAPosition = false;
        var clickHappened = false;
        var touch = default(Touch);
        if (0 < Input.touchCount)
        {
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
            if (leftCollider.Raycast(ray, out hit, Mathf.Infinity))
            {
                leftTextMesh.color = Color.white;
                if (clickHappened)
                {
                    // One ray is tested against both colliders, so a click over an area where they
                    // overlap moves left and right at once and the two changes cancel.
                    carType -= 1;
                }
            }
            else
            {
                leftTextMesh.color = initialColor;
            }
            if (rightCollider.Raycast(ray, out hit, Mathf.Infinity))
            {
                rightTextMesh.color = Color.white;
                if (clickHappened)
                {
                    carType += 1;
                }
            }
            else
            {
                rightTextMesh.color = initialColor;
            }
        }
        else
        {
            leftTextMesh.color = initialColor;
            rightTextMesh.color = initialColor;
        }
        // Clamping also repairs any stored value out of range; for example, with 4 textures, -1
        // becomes 0 and 5 becomes 3.
        if (carType < 0)
        {
            carType = 0;
        }
        if (carType >= textures.Length)
        {
            carType = textures.Length - 1;
        }
        // Both arrows are re-enabled before the end checks, so an arrow reappears as soon as the
        // index leaves its end.
        leftArrow.SetActive(true);
        rightArrow.SetActive(true);
        if (carType == 0)
        {
            leftArrow.SetActive(false);
        }
        if (carType == textures.Length - 1)
        {
            rightArrow.SetActive(false);
        }
        material.mainTexture = textures[carType];
        GlobalProperties.currentCar = carType;
    }

    public virtual void Main() {}
}
