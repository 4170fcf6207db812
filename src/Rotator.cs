/*
 * Rotates an object through NumSteps equal steps from its starting local euler angles toward
 * Final, with step k at k/NumSteps of the way. Timed moves set bRotating and Update interpolates
 * until endTime; a new timed move is refused while one runs. ActionsBefore and ActionsAfter run
 * around a move unless the caller passes false.
 */
using UnityEngine;
using System;

public class Rotator : MonoBehaviour {
    public string objGUID = Guid.NewGuid().ToString();
    public float duration;
    public ActionOnHelper ActionsBefore, ActionsAfter;
    public int NumSteps;
    public Vector3 Final;
    public bool Loop = false;
    public float RandomDuration = 3.0f;
    private System.Random Rand = new System.Random();
    public Vector3 origRotation;
    private float startTime, endTime;
    public int currentStep = 0;
    private Vector3 startRot, endRot;
    public bool bRotating = false;
    private bool m_bRunActions = true;

	void Start () 
    {
        origRotation = gameObject.transform.localEulerAngles;
        // currentStep is serialized, so a nonzero value restores its pose at start; for example
        // step 2 of 4 toward Final z 360 from 0 gives z 180.
        if (currentStep != 0)
        {
            float t = (float)currentStep / (float)NumSteps;
            gameObject.transform.localEulerAngles = origRotation + t * (Final - origRotation);
        }
	}

    public void RandomRotate()
    {
        startTime = Time.time;
        endTime = Time.time + RandomDuration;

        startRot = this.gameObject.transform.localEulerAngles;
        // Picks 15 to 19 single steps past the original z, for example 17 with a 90 degree step
        // from 0 gives z 1530.
        // currentStep becomes 17 % NumSteps so the logical step matches where it lands.
        float i = 1.0f / (float)NumSteps;
        endRot = origRotation + i * (Final - origRotation);
        float randomZ = endRot.z;
        int randomRotate = Rand.Next(15,20);
        // RandomRotate leaves m_bRunActions as the previous call set it, so that call decides
        // whether ActionsAfter runs.
        currentStep = randomRotate % NumSteps;
        randomZ = origRotation.z + (randomZ - origRotation.z) * randomRotate;
        endRot.z = randomZ;
        bRotating = true;
    }

    public void RotateTo(int step)
    {
        // Snaps with no actions and leaves bRotating alone, so a timed move still in progress
        // overwrites this pose on its next Update.
        currentStep = step;
        float t = (float)currentStep / (float)NumSteps;
        gameObject.transform.localEulerAngles = origRotation + t * (Final - origRotation);
    }

    public void RotateToTime(int step, float duration, bool bRunActions = true)
    {
        if (bRotating)
            return;

        m_bRunActions = bRunActions;

        {
            // The start is the logical pose of the current step rather than the transform's actual
            // angles, so a pose changed elsewhere jumps back to it first.
            float pt = (float)currentStep / (float)NumSteps;
            startRot = origRotation + pt * (Final - origRotation);
        }

        currentStep = step;

        float t = (float)currentStep / (float)NumSteps;
        endRot = origRotation + t * (Final - origRotation);

        // A zero duration puts endTime at now, so the next Update snaps to endRot and runs
        // ActionsAfter; ActionsBefore never runs on this path.
        startTime = Time.time;
        endTime = Time.time + duration;

        bRotating = true;
    }

    public void Rotate()
    {
        Rotate(true);
    }

    public void Rotate(bool bRunActions)
    {
        // With Loop the step after the last wraps: at 4 of 4 the counter resets to 0 and the move
        // animates from origRotation to step 1; without Loop further calls do nothing.
        if(currentStep >= NumSteps && Loop) {
            currentStep = 0;
        }
        if (bRotating || currentStep >= NumSteps)
            return;

        m_bRunActions = bRunActions;

        startTime = Time.time;
        endTime = Time.time + duration;

        currentStep += 1;

        startRot = this.gameObject.transform.localEulerAngles;
        float t = (float)currentStep / (float)NumSteps;
        
        float pt = (float)(currentStep - 1) / (float)NumSteps;
        startRot = origRotation + pt * (Final - origRotation);
        
        endRot = origRotation + t * (Final - origRotation);

        if (m_bRunActions && ActionsBefore != null)
            ActionsBefore.RunAction (this.gameObject, null);

        // A zero or negative duration snaps at once and runs ActionsAfter within this call,
        // leaving bRotating false.
        if (duration <= 0) {
            gameObject.transform.localEulerAngles = endRot;

            if (m_bRunActions && ActionsAfter != null)
                ActionsAfter.RunAction (this.gameObject, null);
        } else {
            bRotating = true;
        }
    }

    public bool IsRotating()
    {
        return bRotating;
    }

    public void FinishRotation()
    {
        if (bRotating == true)
        {
            gameObject.transform.localEulerAngles = endRot;
            bRotating = false;

            if (m_bRunActions && ActionsAfter != null)
                ActionsAfter.RunAction(this.gameObject, null);
        }
    }

    void Update () 
    {
        if (bRotating)
        {
            // Are we done?
            if (Time.time >= endTime)
            {
                gameObject.transform.localEulerAngles = endRot;
                bRotating = false;

                if (m_bRunActions && ActionsAfter != null)
                    ActionsAfter.RunAction (this.gameObject, null);
            }
            else // Interpolation
            {
                // t runs from 0 toward 1, and each euler component is interpolated directly rather
                // than through quaternions, so a z end of 1530 spins through several whole turns.
                float t = (Time.time - startTime) / (endTime - startTime);

                Vector3 newRot = startRot;
                newRot.x += t * (endRot.x - startRot.x);
                newRot.y += t * (endRot.y - startRot.y);
                newRot.z += t * (endRot.z - startRot.z);

                gameObject.transform.localRotation = Quaternion.Euler(newRot);
            }
        }
	}
}
