/*
 * Ends the race on click by giving every unfinished car a place and then loading scene 2. Places
 * are handed out in order, starting after those already taken. Each pass picks, among the cars
 * still at -1, the one with the most laps, then the most checkpoint progress, then the lowest
 * nearest-waypoint index, and writes the next place for it.
 */
using UnityEngine;
using UnityScript.Lang;

[System.Serializable]
public class FinishRaceButton : ButtonTemplate
{
    public override void Start()
    {
        // privateStart runs first so that the base class records the text color and time scale
        // before the lists are built.
        privateStart();
        foreach (Transform t in carsGameObject.transform)
        {
            if (t.tag == "Car")
            {
                cars.push(t);
                scripts.push(t.gameObject.GetComponentInChildren(typeof(CheckpointsController)) as CheckpointsController);
            }
        }
        waypoints = new Array();
        foreach (Transform t in navsGameObject.transform)
        {
            waypoints.push(t);
        }
    }

    public GameObject carsGameObject;
    public GameObject navsGameObject;
    public Array cars = new Array();
    public Array scripts = new Array();
    public Array waypoints = new Array();

    public override void callbackButtonTemplate()
    {
        var placed = 0;
        for (var i = 0; i < 4; i++)
        {
            var place = GlobalProperties.finishOrder[i];
            if (place > -1)
                placed++;
        }
        for (var s = placed; s < 4; s++)
        {
            var index = -1;
            var round = 0;
            var check = 0;
            var nav = 0;
            for (var k = 0; k < 4; k++)
            {
                var CC = scripts[k] as CheckpointsController;
                var fin = GlobalProperties.finishOrder[k];
                if (fin == -1)
                {
                    var myround = CC.round;
                    var mycheck = 0;
                    // mycheck ends one past the first unmarked checkpoint, or equals the
                    // checkpoint count if all are marked; for example, marks true,true,false,false
                    // give 3, and four true marks give 4.
                    for (var i = 0; i < CC.checkedx.Length; i++) {
                        if (!CC.checkedx[i])
                        {
                            mycheck++;
                            break;
                        }
                        mycheck++;
                    }
                    var nindex = -1;
                    var dist = 0f;
                    for (var i = 0; i < waypoints.length; i++) {
                        var waypoint = waypoints[i] as Transform;
                        var car = cars[k] as Transform;
                        var thisdist = Vector3.Distance(waypoint.position, car.position);
                        if (nindex == -1 || !(thisdist >= dist))
                        {
                            nindex = i;
                            dist = thisdist;
                        }
                    }
                    // Negating the nearest waypoint index makes a smaller index win the
                    // greater-than comparison below.
                    var myindex = -nindex;

                    // index == -1 accepts the first unfinished car as the starting candidate;
                    // later cars replace it only by ranking strictly higher.
                    if (index == -1 || (myround > round) || (myround == round && mycheck > check) || (myround == round && mycheck == check && myindex > nav))
                    {
                        index = k;
                        round = myround;
                        check = mycheck;
                        nav = myindex;
                    }
                }

            }
            GlobalProperties.finishOrder[index] = s;

        }
        // Sets Time.timeScale to the configured race value before loading scene 2.
        Time.timeScale = GlobalProperties.timeScale;
        Application.LoadLevel(2);
    }
}
