/*
 * Hotspot whose click handling succeeds once per chapter. The first click sets a save flag and
 * collapses the box collider, and Start restores that collapsed state from the save.
 */
using UnityEngine;

public class OneShotHotSpot : HotSpot 
{
    public bool bClickedOnce = false;
    public string objGUID = System.Guid.NewGuid().ToString();

    // Use this for initialization
    void Start()
    {
        if (GameSave.GetChapterInt(objGUID + "click", 0) != 0)
            bClickedOnce = true;

        if (bClickedOnce)
        {
            Vector3 deadSize = new Vector3(0.0f, 0.0f, 0.0f);
            GetComponent<BoxCollider>().size = deadSize;
        }
    }
    protected override bool ClickActionSubclass2( ref POINTER_INFO ptr )
    {
        if (!bClickedOnce)
        {
            // Save Game
            GameSave.SetChapterInt(objGUID + "click", 1);

            GetComponent<BoxCollider>().size = new Vector3(0.0f,0.0f,0.0f);
            bClickedOnce = true;
            return true;
        }
        // Every later click reports false.
        return false;
    }
};
