/*
 * Steps through a row of MultiStateToggle elements one at a time, applying each Toggle call to the
 * current element and then moving on. CurrentPosition, optionally saved under objGUID, marks the
 * current element and picks the Cursor's local position from CursorPositions. When the last
 * element is toggled, ActionOnComplete runs.
 */
using UnityEngine;

public class ListOfMultiStateToggles : MonoBehaviour
{
	public	bool	Persist;
	public	string	objGUID = System.Guid.NewGuid().ToString();
	public	MultiStateToggle[]	Toggles;
	public	int		CurrentPosition;
	public	GameObject	Cursor;
	public	Vector3[]	CursorPositions;
	public	ActionOnHelper ActionOnComplete;
	
	// Use this for initialization
	void Start ()
	{
		if (Persist)
		{
			CurrentPosition = GameSave.GetChapterInt(objGUID, CurrentPosition);
		}
		if (Cursor != null)
		{
			// The cursor moves only when the index has an entry in CursorPositions.
			if (CurrentPosition < CursorPositions.Length)
			{
				Cursor.transform.localPosition = CursorPositions[CurrentPosition];
			}
		}
	}
	// called from MultiStateToggle Elements
	public void Toggle(int toggleIndex)
	{
		// With three toggles, calls at positions 0 and 1 advance the position, and the call at 2
		// runs ActionOnComplete without advancing, so further calls keep toggling the last
		// element.
		Toggles[CurrentPosition].Toggle(toggleIndex);
		if (CurrentPosition + 1 == Toggles.Length)
		{
			// signals the end here.
			if (ActionOnComplete != null)
			{
				ActionOnComplete.RunAction(gameObject, null);
			}
		}
		else
		{
			CurrentPosition += 1;
			if (Persist)
			{
				GameSave.SetChapterInt(objGUID, CurrentPosition);
			}
			if (Cursor != null)
			{
				if ((CursorPositions != null) && (CurrentPosition < CursorPositions.Length))
				{
					Cursor.transform.localPosition = CursorPositions[CurrentPosition];
				}
			}
		}
	}
	
	public void SetCurrentPosition(int index)
	{
		// The index is taken as given, and the cursor moves only when CursorPositions has an entry
		// for it.
		CurrentPosition = index;
		if (Cursor != null)
		{
			if (CurrentPosition < CursorPositions.Length)
			{
				Cursor.transform.localPosition = CursorPositions[CurrentPosition];
			}
		}
		if (Persist)
		{
			GameSave.SetChapterInt(objGUID, CurrentPosition);
		}
	}

}
