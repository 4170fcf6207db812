/*
 * Moves this object's local position to a target over duration seconds, either at once or by
 * linear interpolation in Update. The target is either the absolute position or, with
 * RelativeMotion, an offset added to the current position. With Toggle, a call after a completed
 * move goes back to the original position. Whether it has moved is saved under objGUID and
 * restored in Start. ActionsBefore and ActionsAfter run when moving out and are reverted when the
 * move ends at the original position.
 */
using UnityEngine;

public class Mover : MonoBehaviour
{
	public  bool 			Persist = true;
	public	string			objGUID = System.Guid.NewGuid().ToString();
	/// <summary>
	/// When set, Move works only once per component instance; hasMovedOnce is not saved.
	/// </summary>
	public	bool			moveOnceDamnt;
	bool	hasMovedOnce;
	public 	float			duration;
	public  ActionOnHelper 	ActionsBefore;
	public  ActionOnHelper 	ActionsAfter;
	public	Vector3			position;
	public	bool			Toggle;
	public	bool			bMoved;
	public	bool			UseCurrentPosAsStartPos;
	public  bool			RelativeMotion;
	bool					bMoving;
	Vector3					origPosition;
	float					startTime;
	float					endTime;
	Vector3					startPos;
	Vector3					endPos;
	
	void Start()
	{
		if (RelativeMotion)
		{
			// Relative motion always starts from where the object is now.
			UseCurrentPosAsStartPos = true;
		}
		// Captured before the saved state is applied, so this stays the scene placement and is
		// where a toggled absolute move returns.
		origPosition = gameObject.transform.localPosition;
		bool	Moved = false;
		if (Persist && GameSave.instance != null && GameSave.instance.ReadMovedState(objGUID, out Moved))
		{
			bMoved = Moved;
		}
		if (bMoved)
		{
			if (RelativeMotion) {
				gameObject.transform.localPosition += position;
			} else {
				gameObject.transform.localPosition = position;
			}
		}
	}
	
	public void Move()
	{
		// A repeat call under moveOnceDamnt returns before any state, save or action changes.
		if(moveOnceDamnt && hasMovedOnce)
		{
			return;
		}
		startTime = Time.time;
		endTime = Time.time + duration;
		if (Toggle && bMoved)
		{
			// Moving back starts from the target position, or from the current one with
			// UseCurrentPosAsStartPos, so without it the move may jump if the object was elsewhere.
			startPos = position;
			if (UseCurrentPosAsStartPos)
			{
				startPos = gameObject.transform.localPosition;
				endPos = origPosition;
			}
			else 
			{
				endPos = origPosition;
			}
			if (RelativeMotion)
			{
				// Relative return subtracts the offset from the current position, so (15,0,0) with
				// position (10,0,0) goes back to (5,0,0).
				startPos = gameObject.transform.localPosition;
				endPos = startPos;
				endPos -= position;
			}
			
			bMoved = false;
		}
		else 
		{
			if (UseCurrentPosAsStartPos)
			{
				startPos = gameObject.transform.localPosition;
			}
			else 
			{
				startPos = origPosition;
			}

			endPos = position;
			if (RelativeMotion)
			{
				endPos = startPos;
				endPos += position;
			}

			bMoved = true;
		}
		// The new state is saved before the move runs, so a move still in progress already counts
		// as done in the save.
		if (Persist && GameSave.instance != null)
		{
			GameSave.instance.WriteMovedState(objGUID, bMoved);
		}
		if (ActionsBefore != null)
		{
			// A move that ends at origPosition counts as a return, so the actions are reverted
			// instead of run; Vector3 equality here is Unity's near-equality.
			if (Toggle && endPos == origPosition) 
			{
				ActionsBefore.Revert();
			}
			else {
				ActionsBefore.RunAction(gameObject, null);
			}
		}
		// A zero or negative duration jumps to endPos and settles the after-actions at once,
		// without Update.
		if (duration <= 0)
		{
			gameObject.transform.localPosition = endPos;
			if (ActionsAfter != null)
			{
				if (Toggle && endPos == origPosition) 
				{
					ActionsAfter.Revert();
				}
				else {
					ActionsAfter.RunAction(gameObject, null);
				}
			}
		}
		else
		{
			bMoving = true;
		}
		if (moveOnceDamnt) { hasMovedOnce = true; } 
	}
	
	public bool IsMoving () { return bMoving; }
	
	void Update()
	{
		if (bMoving)  
		{
			if (Time.time >= endTime)
			{
				// The last frame snaps to endPos, so rounding in the interpolation is not left
				// behind.
				gameObject.transform.localPosition = endPos;
				bMoving = false;
				if (ActionsAfter != null)
				{
					if (Toggle && endPos == origPosition) 
					{
						ActionsAfter.Revert();
					}
					else 
					{
						ActionsAfter.RunAction(gameObject, null);
					}
				}
			}
			else
			{
				// Example: duration 2 and 0.5 s elapsed give 0.25, so a move from (0,0,0) to
				// (8,4,0) is at (2,1,0).
				float portionDone = (Time.time - startTime) / (endTime - startTime);
				Vector3 xyz = startPos;
				xyz.x += portionDone * (endPos.x - startPos.x);
				xyz.y += portionDone * (endPos.y - startPos.y);
				xyz.z += portionDone * (endPos.z - startPos.z);
				gameObject.transform.localPosition = xyz;
			}
		}
	}
}
