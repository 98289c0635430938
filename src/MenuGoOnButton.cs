/*
 * Resumes from the pause menu by restoring the global time scale, hiding the menu buttons and
 * showing the pause button again; the finish-race button comes back only if
 * GlobalProperties.showFlag is set.
 */
using System;
using UnityEngine;

[Serializable]
public class MenuGoOnButton : ButtonTemplate
{
    public override    void callbackButtonTemplate()
    {
        Time.timeScale = GlobalProperties.timeScale;
        goOnGameObject.SetActive(false);
        leaveGameObject.SetActive(false);
        restartGameObject.SetActive(false);
        finishRaceGameObject.SetActive(false);
        pauseGameObject.SetActive(true);
        if (GlobalProperties.showFlag)
            finishRaceGameObject.SetActive(true);
    }
}
