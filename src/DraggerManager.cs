/*
 * Runs a gear puzzle. Start, if the object's ShowHide is visible, starts the game after 0.2
 * seconds; the instance property does the same at once when first read. Each drop rebuilds the
 * attachment table, sets each gear rotating only if it turns on its own, and repeatedly aligns
 * every gear. A gear left unattached tweens back to where its drag began.
 */
using UnityEngine;
using System.Collections;

//This script is a pretty simple Puzzle Game
//for Level 10 in the game, L10_Gear_Puzzle
[AddComponentMenu("Scripts/Chap01/Level10/DraggerManager")]
public class DraggerManager : MiniGame
{
  public static DraggerManager m_instance;

  public ActionOnHelper whenPuzzleDone;
  public GameObject[] validPivots;
  public GearPiece[] gearPieces;

  public GearPiece[] attached;

  public static DraggerManager instance
  {
    get
    {
      if( m_instance == null )
      {
        m_instance = FindObjectOfType( typeof(DraggerManager) ) as DraggerManager;
        m_instance.StartGame();
      }

      return m_instance;
    }

    set
    {
      m_instance = value;
    }
  }
	
	IEnumerator RaceConditionWinner(float d)
	{
		yield return new WaitForSeconds(d);
		
		StartGame();
	}
	
  void Start()
  {
	if (GetComponent<ShowHide>().Visible)
	{
		StartCoroutine( RaceConditionWinner(0.2f) );
	}
  }

  void StartGame()
  {
	MiniGame_Initialize(this.gameObject);
    instance = this;
    attached = new GearPiece[validPivots.Length];
  }
	
	public void Skip()
	{
		MiniGame_Win();
		whenPuzzleDone.RunAction(this.gameObject, null);
	}

  public void OnDrop( GearPiece gP )
  {
    attached = new GearPiece[validPivots.Length];

    for( int i = 0; i < gearPieces.Length; ++i )
    {
      gearPieces[i].rotating = gearPieces[i].autoRotationDirection != 0;
    }

    for( int j = 0; j < gearPieces.Length; ++j )
    {
      for( int k = 0; k < gearPieces.Length; ++k )
      {
        // Align runs over every gear as many times as there are gears.
        gearPieces[k].Align();
      }
    }
	
	if( !gP.attached )
	{
		Go.to( gP.transform, 0.5f, new TweenConfig().position( gP.GetComponent<Dragger>().originalPosition, false ) );
	}
	
    CheckWin();
  }

  public void CheckWin()
  {
    bool gameWon = true;
    // Every neighbouring pair of pivots must hold rotating gears with intersecting bounds. With
    // three pivots, pairs 0-1 and 1-2 must both pass; with one pivot the loop is empty and the
    // game counts as won.
    for( int i = 1; i < attached.Length; ++i )
    {
      bool intersect = false;
      if( attached[i-1] != null && attached[i-1].rotating && attached[i] != null && attached[i].rotating )
      {
        if( attached[i - 1].collider.bounds.Intersects( attached[i].collider.bounds ) )
        {
          intersect = true;
        }
      }

      if( !intersect )
      {
        gameWon = false;
      }
    }

    if( gameWon )
    {
      MiniGame_Win();
      whenPuzzleDone.RunAction( this.gameObject, null );
    }
  }
}
