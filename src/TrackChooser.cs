/*
 * Lets the player step through tracks with left and right buttons, storing the choice in the
 * static GlobalProperties.currentTrack. Each frame it reads that value and applies a release over
 * either collider. It then clamps the value to the textures array, hides the arrow at each end and
 * shows the matching texture on material.
 */
using UnityEngine;

public class TrackChooser : MonoBehaviour {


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

    public void Start() {
        initialColor = leftTextMesh.color;
    }

    public void Update() {
        int currentTrack = GlobalProperties.currentTrack;
        Vector2 pos = default(Vector2);
        bool avail = false;
        bool clickHappened = false;
        if (Input.touchCount > 0) {
            mouseAvailable = false;
            Touch touch = Input.GetTouch(0);
            clickHappened = (touch.phase == TouchPhase.Canceled || touch.phase == TouchPhase.Ended);
            pos = touch.position;
            avail = true;
        } else
            avail = false;
        if (mouseAvailable) {
            pos = Input.mousePosition;
            avail = true;
            if (Input.GetMouseButtonUp(0))
                clickHappened = true;
        }
        if (avail) {
            Ray ray = Camera.main.ScreenPointToRay(pos);
            RaycastHit hit;
            // Both colliders are tested against the same ray, so a release that hits both leaves
            // the track unchanged.
            if (leftCollider.Raycast(ray, out hit, Mathf.Infinity)) {
                leftTextMesh.color = Color.white;
                if (clickHappened)
                    currentTrack--;
            } else
                leftTextMesh.color = initialColor;

            if (rightCollider.Raycast(ray, out hit, Mathf.Infinity)) {
                rightTextMesh.color = Color.white;
                if (clickHappened)
                    currentTrack++;
            } else
                rightTextMesh.color = initialColor;
        } else {
            leftTextMesh.color = initialColor;
            rightTextMesh.color = initialColor;
        }
        // Clamps to 0..textures.Length-1, so textures must hold at least one entry: with three
        // textures, pressing right at 2 gives 3, which is clamped back to 2, and the right arrow
        // hides.
        if (currentTrack < 0)
            currentTrack = 0;
        if (currentTrack >= textures.Length)
            currentTrack = textures.Length - 1;

        leftArrow.SetActive(true);
        rightArrow.SetActive(true);
        if (currentTrack == 0) leftArrow.SetActive(false);
        if (currentTrack == textures.Length - 1) rightArrow.SetActive(false);

        material.mainTexture = textures[currentTrack];
        // Writing back every frame also stores the clamped value when GlobalProperties held one
        // out of range.
        GlobalProperties.currentTrack = currentTrack;
    }
}
