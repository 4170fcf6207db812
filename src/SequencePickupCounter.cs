using UnityEngine;

/// <summary>
/// Holds references only; it has no behaviour of its own.
/// </summary>
public class SequencePickupCounter : MonoBehaviour {
	
	public SequencePickup pickupSequence;
	public SpriteText theText;
	public string typeOfObject;

	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
		
	}
}
