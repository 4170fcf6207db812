/*
 * Three piece states, empty, king and queen, valued zero through two.
 */
using UnityEngine;

public enum CoinPuzzlePieceState
{	empty
	,king
	,queen
}
