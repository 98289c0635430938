/*
 * Collects the children of carsGameObject tagged Car along with their checkpoint controllers, then
 * after every frame records the order in which they finish. finishOrder is indexed by a car's
 * position in that list and holds its finishing place, or -1 until it finishes. When car 0
 * finishes, the flag display is also raised unless restart mode is on.
 */
using UnityEngine;
using UnityScript.Lang;

[System.Serializable]
public class CarsInitialization : MonoBehaviour
{
    public GameObject carsGameObject;
    public float countdown = 3;
    public bool playerFinished;
    public Array cars = new Array();
    public Array scripts = new Array();
    public int finishCounter;

    public void Start()
    {
        finishCounter = 0;
        cars = new Array();
        scripts = new Array();
        foreach (Transform t in carsGameObject.transform)
        {
            if (t.tag == "Car")
            {
                cars.push(t);
                scripts.push(t.gameObject.GetComponentInChildren(typeof(CheckpointsController)) as CheckpointsController);
            }
        }
        for (var i = 0; i < 4; i++)
            GlobalProperties.finishOrder[i] = -1;
        GlobalProperties.restartMode = false;
    }

    public void LateUpdate()
    {
        var index = 0;
        foreach (CheckpointsController CC in scripts)
        {
            if (CC.finished)
            {
                if (index == 0 && !GlobalProperties.restartMode)
                    GlobalProperties.showFlag = true;
                // The -1 check writes each car's place only once, so finishCounter advances once
                // per finishing car.
                if (GlobalProperties.finishOrder[index] == -1)
                {
                    GlobalProperties.finishOrder[index] = finishCounter;
                    finishCounter++;
                }
            }
            index++;
        }
    }

    public virtual void Main() {}
}
