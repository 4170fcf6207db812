/*
 * Plays a particle effect on a timeline: after Delay plus any extra delay a clone of the prefab
 * emits for Duration seconds, then stops emitting and is destroyed Tail seconds later.
 * ShowParticle runs this from its own Update, while ShowParticleHelper is a plain class whose
 * owner must call Update each frame and watch its result.
 */
using UnityEngine;
using System;

public class ShowParticle : MonoBehaviour {
    public float Duration = 1.2f, Tail = 4.0f;
    public string objGUID = Guid.NewGuid().ToString();
    public GameObject particle;
    public float Delay = 0;
    public Vector3 position;
    public bool bPersist = false;
    private GameObject clone = null;
    private float startTime, endTime, tailEndTime;
    private bool bMoving = false;
    private Vector3 startPos, endPos;
    public bool wantsMove = false;

    void Start()
    {
        // A saved Visible flag, written by Show when bPersist is on, replays the effect shortly
        // after start.
        if (bPersist && GameSave.GetChapterInt(objGUID + "Visible", 0) != 0)
            Show(0.01f);
    }

    void Update() {
        if (bMoving)
        {
            // Before startTime no branch applies; the tail check comes before the emit-off check,
            // so once tailEndTime passes the clone is destroyed.
            if (Time.time > startTime && Time.time < endTime)
            {
                if (clone == null)
                {
                    clone = (GameObject) Instantiate(particle);
                    // The clone becomes a sibling under the same parent, so copying localPosition
                    // places it at this object's spot.
                    clone.transform.parent = gameObject.transform.parent;
                    clone.particleEmitter.emit = true;
                    clone.transform.localPosition = gameObject.transform.localPosition;
                }

                float t = (Time.time - startTime) / (endTime - startTime);
                Vector3 newPos = startPos;
                newPos.x += t * (endPos.x - startPos.x);
                newPos.y += t * (endPos.y - startPos.y);
                newPos.z += t * (endPos.z - startPos.z);

                // t is computed every frame, but the clone follows the line from startPos to
                // position only when wantsMove is set.
                if (wantsMove)
                {
                    clone.transform.localPosition = newPos;
                }
            }
            else if (Time.time > tailEndTime)
            {
                Destroy(clone);
                clone = null;
                bMoving = false;
            }
            else if (Time.time > endTime && clone != null)
                clone.particleEmitter.emit = false;
        }
    }

    public void Show(float extraDelay)
    {
        // With default values and an extra 0.01 s, emission runs from 0.01 s to 1.21 s after the
        // call and the clone is destroyed after 5.21 s.
        startTime = Time.time + Delay + extraDelay;
        endTime = startTime + Duration;
        tailEndTime = endTime + Tail;
        startPos = gameObject.transform.localPosition;
        endPos = position;

        bMoving = true;
        if (bPersist)
            GameSave.SetChapterInt(objGUID + "Visible", 1);
    }
}

class ShowParticleHelper {
    public float Duration = 1.2f, Tail = 4.0f;
    private GameObject src;
    public GameObject particle;
    public float Delay = 0;
    public Vector3 position;
    public bool bDone = false;
    private GameObject clone = null;
    private float startTime, endTime, tailEndTime;
    private bool bMoving = false;
    private Vector3 startPos;

    public ShowParticleHelper(GameObject source, GameObject _particle, float _delay, float _duration,
                              float _tail, Vector3 _position)
    {
        src = source;
        particle = _particle;
        Delay = _delay;
        Duration = _duration;
        Tail = _tail;
        position = _position;
    }

    public void TurnOff() {
        // Does nothing while no clone exists, so bDone keeps its value.
        if (clone != null)
        {
            UnityEngine.Object.Destroy(clone);
            clone = null;
            bMoving = false;
            bDone = true;
        }
    }

    public bool Update() 
    {
        if (bMoving) {
            if (Time.time > startTime && Time.time < endTime) {
                if (clone == null) {
                    clone = (GameObject)UnityEngine.Object.Instantiate (particle);
                    clone.particleEmitter.emit = true;
                    Vector3 newPos = src.transform.position;
                    // The clone is placed at the source's world position with x reduced by 1000.
                    newPos.x -= 1000;
                    clone.transform.position = newPos;
                }
            } else if (Time.time > tailEndTime) {
                UnityEngine.Object.Destroy (clone);
                clone = null;
                bMoving = false;
                bDone = true;
            } else if (Time.time > endTime && clone != null)
                clone.particleEmitter.emit = false;
        }
        // True once the tail has ended or TurnOff removed the clone; Show resets it to false.
        return bDone;
    }

    public void Show(float extraDelay, bool bNoMove)
    {
        bDone = false;
        startTime = Time.time + Delay + extraDelay;
        endTime = startTime + Duration;
        tailEndTime = endTime + Tail;
        startPos = src.transform.position;
        startPos.z -= 5.0f;

        bMoving = true;
    }
}
