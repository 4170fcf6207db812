/*
 * Makes a hotspot unclickable for the rest of the chapter by shrinking its box collider to zero,
 * and saves that so Start collapses it again on reload.
 */
using UnityEngine;

public class HotSpotIsDone : MonoBehaviour
{
    public string objGUID = System.Guid.NewGuid().ToString();

    // Use this for initialization
    void Start()
    {
        if (GameSave.GetChapterInt(objGUID + "hotspotkilled", 0) != 0)
            GetComponent<BoxCollider>().size = new Vector3(0f, 0f, 0f);
    }

    public void KillHotSpot()
    {

        // Save Game
        GameSave.SetChapterInt(objGUID + "hotspotkilled", 1);

        GetComponent<BoxCollider>().size = new Vector3(0f, 0f, 0f);

    }


}
