/*
 * Runs a sliding-tile puzzle on a grid. The grid is kept as a row-major array of chits with a null
 * entry for the open slot. Clicking a SliderChit calls TryMove, which finds the open slot, checks
 * that the chit is an orthogonal neighbour of it, and then has Move update the array and start a
 * MoveHelper. Update advances that MoveHelper each frame. After each move CheckWin compares the
 * layout with Solution, or in card mode checks the corner and centre slots. Start measures the
 * cell spacing that Move and SetToSolution rely on.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

[Serializable]
public class ChitPosition
{
	public int Row;
	public int Column;

	public ChitPosition()
	{
		this.Row = 0;
		this.Column = 0;
	}

	public ChitPosition(int _row, int _column)
	{
		Row = _row;
		Column = _column;
	}

	/// <summary>
	/// True only for a cell one step away in the same row or column. For example, (1,2) to (1,3) is
	/// true, while (1,2) to (2,3) and (1,2) to itself are false.
	/// </summary>
	public bool CanMoveTo(ChitPosition dest)
	{
		if (Row == dest.Row)
		{
			if (Math.Abs(Column - dest.Column) == 1)
			{
				return true;
			}
		}

		if (Column == dest.Column)
		{
			if (Math.Abs(Row - dest.Row) == 1)
			{
				return true;
			}
		}

		return false;

	}

	/// <summary>
	/// Gives the offset from src to this cell, scaled by the cell spacing, with z left at 0. For
	/// example, from (0,1) to (1,3) with dx 2 and dy -2 it gives x = 2*2 = 4 and y = -2*1 = -2.
	/// </summary>
	public Vector3 GetVectorFrom(ChitPosition src, float dx, float dy)
	{

		return new Vector3()
		{

			x = dx * (this.Column - src.Column),
			y = dy * (this.Row - src.Row)

		};
	}
}

public class SliderChit : HotSpot {
	public SliderGame		Game;

	public ChitPosition	Position;


	/// <summary>
	/// A click moves the chit only when its EnabledWhen conditions pass; it returns false either
	/// way.
	/// </summary>
	protected override bool ClickActionSubclass(ref POINTER_INFO ptr)
	{
		Precondition p = null;

        //test for disabled
        if (EnabledWhen.CheckConditions(ref p)) {
            //try to move
            Game.TryMove(this);
        }

        return false;
    }

}

public class SliderGame : MiniGame
{
	
	/// <summary>
	/// Holds chits in row-major order, so slot index = row*nColumns+column. A null entry marks the
	/// open slot.
	/// </summary>
	public SliderChit[] Chits;

	public SliderChit[] Solution;

	public ActionOnHelper ActionOnWin;

	public int	nRows = 3;
	public int	nColumns = 4;

	private float dx;
	private float dy;

	private float SlideDuration = 0.25f;

	/// <summary>
	/// Only one slide is animated at a time.
	/// </summary>
	private MoveHelper mover = null;

	public SliderChit[] Cardsliders;

	public AudioClip chitSlide;

	public MiniGame Game;

	void Update()
	{
		if (mover != null)
		{
			if (mover.Update())
			{
				mover = null;
			}
		}
	}

	// Use this for initialization
	void Start ()
	{
		MiniGame_Initialize( this.gameObject );

		// Takes dx from the first pair of non-null chits side by side in row 0. If no such pair
		// exists, dx stays 0.
		for (int c=0; c<nColumns-1;c++)
		{
			if (Chits[c] != null && Chits[c+1] != null)
			{
				dx = Chits[c+1].gameObject.transform.position.x - Chits[c].gameObject.transform.position.x;
				break;
			}

		}

		// Takes dy from row 0 and the row below it, so Chits needs at least 2*nColumns entries.
		for (int r=0;r<nColumns;r++)
		{
			if (Chits[r] != null && Chits[r+nColumns] != null)
			{
				dy = Chits[r+nColumns].gameObject.transform.position.y - Chits[r].gameObject.transform.position.y;
				break;
			}
		}

		// Snaps to the solved layout only after dx and dy are known, since SetToSolution moves
		// chits by them.
		if (bWon)
		{
			SetToSolution();
		}

		Debug.Log("Slider Game dx " + dx + " dy " + dy);

	}

	/// <summary>
	/// In normal mode every slot must hold the same chit as Solution, including the null at the
	/// same index. In card mode order is skipped and only CheckEyeWin decides.
	/// </summary>
	void CheckWin()
	{
		//when slider's are used for card, no sliding in order necessary to win
		if(Cardsliders.Length == 0){
			
			for (int c=0;c<Chits.Length;c++)
			{
				if (Chits[c] != Solution[c])
				{
					return;
				}
			}
			
		}

		if(CheckEyeWin()){
			Debug.Log("TryWin: Win");

			MiniGame_Win();

            ActionOnWin.RunAction(this.gameObject, null);
		}


    }

	/// <summary>
	/// In card mode this needs slot 4 empty and slots 0, 2, 6 and 8 each holding a chit from
	/// Cardsliders. These indexes are the centre and corners of a 3x3 grid.
	/// </summary>
	bool CheckEyeWin(){

		//when slider's are used for card, no sliding in order necessary to win
		if(Cardsliders.Length == 0){
			return true;
		}

		List<SliderChit> corners = new List<SliderChit>();
		corners.Add(Chits[0]);
		corners.Add(Chits[2]);
		corners.Add(Chits[6]);
		corners.Add(Chits[8]);

		//solve condition for center card
		if(Chits[4] != null){
			return false;
		}

		//solve condition for other pieces
		foreach(SliderChit c in corners){
			bool foundInList = false;
			foreach(SliderChit s in Cardsliders){
				if(s == c){
					foundInList = true;
				}
			}
			if(!foundInList){
				//should disable win if any of the positions above are false
				return false;
			}
		}

		return true;

	}

	
	/// <summary>
	/// Walks the array in row-major order and returns the position of the first null. For example,
	/// with nColumns 4, index 6 gives row 1, column 2. If no slot is null it returns (0,0).
	/// </summary>
	ChitPosition GetOpenSlot()
	{
		int row = 0;
		int column = 0;

		for (int c=0;c<this.Chits.Length;c++)
		{
			if (this.Chits[c] == null)
			{
				return new ChitPosition(row,column);
			}

			column++;

			if (column >= this.nColumns)
			{
				column = 0;
				row++;
			}
		}

		return new ChitPosition(0,0);


	}

	
	public void TryMove(SliderChit theChit)
	{

		if (bWon)
		{
			return;
		}

		ChitPosition newSlot = this.GetOpenSlot();

		Debug.Log("TryMove Open Slot " + newSlot.Row + " " + newSlot.Column);
		Debug.Log("From  Slot " + theChit.Position.Row + " " + theChit.Position.Column);


		if (theChit.Position.CanMoveTo(newSlot))
		{
			this.Move(theChit, newSlot);
			SceneController.instance.sfxAudioSource.PlayOneShot(chitSlide);
			CheckWin();
		}


	}

	
	/// <summary>
	/// Copies Solution into Chits, then shifts each misplaced chit by its cell difference so its
	/// transform and Position agree with its slot.
	/// </summary>
	public void SetToSolution()
	{
		for (int c=0;c<Chits.Length;c++)
		{
			Chits[c] = Solution[c];
		}

		int row = 0, col = 0;
		for (int c=0;c<Chits.Length;c++)
		{
			if (Chits[c] != null)
			{

				if (Chits[c].Position.Row != row ||
				    Chits[c].Position.Column != col)
				{

					ChitPosition NewPos = new ChitPosition(row,col);
					
					Chits[c].gameObject.transform.localPosition += NewPos.GetVectorFrom(Chits[c].Position, dx, dy);
					Chits[c].Position = NewPos;
					
				}
			}
			col++;
			if (col >= nColumns)
			{
				col = 0;
				row ++;
			}
		}
	}
	
	public void SkipGame()
	{
		SetToSolution();
		CheckWin();
	}

	//Added for LabsSkip
	public void Skip(){
		SkipGame();
	}

	
	/// <summary>
	/// Any running slide is finished first so the earlier chit lands exactly. pos and delta both
	/// use the old Position, so theChit.Position must be updated last.
	/// </summary>
	private void Move(SliderChit theChit, ChitPosition cp)
	{

		if (mover != null)
		{
			mover.Finish();
		}

		Debug.Log("Move CHit");
		int pos = theChit.Position.Row * nColumns + theChit.Position.Column;
		int newPos = cp.Row * nColumns + cp.Column;
		this.Chits[newPos] = theChit;
		this.Chits[pos] = null;
		
		Vector3 delta = cp.GetVectorFrom(theChit.Position, dx, dy);
		
		Debug.Log("SliderGame: Move By " + delta);
		
		mover = new MoveHelper(theChit.gameObject, theChit.gameObject.transform.localPosition, theChit.gameObject.transform.localPosition + delta, SlideDuration);

		
		theChit.Position = cp;
	}

	public void SizeGame()
	{
		this.gameObject.transform.localScale = new Vector3(0.85f, 0.85f, 0.85f);

	}
	
}

/// <summary>
/// Moves an object linearly from startPos to endPos between startTime and endTime, using Time.time.
/// Update returns true once the move is done, and Finish snaps the object to the end.
/// </summary>
class MoveHelper
{

	float startTime, endTime;
	Vector3 startPos, endPos;
	GameObject gameObject;
	bool bMoving = false;

	public MoveHelper(GameObject go, Vector3 _startPos, Vector3 _endPos, float duration)
	{
		this.gameObject = go;

		this.startPos = _startPos;
		this.endPos = _endPos;

		this.startTime = Time.time;
		this.endTime = Time.time + duration;

		this.bMoving = true;
	}

	public float Duration
	{
		get
		{
			return endTime - startTime;
		}
	}

	public void Finish()
	{
		this.gameObject.transform.localPosition = this.endPos;
		this.bMoving = false;
		
	}

	public bool Update()
	{
		if (this.bMoving)
		{

			if (Time.time >= endTime)
			{
				this.gameObject.transform.localPosition = this.endPos;
				this.bMoving = false;
			}
			else
			{
				// For example, with a 0.25 s slide and 0.1 s elapsed, t = 0.4.
				float t = (Time.time - startTime) / (endTime - startTime);
				
				Vector3 position = this.startPos;
				position.x = position.x + t * (endPos.x - startPos.x);
				position.y = position.y + t * (endPos.y - startPos.y);
				position.z = position.z + t * (endPos.z - startPos.z);
				this.gameObject.transform.localPosition = position;
			}
		}

		//returns whether it is finished moving or not
		return !this.bMoving;

	}

}
