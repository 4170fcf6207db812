/*
 * Displays one digit by moving that digit's clone onto the counter. Start replaces the ten prefab
 * entries with child clones; the Value setter returns the old clone to its saved spot and moves
 * the new one in, so set it only after Start; -1 shows nothing.
 */
using UnityEngine;

public class CoinPuzzleCounter : MonoBehaviour {


    public GameObject[] _0to9;
    public int val = 0;
    private Vector3 savedPos;

	// Use this for initialization
	void Start () {
        int index = 0;
        for (; index < _0to9.Length; index++)
        {
            _0to9[index] = Instantiate(_0to9[index]) as GameObject;
            _0to9[index].transform.parent = transform;
        }

        if (val != -1)
        {
            savedPos = _0to9[val].transform.position;
            _0to9[val].transform.position = transform.position;
        }
	}

    public int Value
    {
        get { return val; }
        set {
            if (val != -1)
                _0to9[val].transform.position  = savedPos;

            val = value;
            savedPos = (_0to9[val]).transform.position;
            _0to9[val].transform.position = transform.position;
        }
    }
	
}
