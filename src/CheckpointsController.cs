/*
 * Tracks one car's lap progress. Trigger contacts mark checkpoints by name, and touching the
 * finish line with all of them marked counts a lap and clears the marks. After the third lap it
 * sets finished, and a half-second countdown in the physics step then turns steerable off.
 * checkpoints must be assigned before Start, which sizes checkedx to match.
 */
using UnityEngine;
using UnityScript.Lang;

[System.Serializable]
public class CheckpointsController : MonoBehaviour
{
    public GameObject checkpointsGameObject;
    public Array checkpoints;
    public bool aiPlayer;
    public bool[] checkedx;
    public int checkedCount;
    public GameObject finishLine;
    public int round;
    public bool finished;
    public int index;
    public bool steerable = true;
    public double steerableCountdown = 3;

    public void Start()
    {
        if (checkpoints != null)
        {
            // checkpointCollision returns early while checkpoints is null, so this empty array
            // only lets resetChecked run.
            checkedx = new bool[checkpoints.length];
        }
        else
        {
            checkedx = new bool[0];
        }
        resetChecked();
        round = 0;
        finished = false;
        index = 0;
        steerable = true;
        steerableCountdown = 3;
    }

    public virtual void resetChecked()
    {
        checkedCount = 0;
        for (var i = 0; i < checkedx.Length; i++)
        {
            checkedx[i] = false;
        }
    }

    public void OnTriggerEnter(Collider collider)
    {
        checkpointCollision(collider);
    }

    /// <summary>
    /// Stay events run the same check, so a car already inside a checkpoint or the finish line
    /// keeps being tested. A lap still counts only once, because resetChecked clears the marks it
    /// needs.
    /// </summary>
    public void OnTriggerStay(Collider collider)
    {
        checkpointCollision(collider);
    }

    public virtual void checkpointCollision(Collider collider)
    {
        if (checkpoints == null)
        {
            return;
        }
        var name = collider.name;
        for (var i = 0; i < checkpoints.length; i++)
        {
            var checkpoint = checkpoints[i] as Transform;
            if (checkpoint.gameObject.name == name)
            {
                checkedx[i] = true;
            }
        }
        if (collider.tag == "FinishLine")
        {
            var check = true;
            for (var i = 0; i < checkedx.Length; i++)
            {
                if (!(checkedx[i]))
                {
                    check = false;
                    // Records the index of the first unmarked checkpoint; it changes only on a
                    // finish-line contact that fails the check.
                    checkedCount = i;
                    break;
                }
            }
            if (check)
            {
                resetChecked();
                round++;
                // Exactly 3 laps finish the race; further laps never call finish again.
                if (round == 3)
                {
                    finish();
                }
            }
        }
    }

    public virtual void finish()
    {
        finished = true;
        steerableCountdown = 0.5f;
    }

    public void FixedUpdate()
    {
        // The starting value of 3 only counts down once finish sets it to 0.5, so steering stops
        // about half a second of game time after the third lap; once the value goes negative it
        // stops changing.
        if (!(steerableCountdown < 0))
        {
            if (finished)
            {
                steerableCountdown -= Time.deltaTime;
                if (!(steerableCountdown >= 0))
                {
                    steerable = false;
                }
            }
        }
    }

    public virtual void Main() {}
}
