/*
 * Handles the coin puzzle's spots. Each CoinPuzzlePiece saves its starting state in Start so that
 * Reset can restore it. It passes clicks on non-empty spots to the game and moves an assigned
 * piece object onto its own position. CPAdjacency holds a spot index with up to four neighbour
 * indices, and unused neighbours are -1.
 */
using UnityEngine;
using System;

[System.Serializable]
public class CoinPosition
{
	public int row;
	public int column;
}

public class CoinPuzzlePiece : HotSpot 
{
	public CoinPuzzlePieceState State;
	private CoinPuzzlePieceState OriginalState;
	public CoinPosition Pos;	
	public GameObject itsPiece;
	public CoinPuzzleGame theGame;
	
	// Use this for initialization
	void Start () 
	{
		OriginalState = State;
	}
	
	protected override bool ClickActionSubclass(ref POINTER_INFO ptr)
	{
		// Returning false on an empty spot makes HotSpot.OnInput skip the precondition check and
		// the click actions.
		if (State == CoinPuzzlePieceState.empty) return false;
		theGame.Click(this);
		return true;
	}
			
	// Update is called once per frame
	void Update () 
	{
	
	}
	
	public void SetPiece(GameObject go)
	{
		itsPiece = go;
		itsPiece.transform.position = transform.position;
	}
	
	public void Reset()
	{
		State = OriginalState;
	}
}

class CPAdjacency
{
	// Index of this coin
	public int index;
	
	// Indices of adjacent Spots
	// -1 if no connection
	public int to1;
	public int to2;
	public int to3;
	public int to4;
	
	public CPAdjacency(int _idx, int _to1, int _to2)
	{
		index = _idx;
		to1 = _to1;
		to2 = _to2;
		to3 = to4 = -1;
	}

	public CPAdjacency(int _idx, int _to1, int _to2, int _to3)
	{
		index = _idx;
		to1 = _to1;
		to2 = _to2;
		to3 = _to3;
		to4 = -1;
	}
	public CPAdjacency(int _idx, int _to1, int _to2, int _to3, int _to4)
	{
		index = _idx;
		to1 = _to1;
		to2 = _to2;
		to3 = _to3;
		to4 = _to4;
	}
}
