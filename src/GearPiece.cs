/*
 * Moves a draggable gear in a gear-chain puzzle. Dropping it hands it to DraggerManager, and Align
 * snaps it onto its own target pivot when it is within 20 units. An attached gear starts turning
 * if it overlaps a turning gear, then starts any attached idle gear it overlaps.
 */
using UnityEngine;

public class GearPiece : MonoBehaviour {

	public int autoRotationDirection;
	public int rotationDir = 1;
	public bool rotating;
	[HideInInspector]
	public bool attached;
	public Transform winningPiece;

	void Start()
	{
		// A nonzero autoRotationDirection marks a driver gear that is attached and turning from
		// the start, which Align leaves alone.
		if (autoRotationDirection != 0)
		{
			attached = true;
			rotating = true;

			rotationDir = autoRotationDirection;
		}

		GetComponent<Dragger>().OnDropEvent += new Dragger.OnVoidDelegate(OnDrop);
	}

	void Update()
	{
		if (rotating)
		{
			transform.RotateAround (Vector3.forward, Time.deltaTime * 2f * rotationDir);
		}
	}

	public void OnDrop()
	{
		DraggerManager.instance.OnDrop (this);
	}

	public void Align()
	{
		if (autoRotationDirection != 0)
			return;

		attached = false;

		GameObject[] pivotPoints = DraggerManager.instance.validPivots;

		GearPiece[] otherGears = DraggerManager.instance.gearPieces;
		int pivotToOccupy = -1;

		for (int i = 0; i < pivotPoints.Length; i++)
		{
			if (pivotPoints[i].transform == winningPiece)
			{
				if (Vector3.Distance(transform.position, pivotPoints[i].transform.position) < 20)
				{
					transform.position = pivotPoints[i].transform.position;
					attached = true;
					pivotToOccupy = i;
					DraggerManager.instance.attached[i] = this;
				}
			}
		}

		if (attached)
		{
			// Clearing the click method stops a placed gear from reacting to clicks.
			GetComponent<HotSpot>().ActionsOnClick.methodName = string.Empty;

			for (int i = 0; i < otherGears.Length; i++)
			{
				if (otherGears[i] != this)
				{
					if (otherGears[i].collider.bounds.Intersects(collider.bounds))
					{
						if (otherGears[i].rotating) {
							rotating = true;
						}
					}
				}
			}

			if (rotating)
			{
				// Spreading is one step per call: a gear started here starts its own neighbours
				// only when its own Align runs.
				for (int i = 0; i < otherGears.Length; i++)
				{
					if (otherGears[i] != this)
					{
						if (otherGears[i].attached && !otherGears[i].rotating)
						{
							if (otherGears[i].collider.bounds.Intersects(collider.bounds))
							{
								otherGears[i].rotating = true;
							}
						}
					}
				}
			}
		}
	}
}
