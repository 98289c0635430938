/*
 * Restores the global time scale, then loads scene index 0.
 */
using System;
using UnityEngine;

[Serializable]
public class MenuLeaveButton : ButtonTemplate
{
    public override    void callbackButtonTemplate()
    {
        Time.timeScale = GlobalProperties.timeScale;
        Application.LoadLevel(0);
    }
}
