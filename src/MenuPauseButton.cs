/*
 * Pauses the game from a button. Initialization leaves only the pause button visible. The callback
 * sets the time scale to zero, hides the pause and finish-race buttons, and shows resume, leave
 * and restart, whose own callbacks undo this.
 */
using System;
using UnityEngine;

[Serializable]
public class MenuPauseButton : ButtonTemplate
{
    public override    void initializeButtonTemplate()
    {
        goOnGameObject.SetActive(false);
        leaveGameObject.SetActive(false);
        restartGameObject.SetActive(false);
        pauseGameObject.SetActive(true);
        finishRaceGameObject.SetActive(false);
    }
    
    public override    void callbackButtonTemplate()
    {
        Time.timeScale = 0;
        goOnGameObject.SetActive(true);
        leaveGameObject.SetActive(true);
        restartGameObject.SetActive(true);
        pauseGameObject.SetActive(false);
        finishRaceGameObject.SetActive(false);
    }
}
