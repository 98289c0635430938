/*
 * Static fields carry the chosen car and track, finish places, car skins and race flags from one
 * scene to the next, since static values are kept when a new scene loads. Awake copies the
 * inspector time scale into the static one. Start forces portrait orientation and clears showFlag.
 */
using UnityEngine;
using UnityScript.Lang;

[System.Serializable]
public class GlobalProperties : MonoBehaviour
{
    [System.NonSerialized]
    public static int currentCar;
    [System.NonSerialized]
    public static int currentTrack;
    [System.NonSerialized]
    public static int[] finishOrder = new int[4];
    [System.NonSerialized]
    public static int[] carTypes = new int[4];
    [System.NonSerialized]
    public static bool showFlag;
    [System.NonSerialized]
    public static bool restartMode;
    [System.NonSerialized]
    public static float timeScale = 1.4f;
    public float timeScaleArg = 1.4f;

    public void Awake()
    {
        timeScale = timeScaleArg;
    }

    public void Start()
    {
        iPhoneSettings.screenOrientation = iPhoneScreenOrientation.Portrait;
        Screen.orientation = ScreenOrientation.Portrait;
        showFlag = false;
    }

    public void Update()
    {
    }

    public virtual void Main() {}
}
