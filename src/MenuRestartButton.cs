/*
 * Restarts the race. It clears GlobalProperties.showFlag, turns on restart mode, sets the first
 * four finish-order slots to -1, restores the time scale and the pause-menu visibility, and
 * reloads scene 1. The flag is logged before and after it is cleared.
 */
using System;
using Boo.Lang.Runtime;
using UnityEngine;

[Serializable]
public class MenuRestartButton : ButtonTemplate
{
    public override    void callbackButtonTemplate()
    {
        Debug.Log(RuntimeServices.op_Addition("MENU RESTART BUTTON GLOBAL PROPERTIES SHOW FLAG: ", GlobalProperties.showFlag));
        GlobalProperties.showFlag = false;
        GlobalProperties.restartMode = true;
        Debug.Log(RuntimeServices.op_Addition("MENU RESTART BUTTON GLOBAL PROPERTIES SHOW FLAG: ", GlobalProperties.showFlag));
        // This writes exactly four slots, so finishOrder must have at least four entries.
        for (int i = 0; i < 4; i++)
            GlobalProperties.finishOrder[i] = -1;
        // The time scale is restored before the load because a paused scale of zero would
        // otherwise carry into the reloaded scene.
        Time.timeScale = GlobalProperties.timeScale;
        goOnGameObject.SetActive(false);
        leaveGameObject.SetActive(false);
        restartGameObject.SetActive(false);
        pauseGameObject.SetActive(true);
        finishRaceGameObject.SetActive(false);
        Application.LoadLevel(1);
    }
}
