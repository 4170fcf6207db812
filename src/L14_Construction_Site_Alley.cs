/*
 * Snaps a dragged piece onto nearby points and spins it when it touches a spinning piece.
 * autoRotation pieces spin from Start and ignore drops.
 */
using UnityEngine;

public class L14_Construction_Site_Alley : MonoBehaviour {

	public bool autoRotation = false;
	
	public bool attached = false;
	public bool rotating = false;
	// Use this for initialization
	void Start () {
		
		if (autoRotation)
		{
			rotating = true;
		}
	}
	
	// Update is called once per frame
	void Update () {
		if (rotating)
		{
			transform.RotateAround(Vector3.forward, Time.deltaTime * 2.0f);
		}
	}
	
	public void OnDrop()
	{
		if (autoRotation) return;
		attached = false;
		GameObject[] validPoints = L14_DraggerManager.instance.validPoints;
		L14_Construction_Site_Alley[] otherPieces = L14_DraggerManager.instance.otherPieces;
		for (int i = 0; i < validPoints.Length; i++)
		{
			// Within 20 units of a point, the piece snaps there and is stored in the manager's
			// slot with the same index.
			if (Vector3.Distance(transform.position, validPoints[i].transform.position) < 20)
			{
				transform.position = validPoints[i].transform.position;
				attached = true;
				L14_DraggerManager.instance.attached[i] = this;
			}
		}
		
		if (attached) {
			for (int i = 0; i < otherPieces.Length; i++) {
				if (otherPieces[i] != this)
				{
					// Rotation spreads only through overlapping collider bounds, one link per
					// call. The manager repeats these calls to carry it along a chain.
					if (otherPieces[i].collider.bounds.Intersects(this.collider.bounds) && otherPieces[i].rotating) 
					{
						rotating = true;
					}
				}
			}
			if (rotating) {
				for (int i = 0; i < otherPieces.Length; i++) {
					if (otherPieces[i] != this && otherPieces[i].attached && !otherPieces[i].rotating)
					{
						if (otherPieces[i].collider.bounds.Intersects(this.collider.bounds)) 
						{
							otherPieces[i].rotating = true;
						}
					}
				}	
			}
		}
	}
}
