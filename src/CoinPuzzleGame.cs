/*
 * Runs a sliding-and-jumping coin puzzle on a board of CoinPuzzlePiece squares, each holding a
 * queen, a king or nothing. A click reaches Click, which moves the clicked piece into the vacant
 * square if it is one step away or can jump over a piece of the other kind. Move shifts states,
 * counts down the three-digit move counter and then checks for a win or for running out of moves.
 * Running out starts a three-second timer that Update uses to reset the board; piece visuals come
 * from clone pools built in Start.
 */
using UnityEngine;
using System.Collections.Generic;

public class CoinPuzzleGame : MiniGame
{
    public CoinPuzzlePiece[] PuzzlePieces;
    public GameObject King;
    public GameObject Queen;
    private List<GameObject> Kings = new List<GameObject>();
    private List<GameObject> Queens = new List<GameObject>();

    public CoinPuzzleCounter HundredsCounter;
    public CoinPuzzleCounter TensCounter;
    public CoinPuzzleCounter OnesCounter;
    public Mover GameOver;
    public ActionOnHelper ActionOnWin;
	public GameObject ParentForPieces;

	public AudioClip positiveMoveSound;
	public AudioClip negativeMoveSound;
    // Use this for initialization
    void Start()
    {
        // Builds pools of eight king and eight queen clones; InitPieces hands them out in
        // PuzzlePieces order, one per square holding that kind, and Move later reassigns the same
        // objects, so no visuals are created after Start.
        for (int i = 0; i < 8; ++i)
        {
            GameObject newKing = Instantiate(King) as GameObject;
            GameObject newQueen = Instantiate(Queen) as GameObject;
			newKing.transform.parent = ParentForPieces.transform;
			newQueen.transform.parent = ParentForPieces.transform;
            Kings.Add(newKing);
            Queens.Add(newQueen);
        }
        // With bReset false each square keeps its current state and the counters keep their
        // inspector values; only Reset restores the start layout and the 101-move budget.
        InitPieces(false);
        MiniGame_Initialize(this.gameObject);
    }

    public void Skip()
    {
        MiniGame_Win();
        ActionOnWin.RunAction(this.gameObject, null);
    }

    /// <summary>
    /// Win layout: the square at row 2, column 2 empty, every square above row 2 and left of centre
    /// in row 2 a queen, every square below row 2 and right of centre in row 2 a king. It needs a
    /// square at (2,2) and returns at the first square that breaks the layout; on success it fires
    /// the win itself, so callers must not win again.
    /// </summary>
    bool CheckWin()
    {
        CoinPuzzlePiece pc = GetSquare(2, 2);
        if (pc.State != CoinPuzzlePieceState.empty)
            return false;
        foreach (CoinPuzzlePiece _pc in PuzzlePieces)
        {
            if (_pc.Pos.row < 2 && _pc.State != CoinPuzzlePieceState.queen)
            {
                Debug.Log("Needs queen at " + _pc.Pos.row + " " + _pc.Pos.column);
                return false;
            }
            else if (_pc.Pos.row > 2 && _pc.State != CoinPuzzlePieceState.king)
            {
                Debug.Log("Needs king at " + _pc.Pos.row + " " + _pc.Pos.column);
                return false;
            }
            else if (_pc.Pos.row == 2 && _pc.Pos.column < 2 && _pc.State != CoinPuzzlePieceState.queen)
            {
                Debug.Log("Needs queen1 at " + _pc.Pos.row + " " + _pc.Pos.column);
                return false;
            }
            else if (_pc.Pos.row == 2 && _pc.Pos.column > 2 && _pc.State != CoinPuzzlePieceState.king)
            {
                Debug.Log("Needs king1 at " + _pc.Pos.row + " " + _pc.Pos.column);
                return false;
            }
        }
        Debug.Log("Win!");
        MiniGame_Win();
        ActionOnWin.RunAction(gameObject, null);
        return true;
    }

    void Reset()
    {
        InitPieces(true);
    }

    void InitPieces(bool bReset)
    {
        int kingIdx = 0, queenIdx = 0;
        foreach (CoinPuzzlePiece pc in PuzzlePieces)
        {
            if(bReset)
                pc.Reset();

            pc.theGame = this;
            if (pc.State == CoinPuzzlePieceState.queen)
            {
                pc.SetPiece(Queens[queenIdx]);
                ++queenIdx;
            }
            else if (pc.State == CoinPuzzlePieceState.king)
            {
                pc.SetPiece(Kings[kingIdx]);
                ++kingIdx;
            }
        }
        // Counters read 1, 0, 1, a budget of 101 moves that Move counts down one per move.
        if (bReset)
        {
            HundredsCounter.Value = 1;
            TensCounter.Value = 0;
            OnesCounter.Value = 1;
        }
    }

    /// <summary>
    /// Move never changes how many squares are empty, so the first empty square GetVacantSquare
    /// finds is the vacancy. Clicking the empty square itself, a diagonal square or one further
    /// than two away fails both tests and plays the negative sound.
    /// </summary>
    public void Click(CoinPuzzlePiece pc)
    {
        //get vacant piece
        CoinPuzzlePiece blank = GetVacantSquare();

        if (Adjacent(blank.Pos, pc.Pos, 1))
        {
            Move(blank, pc);
            return;
        }

        else if (CanJumpTo(blank, pc))
        {
            Move(blank, pc);
            return;
        }

		SceneController.instance.sfxAudioSource.PlayOneShot(negativeMoveSound);
    }

    /// <summary>
    /// True when pc sits two squares from vacant in the same row or column and the square between
    /// holds a piece of the other kind. Example: vacant (2,2), pc (2,4) checks (2,3), which must be
    /// non-empty and differ from pc's state. Any other layout leaves inBetween null and gives
    /// false.
    /// </summary>
    bool CanJumpTo(CoinPuzzlePiece vacant, CoinPuzzlePiece pc)
    {
        CoinPuzzlePiece inBetween = null;
        if (vacant.Pos.row == pc.Pos.row)
        {
            if (vacant.Pos.column + 2 == pc.Pos.column)
            {
                inBetween = GetSquare(vacant.Pos.row, vacant.Pos.column + 1);
            }
            else if (vacant.Pos.column == pc.Pos.column + 2)
            {
                inBetween = GetSquare(vacant.Pos.row, pc.Pos.column + 1);
            }
        }
        else if (vacant.Pos.column == pc.Pos.column)
        {
            if (vacant.Pos.row + 2 == pc.Pos.row)
            {
                inBetween = GetSquare(vacant.Pos.row + 1, vacant.Pos.column);
            }
            else if (vacant.Pos.row == pc.Pos.row + 2)
            {
                inBetween = GetSquare(pc.Pos.row + 1, vacant.Pos.column);
            }
        }
        return (inBetween != null && inBetween.State != CoinPuzzlePieceState.empty && inBetween.State != pc.State);
    }

    CoinPuzzlePiece GetSquare(int row, int column)
    {
        foreach (CoinPuzzlePiece pc in PuzzlePieces)
        {
            if (pc.Pos.row == row && pc.Pos.column == column)
                return pc;
        }
        return null;
    }


    /// <summary>
    /// Straight lines only: equal rows compare columns, equal columns compare rows, and a diagonal
    /// gives false. With dist 1, identical positions give 0 and fail.
    /// </summary>
    bool Adjacent(CoinPosition p1, CoinPosition p2, int dist)
    {
        if (p1.row == p2.row)
        {
            return Mathf.Abs(p1.column - p2.column) == dist;
        }
        else if (p2.column == p1.column)
        {
            return Mathf.Abs(p1.row - p2.row) == dist;
        }
        return false;
    }
    void Move(CoinPuzzlePiece vacant, CoinPuzzlePiece piece)
    {
        // just change the state to be in the new place
        vacant.State = piece.State;
        // The square objects stay in place; only the states and the attached visual move, handed
        // to the vacant square through SetPiece with the clicked square's itsPiece.
        piece.State = CoinPuzzlePieceState.empty;
        vacant.SetPiece(piece.itsPiece);

        // Counts down across three digits with a borrow. Example: 100 becomes 099, since ones 0
        // wraps to 9, tens 0 wraps to 9 and hundreds drops to 0; 101 simply becomes 100.
        if (OnesCounter.Value == 0)
        {
            OnesCounter.Value = 9;
            if (TensCounter.Value == 0)
            {
                TensCounter.Value = 9;
                HundredsCounter.Value = HundredsCounter.Value - 1;
            }
            else
                TensCounter.Value = TensCounter.Value - 1;
        }
        else
            OnesCounter.Value = OnesCounter.Value - 1;

			SceneController.instance.sfxAudioSource.PlayOneShot(positiveMoveSound);

        // it's a win!
        if (CheckWin())
        {
            return;
        }
        // check for out of moves
        else if (HundredsCounter.Value == 0 && TensCounter.Value == 0 && OnesCounter.Value == 0)
        {
            // The win test runs first, so a move that wins while using the last move counts as a
            // win. At zero moves GameOver.Move() runs now and again from Update three seconds
            // later, just before the reset.
            bGameOverMove = true;
            gameOverResetTime = Time.time + 3.0f;
            GameOver.Move();
            return;
        }

    }

    /// <summary>
    /// Shared with Update: set when moves run out, together with the time after which the board
    /// resets.
    /// </summary>
    bool bGameOverMove = false;
    float gameOverResetTime;

    CoinPuzzlePiece GetVacantSquare()
    {
        foreach (CoinPuzzlePiece pc in PuzzlePieces)
        {
            if (pc.State == CoinPuzzlePieceState.empty)
                return pc;
        }
        return null;
    }

    /// <summary>
    /// Polls the game-over timer each frame; clearing bGameOverMove after Reset makes the delayed
    /// reset run once per game over.
    /// </summary>
    void Update()
    {
        if (bGameOverMove && Time.time > gameOverResetTime)
        {
            GameOver.Move();
            Reset();
            bGameOverMove = false;
        }
    }
}
