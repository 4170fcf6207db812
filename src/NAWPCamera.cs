/*
 * Stores image entries, each pairing a ShowHide with a state, plus an index.
 */
using UnityEngine;

[System.Serializable]
public class ImageAndState
{
    ShowHide gameObject;

    States_t State;
}

public class NAWPCamera : MonoBehaviour {

    public ImageAndState[] ImageList;
    public int CurrentImage;

}
