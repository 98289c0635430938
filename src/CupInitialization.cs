/*
 * Sets up the results display from the data the race left in GlobalProperties. For each car with a
 * finish place, the child of carsAsParent at that place gets the texture for the car type at the
 * same slot index. Children from the number of placed cars up to the fourth then have their
 * renderers turned off.
 */
using UnityEngine;
using UnityScript.Lang;

[System.Serializable]
public class CupInitialization : MonoBehaviour
{
    public Texture[] textures;
    public GameObject carsAsParent;

    public void Start()
    {
        var carGameObjects = new Array();
        foreach (Transform t in carsAsParent.transform)
        {
            carGameObjects.push(t.gameObject);
        }
        var setCars = 0;
        for (var i = 0; i < 4; i++)
        {
            var place = GlobalProperties.finishOrder[i];
            if (place > -1)
            {
                var carGameObject = carGameObjects[place] as GameObject;
                var meshRenderer = carGameObject.GetComponentInChildren(typeof(MeshRenderer)) as MeshRenderer;
                meshRenderer.material.mainTexture = textures[GlobalProperties.carTypes[i]];
                setCars++;
            }
        }
        for (var i = setCars; i < 4; i++)
        {
            var carGameObject = carGameObjects[i] as GameObject;
            var meshRenderer = carGameObject.GetComponentInChildren(typeof(MeshRenderer)) as MeshRenderer;
            meshRenderer.active = false;
        }
    }

    public void Update()
    {
    }

    public virtual void Main() {}
}
