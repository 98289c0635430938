/*
 * Prepares a race scene. It picks a car type for each slot with the player's chosen type first,
 * puts the skins on the cars, and gives each car's controllers the waypoints and checkpoints.
 * After seven seconds of physics time, or at once if wait7 is off, every car controller and the
 * menu scale are told the race has started. The child order under carsAsParent decides which car
 * is slot 0.
 */
using UnityEngine;
using UnityScript.Lang;

[System.Serializable]
public class Initialization : MonoBehaviour
{
    public Texture[] textures;
    public GameObject carsAsParent;
    public GameObject waypointsGameObject;
    public GameObject checkpointsGameObject;
    public bool hasPlayer;
    public Array carControllers = new Array();
    public CarsInitialization carsInitialization;
    public float timer;
    public MenuScale menuScale;
    public bool wait7 = true;

    /// <summary>
    /// This work is done in Awake so the checkpoint lists are set before
    /// CheckpointsController.Start sizes its marks from them.
    /// </summary>
    public void Awake()
    {
        timer = 0;
        var carType = GlobalProperties.currentCar;
        var carTypes = new Array();
        carTypes.push(carType);
        // Builds the type list with the chosen type first, then every other type from 0 to 3 in
        // order; for example, a chosen type of 2 gives 2, 0, 1, 3.
        for (var i = 0; i < 4; i++)
        {
            if (i != carType)
            {
                carTypes.push(i);
            }
        }
        carTypes.push(0, new object[] { carType });
        for (var i = 0; i < 4; i++)
        {
            // Only the first four entries are copied into GlobalProperties.carTypes, which the
            // results scene reads by slot.
            GlobalProperties.carTypes[i] = (int) carTypes[i];
        }
        var carGameObjects = new Array();
        if (carsAsParent != null)
        {
            foreach (Transform t in carsAsParent.transform)
            {
                carGameObjects.push(t.gameObject);
            }
        }
        for (var i = 0; i < carGameObjects.length; i++)
        {
            var carGameObject = carGameObjects[i] as GameObject;
            var childrenMeshRenderers = carGameObject.GetComponentsInChildren(typeof(MeshRenderer));
            foreach (MeshRenderer renderer in childrenMeshRenderers)
            {
                // Only renderers on objects named Car01 receive the skin, so the car's other
                // meshes keep their material.
                if (renderer.gameObject.name == "Car01")
                {
                    renderer.material.mainTexture = textures[(int) carTypes[i]];
                }
            }
        }
        for (var k = 0; k < carGameObjects.length; k++) {
            var carGameObject = carGameObjects[k] as GameObject;
            var carController = carGameObject.GetComponentInChildren(typeof(PhCarControllerArcade44)) as PhCarControllerArcade44;
            carControllers.push(carController);
            carController.waypoints = new Array();
            if (waypointsGameObject != null)
            {
                foreach (Transform t in waypointsGameObject.transform)
                {
                    carController.waypoints.push(t);
                }
            }
            // Slot 0 is driven by the human only when hasPlayer is set; every other slot, and slot
            // 0 when there is no player, is AI.
            carController.aiPlayer = (k != 0 || !(hasPlayer));
            var checkpointsController = carGameObject.GetComponentInChildren(typeof(CheckpointsController)) as CheckpointsController;
            checkpointsController.aiPlayer = (k != 0 || !(hasPlayer));
            // Children tagged Checkpoint become the checkpoint list in child order. A child tagged
            // FinishLine is stored separately, and if there are several, the last one is kept.
            checkpointsController.checkpoints = new Array();
            if (checkpointsGameObject != null)
            {
                foreach (Transform t in checkpointsGameObject.transform)
                {
                    if (t.tag == "Checkpoint")
                    {
                        checkpointsController.checkpoints.push(t);
                    }
                    else if (t.tag == "FinishLine")
                    {
                        checkpointsController.finishLine = t.gameObject;
                    }
                }
            }
        }
        menuScale = this.gameObject.GetComponentInChildren(typeof(MenuScale)) as MenuScale;
        carsInitialization = this.gameObject.GetComponentInChildren(typeof(CarsInitialization)) as CarsInitialization;
    }

    public void Start()
    {
        // This runs in Start, after every Awake, so GlobalProperties has already copied its
        // inspector value.
        Time.timeScale = GlobalProperties.timeScale;
    }

    public void FixedUpdate()
    {
        // Summing the fixed delta counts game time, so the wait scales with Time.timeScale; at
        // 1.4, seven seconds pass in about five real seconds. The started flags are set again on
        // every step after that.
        timer += Time.fixedDeltaTime;
        if (timer > 7 || !wait7)
        {
            foreach (PhCarControllerArcade44 carController in carControllers)
            {
                carController.started = true;
            }
            menuScale.started = true;
        }
    }

    public virtual void Main() {}
}
