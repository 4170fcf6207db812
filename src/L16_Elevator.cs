using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Three rounds on a 5x5 grid of 25 buttons, where index = row * 5 + column. CheckWin advances
/// round from 0 to 2 and past it.
/// </summary>
public class L16_Elevator : MiniGame {
	
	//0 - 24
	public GameObject[] buttons;
	public GameObject[] chessPieces, kingPieces;
	public GameObject[] startLightOutPieces;
	
	//For the reordering of the chess pieces
	public int[] buttonToChess;
	private int[] evalButtons = new int[] { -1, -1 };
	
	//For the king placement puzzle
	public List<int> kingPlaces;
	
	//The button to start the game
	public GameObject beginGameHS;
	
	public AudioClip buttonSound;
	
	//The action that happens when this puzzle is completed
	public ActionOnHelper winCondition;
	
	//Make sure this is never below 0! And above 2! That's not good.
	public int round;
	
	//The objective for each round.
	public CutScene objective;
	
	/// <summary>
	/// Every button with a HotSpot is routed to EvaluateButton with its own index as an int
	/// argument.
	/// </summary>
	void BeginGame() {
		MiniGame_Initialize( this.gameObject );
		
		//Disable the little button that starts the puzzle
		beginGameHS.collider.enabled = false;
		
		//Put action on all the buttons
		for( int i = 0; i < buttons.Length; ++i ) {
			HotSpot hs = buttons[ i ].GetComponent<HotSpot>();
			
			if( hs != null ) {
				hs.ActionsOnClick.methodName = "EvaluateButton";
				hs.ActionsOnClick.reflectTo = this;
				hs.ActionsOnClick.arg = i.ToString();
				hs.ActionsOnClick.isInt = true;
			}
		}
		
		//Follow the set sequence on how to start the first round
		StartRound();
		
	}
	
	void StartRound() {
		switch( round ) {
			case 0:
				objective.UpdateObjective( 1 );
				
				// The list is cleared, then pressing 12 puts the first king on the centre square
				// and runs the usual redraw and win check.
				kingPlaces = new List<int>();
				
				//Light the whole thing up, similar to lights out, basically the ONLY part exactly like lights out.
				EvaluateButton( 12 );
				break;
				
			case 1:
				objective.UpdateObjective( 2 );
				
				//Turn off all button collider & renderers
				for( int i = 0; i < buttons.Length; ++i ) {
					buttons[ i ].renderer.enabled = false;
				}
				// Only the centre stays unclickable, because it gets no chess piece below; every
				// other collider is left as round 0 set it.
				buttons [ 12 ].collider.enabled = false;
				
				//Shuffle chess pieces
				List<int> shuffleList = new List<int>();
				for( int i = 0; i < chessPieces.Length; ++i ) {
					shuffleList.Add( i );
				}
				
				ShuffleList( ref shuffleList );
				
				int shuffleIteration = 0;
				buttonToChess = new int[ buttons.Length ];
				
				//Set chess pieces in random places
				for( int i = 0; i < buttons.Length; ++i ) {
					// The centre is skipped, so 24 buttons take pieces. chessPieces needs at least
					// 24 entries.
					if( i != 12 ) {
						buttonToChess[ i ] = shuffleList[ shuffleIteration ];
						chessPieces[ shuffleList[ shuffleIteration ] ].transform.position = buttons[ i ].transform.position;
						chessPieces[ shuffleList[ shuffleIteration ] ].renderer.enabled = false;
						++shuffleIteration;
					}
				}
				break;
				
			case 2:
				objective.UpdateObjective( 3 );
				
				//Turn on all buttons
				for( int i = 0; i < buttons.Length; ++i ) {
					buttons[ i ].renderer.enabled = true;
					buttons[ i ].collider.enabled = true;
				}
				
				//There is some glitchy lights that turn on. Turn it off.
				for( int i = 0; i < startLightOutPieces.Length; ++i ) {
					startLightOutPieces[ i ].renderer.enabled = false;
				}
				break;
		}
	}
	
	void EvaluateButton( int buttonI ) {
		//Play a button sound
		if( buttonSound != null ) {
			SceneController.instance.sfxAudioSource.PlayOneShot( buttonSound );
		}
		
		//A local variable for buttons. Saves work.
		GameObject button = buttons[ buttonI ];
		
		//To evaluate what kind of logic in order to use for this class based on the round we're on.
		switch( round ) {
			case 0:
				// Clicking a placed king removes it. A fourth king is ignored and returns before
				// CheckWin.
				if( kingPlaces.Contains( buttonI ) ) {
					kingPlaces.Remove( buttonI );
					
				} else 
				if( kingPlaces.Count < 3 ) {
					
					kingPlaces.Add( buttonI );
					
				}else {
					return;
					
				}
				
				//Hides all buttons
				for( int i = 0; i < buttons.Length; ++i ) {
					// A visible button marks a square covered by some king's lines. Round 0 is won
					// once all 25 are visible.
					buttons[ i ].renderer.enabled = false;
				}
				
				//Show circles surrounding buttons
				for( int i = 0; i < kingPlaces.Count; ++i ) {

					int kingPos = kingPlaces[ i ];
					// For example, kingPos 13 gives column 3, row 2.
					int kingXPos = ( kingPos % 5 );
					int kingYPos = ( int )Mathf.Floor( kingPos / 5 );

					//For cross board
					for( int j = -5; j < 5; ++j ) {

						//Vertical
						if( 0 <= ( kingXPos + j ) && ( kingXPos + j ) < 5 ) {
							// j runs from -5 to 4. kingPos + j stays in the king's row while
							// column + j is within 0..4.
							buttons[ kingPos + j ].renderer.enabled = true;
						}

						//Horizontal
						if( 0 <= ( kingYPos + j ) && ( kingYPos + j ) < 5 ) {
							buttons[ kingPos + ( j * 5 ) ].renderer.enabled = true;
						}

						//Diagonal
						if( 0 <= ( kingXPos + j ) && ( kingXPos + j ) < 5 &&
							0 <= ( kingYPos + j ) && ( kingYPos + j ) < 5 ) {
							// A step of 6 moves one row and one column the same way. The step of 4
							// below follows the other diagonal.
							buttons[ kingPos + ( j * 5 ) + j ].renderer.enabled = true;
						}

						if( 0 <= ( kingXPos - j ) && ( kingXPos - j ) < 5 &&
							0 <= ( kingYPos + j ) && ( kingYPos + j ) < 5 ) {
							buttons[ kingPos + ( j * 5 ) - j ].renderer.enabled = true;
						}
					}
				}

				//Move down the kings to where the buttons were pressed
				for( int i = 0; i < kingPieces.Length; ++i ) {
					// Unused kings are parked far above the board.
					if( i < kingPlaces.Count ) {
						kingPieces[ i ].transform.position = buttons[ kingPlaces[ i ] ].transform.position - Vector3.forward * 10f;

					}else {
						kingPieces[ i ].transform.position = Vector3.up * 2000f;

					}
				}
				break;
				
			case 1:
				//Selecting logic
				if( evalButtons[ 0 ] == -1 ) {
					evalButtons[ 0 ] = buttonI;
					chessPieces[ buttonToChess[ buttonI ] ].renderer.enabled = true;
					
				}else 
				if( evalButtons[ 1 ] == -1 ) {
					evalButtons[ 1 ] = buttonI;
					chessPieces[ buttonToChess[ buttonI ] ].renderer.enabled = true;
					
					//Turn off colliders
					int bPos0 = buttonToChess[ evalButtons[ 0 ] ];
					int bPos1 = buttonToChess[ evalButtons[ 1 ] ];
					
					//Match?
					if(
						( bPos0 % 2 == 0 && bPos1 == bPos0 + 1 ) ||
						( bPos1 % 2 == 0 && bPos0 == bPos1 + 1 )
					){
						// A matched pair loses its colliders. Round 1 ends when no collider is
						// left enabled.
						buttons[ evalButtons[ 0 ] ].collider.enabled = false;
						buttons[ evalButtons[ 1 ] ].collider.enabled = false;
						
					}else {
						buttons[ evalButtons[ 0 ] ].collider.enabled = true;
						buttons[ evalButtons[ 1 ] ].collider.enabled = true;
						
					}
					
				}else {
					// A third click hides the previous pair if it didn't match, clears both picks
					// and replays this click as a new first pick.
					int bPos0 = buttonToChess[ evalButtons[ 0 ] ];
					int bPos1 = buttonToChess[ evalButtons[ 1 ] ];
					
					if(
						!(
							( bPos0 % 2 == 0 && bPos1 == bPos0 + 1 ) ||
							( bPos1 % 2 == 0 && bPos0 == bPos1 + 1 )
						)
					) {
						chessPieces[ buttonToChess[ evalButtons[ 0 ] ] ].renderer.enabled = false;
						chessPieces[ buttonToChess[ evalButtons[ 1 ] ] ].renderer.enabled = false;	
					}
					
					evalButtons = new int[]{ -1, -1 };
					
					EvaluateButton( buttonI );
				}
				break;
				
			case 2:
				//Lights out logic
				//Convert button to 2d space
				int xPos = ( buttonI % 5 );
				int yPos = ( int )Mathf.Floor( buttonI / 5 );
						
				for( int i = -1; i <= 1; ++i ) {
					
					if( i == 0 ) {
						buttons[ buttonI ].renderer.enabled = !buttons[ buttonI ].renderer.enabled;
						continue;
					}
					
					//Lights around it
					if( 0 <= ( xPos + i ) && ( xPos + i ) < 5 ) {
						buttons[ buttonI + i ].renderer.enabled = !buttons[ buttonI + i ].renderer.enabled;
					}
					
					if( 0 <= ( yPos + i ) && ( yPos + i ) < 5 ) {
						buttons[ buttonI + ( i * 5 ) ].renderer.enabled = !buttons[ buttonI + ( i * 5 ) ].renderer.enabled;
					}
				}
				break;
		}
		
		CheckWin();
	}
	
	void CheckWin() {
		switch( round ) {
			case 0:
				bool anyUncovered = false;
				for( int i = 0; i < buttons.Length; ++i ) {
					if( !buttons[ i ].renderer.enabled ) {
						anyUncovered = true;
					}
				}
			
				if( !anyUncovered ) {
					++round;
					StartRound();
				}
				break;
				
			case 1:
				bool anyUnmatched = false;
				for( int i = 0; i < buttons.Length; ++i ) {
					if( buttons[ i ].collider.enabled ) {
						anyUnmatched = true;
					}
				}
				
				if( !anyUnmatched ) {
					for( int i = 0; i < chessPieces.Length; ++i ) {
						// Chess pieces are parked off the board before the lights-out round.
						chessPieces[ i ].transform.position = Vector3.up * 2000f;
					}
					++round;
					StartRound();
				}
				break;
			
			case 2:
				bool anyUnlit = false;
				for( int i = 0; i < buttons.Length; ++i ) {
					if( !buttons[ i ].renderer.enabled ) {
						anyUnlit = true;
					}
				}
				
				if( !anyUnlit ) {
					MiniGame_Win();
			
					//Init an action on this minigame win
					winCondition.RunAction(this.gameObject, null);
			
					// round becomes 3, which no switch handles, so later presses only play the
					// sound.
					++round;
					StartRound();
				}
				break;
		}
				
	}
	
	public void Skip() {
		MiniGame_Win();
		
		//Init an action on this minigame win
		winCondition.RunAction(this.gameObject, null);
	}
	
	/// <summary>
	/// Swaps each slot with a random one at or after it. Random.Range with ints excludes the max,
	/// so rand is in i..Count-1.
	/// </summary>
	void ShuffleList( ref List<int> nums ) {
		for( int i = 0; i < nums.Count; ++i ) {
			int temp = nums[ i ];
			int rand = Random.Range( i, nums.Count );

			nums[ i ] = nums[ rand ];
			nums[ rand ] = temp;
		}
	}
}
