/*
 * Menu button that loads the scene at build index 0 when clicked.
 */
using UnityEngine;
using UnityScript.Lang;

[System.Serializable]
public class CupIGotItButton : ButtonTemplate
{
    public override void callbackButtonTemplate()
    {
        Application.LoadLevel(0);
    }
}
