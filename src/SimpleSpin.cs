/*
 * Spins the object about its local z axis at rotationRate degrees per second.
 */
using UnityEngine;

public class SimpleSpin : MonoBehaviour {
    public int rotationRate; 

	void Update () 
    {
        transform.Rotate( new Vector3(0, 0, rotationRate) * Time.deltaTime);
	}
}
