/*
 * Draws a textured button at the top left of the immediate-mode GUI and logs a message when it is
 * clicked.
 */
using UnityEngine;
using UnityScript.Lang;

[System.Serializable]
public class InGameGui : MonoBehaviour
{
    public Texture2D texture;

    public void OnGUI()
    {
        if (GUI.Button(new Rect(10, 10, 150, 100), texture))
        {
            print("You clicked the button!");
        }
    }

    public virtual void Main() {}
}
