/*
 * Runs a road-laying chase on a 10 by 8 grid of HotSpots indexed as x * 8 + y, so a step of ±8
 * changes x and ±1 changes y. Clicking a space calls AddPuzzlePiece with its index. A valid move
 * places the head of the piece queue there, deletes the tile two steps behind the car and tweens
 * the car forward. When the queue empties, the enemy car first lays up to three random tiles, then
 * three new pieces are queued. A disabled grid collider marks an occupied space.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

[AddComponentMenu("Scripts/Chap01/Level09/ChaseMiniGame")]
public class ChaseMiniGame : MiniGame {
	public GameObject[] m_roadPieces;

	public int m_randomRoadPieceCount = 2;
	public int m_randomBlockPieceCount = 10;
	
	public GameObject m_grid;
	public HotSpot[] m_gridSpaces;
	
	private List<GameObject> m_puzzlePieces = new List<GameObject>();
	public HotSpot m_destroyButton;
	public GameObject[] m_blockPieces;
	
	/// <summary>
	/// Parallel to m_gridSpaces: the road tile standing on each space, or null.
	/// </summary>
	private GameObject[] m_roadSpaces;

	public GameObject m_startingRoadPiece;
	public GameObject[] m_startingBlockPlaces;
	public GameObject[] m_startingRoadPlaces;

	Vector2 pieceOffset = Vector2.zero;
	
	public GameObject car;
	public GameObject badcar;
	public GameObject m_entrance;
	/// <summary>
	/// Each road, the player's here and the enemy's below, is two tiles long. prev is the tile
	/// behind and curr the tile ahead, and the car waits on the boundary between them.
	/// </summary>
	private int prevPiece, currPiece;
	private int enemyPrevPiece, enemyCurrPiece;
	public float gameTime = 30.0f;
	public GameObject[] initPieces;
	/// <summary>
	/// Screen slots for the piece queue; entry i of m_puzzlePieces is tweened to slot i.
	/// </summary>
	private Vector3[] puzzlePiecePositions;
	/// <summary>
	/// Index into m_roadPieces for the next queued piece, advanced in NewPlayerRoundRoutine.
	/// </summary>
	private int puzzleIncrementor = 0;

	public ActionOnHelper m_winCondition;
	public ActionOnHelper m_loseCondition;
	public ActionOnHelper m_incorrectRoadAction;

    private float gameTimer;
	
	/// <summary>
	/// Seconds left before the destroy button reappears after a discard.
	/// </summary>
	private float destroyTimer = 0;

	/// <summary>
	/// Positions each car was last seen at, used by Update to face the car along its motion.
	/// </summary>
	Vector3 carLastPos = Vector3.zero;
	Quaternion carTargetRot = Quaternion.identity;
	Vector3 ecarLastPos = Vector3.zero;
	Quaternion ecarTargetRot = Quaternion.identity;
	
	void Start() 
	{ 
	  MiniGame_Initialize( this.gameObject );
		
		// Seeds Unity's generator from the clock so block layouts and enemy moves differ between
		// runs.
		Random.seed = (int)System.DateTime.UtcNow.Ticks;
		
		m_roadSpaces = new GameObject[ m_gridSpaces.Length ];
	  for( int i = 0; i < m_gridSpaces.Length; ++i )
	  {
	    // Each space passes its own index to AddPuzzlePiece when clicked.
	    m_gridSpaces[i].ActionsOnClick.reflectTo = this;
	    m_gridSpaces[i].ActionsOnClick.methodName = "AddPuzzlePiece";
	    m_gridSpaces[i].ActionsOnClick.isInt = true;
	    m_gridSpaces[i].ActionsOnClick.arg = i.ToString();
	  }
	
		m_destroyButton.ActionsOnClick.reflectTo = this;
	  	m_destroyButton.ActionsOnClick.methodName = "RemovePuzzlePiece";
	
  	puzzlePiecePositions = new Vector3[4];
	// Scene-placed pieces form the starting queue, and their positions become the queue slots.
	for( int j = 0; j < initPieces.Length; j++)
	{
		m_puzzlePieces.Add( initPieces[j] );
		puzzlePiecePositions[j] = initPieces[j].transform.position;
	}

	for( int i = 0; i < m_startingBlockPlaces.Length; ++i )
	{
    	// Random.Range with ints excludes the upper bound, so only the first three block prefabs
    	// are used.
    	int blockNum = Random.Range(0, 3);
	    // Tiles spawn 10 units along -z, in front of the grid, and the space's collider is
	    // switched off to mark it taken.
	    Instantiate( m_blockPieces[blockNum], m_startingBlockPlaces[i].transform.position - Vector3.forward * 10.0f, m_blockPieces[blockNum].transform.rotation );    
		m_startingBlockPlaces[i].collider.enabled = false;
	}
	
	for( int i = 0; i < m_startingRoadPlaces.Length; ++i )
	{
    	GameObject road = Instantiate( m_startingRoadPiece, m_startingRoadPlaces[i].transform.position - Vector3.forward * 10.0f, m_startingRoadPiece.transform.rotation ) as GameObject;
		for( int j = 0; j < m_gridSpaces.Length; ++j )
		{
			if(m_gridSpaces[j].gameObject == m_startingRoadPlaces[i])
			{
				m_roadSpaces[j] = road;
				// Order in m_startingRoadPlaces matters: entries 0 and 1 become the player's prev
				// and curr, and entries 2 and 3 become the enemy's curr and prev.
				if(i == 0)
				{
					prevPiece = j;
				}
				else if(i == 1)
				{
					currPiece = j;
				}
				else if(i == 2)
				{
					enemyCurrPiece = j;
				}
				else if(i == 3)
				{
					enemyPrevPiece = j;
				}
			}
		}
		m_startingRoadPlaces[i].collider.enabled = false;
	}
	
	// Each car starts halfway between its two tiles, the same spot every later move ends on.
	car.transform.position = (m_startingRoadPlaces[0].transform.position + m_startingRoadPlaces[1].transform.position)/2 - Vector3.forward * 10.0f;
	badcar.transform.position = (m_startingRoadPlaces[2].transform.position + m_startingRoadPlaces[3].transform.position)/2 - Vector3.forward * 10.0f;

    // One grid step along both axes, taken from the diagonal neighbour of the first space.
    pieceOffset = GetGridPiece(1, 1).transform.position - GetGridPiece(0, 0).transform.position;
	gameTimer = gameTime;
	
	}
	
	public void Skip()
	{
		MiniGame_Win ();
		m_winCondition.RunAction( this.gameObject, null );
	}
	
	void Update() 
	{
		if(destroyTimer > 0)
		{
			// Counts down to zero; once there, the button is switched back on every frame.
			destroyTimer = Mathf.Clamp(destroyTimer - Time.deltaTime, 0, destroyTimer);
		}
		else
		{
			m_destroyButton.gameObject.active = true;
		}

		Vector3 car_movementVector = (car.transform.position - carLastPos).normalized;
        // Straight-down motion would give a zero cross product and no rotation axis, so vertical
        // motion is first nudged slightly right.
        if (car_movementVector == Vector3.up || car_movementVector == Vector3.down)
        {
        car_movementVector = (car_movementVector + Vector3.right*0.01f).normalized;
        }
        if(car_movementVector != Vector3.zero)
        {	
			// Turns the car about the axis perpendicular to its motion and up, by the angle
			// between them, so its local up points along travel. When the car has not moved, the
			// vector is zero and the rotation is kept.
			float carAngle = Vector3.Angle(car_movementVector, Vector3.up);
            carTargetRot = Quaternion.AngleAxis(carAngle, -Vector3.Cross(car_movementVector, Vector3.up));
            carLastPos = car.transform.position;
			car.transform.rotation = carTargetRot;
        }
		Vector3 badcar_movementVector = (badcar.transform.position - ecarLastPos).normalized;
        if (badcar_movementVector == Vector3.up || badcar_movementVector == Vector3.down)
        {
        badcar_movementVector = (badcar_movementVector + Vector3.right*0.01f).normalized;
        }
        if(badcar_movementVector != Vector3.zero)
        {	
			float badcarAngle = Vector3.Angle(badcar_movementVector, Vector3.up);
            ecarTargetRot = Quaternion.AngleAxis(badcarAngle, -Vector3.Cross(badcar_movementVector, Vector3.up));
            ecarLastPos = badcar.transform.position;
			badcar.transform.rotation = ecarTargetRot;
        }
	}
	
	HotSpot GetGridPiece(int x, int y)
	{
	  // Outside the grid the result is null rather than a wrapped index; for example, (2, 4) is
	  // index 20.
	  if( x >= 0 && x < 10 && y >= 0 && y < 8 )
	  {
	    return m_gridSpaces[x * 8 + y];
	  }

	  return null;
    }

	GameObject GetRoadPiece(int x, int y)
	{
	  if( x >= 0 && x < 10 && y >= 0 && y < 8 )
	  {
	    return m_roadSpaces[x * 8 + y];
	  }

	  return null;
    }
	
	//logic for each turn
	void NewPlayerRound()
	{
		//add three new puzzle pieces
		StartCoroutine (NewPlayerRoundRoutine());
	}

	IEnumerator NewPlayerRoundRoutine()
	{
		// The enemy finishes all its moves before the new pieces appear, so the queue stays empty
		// and clicks are ignored meanwhile.
		yield return StartCoroutine( MoveEnemyCar() );
		for(int i = 0; i < 3; i++)
		{
			// Adds 1 or 2, so with three or more prefabs two pieces in a row never match. With 7
			// prefabs, 6 + 2 wraps to 1.
			puzzleIncrementor += Random.Range(1, 3);
			puzzleIncrementor = (puzzleIncrementor) % m_roadPieces.Length;
			// The queue is empty on entry, so the three pieces land in slots 0, 1 and 2.
			Vector3 puzzlePos = puzzlePiecePositions[m_puzzlePieces.Count];
			GameObject newPuzzlePiece = Instantiate(m_roadPieces[puzzleIncrementor], puzzlePos, m_roadPieces[puzzleIncrementor].transform.rotation) as GameObject;
			m_puzzlePieces.Add(newPuzzlePiece);
		}
	}
	
	//on clicking a point on the grid:
	public void AddPuzzlePiece( int piece )
	{
		// The queue is empty while the enemy car moves, before the refill.
		if( m_puzzlePieces.Count == 0 )
		{
			return;
		}

		if( ValidateMove( piece, m_puzzlePieces[0] ) )
	    {
			// Occupies the new space, then frees the tile at prev so the road stays two tiles
			// long.
			m_gridSpaces[piece].collider.enabled = false;
			m_roadSpaces[piece] = Instantiate( m_puzzlePieces[0], m_gridSpaces[piece].transform.position - Vector3.forward * 10.0f, m_puzzlePieces[0].transform.rotation) as GameObject;
			Destroy(m_roadSpaces[prevPiece].gameObject);
			m_roadSpaces[prevPiece] = null;
			m_gridSpaces[prevPiece].collider.enabled = true;
			// prev and curr shift only after the old prev tile is gone, because that tile is found
			// through prevPiece.
			prevPiece = currPiece;
			currPiece = piece;
			Destroy(m_puzzlePieces[0]);
			m_puzzlePieces.RemoveAt(0);
			if(m_puzzlePieces.Count > 0)
			{
				for(int i = 0; i < m_puzzlePieces.Count; ++i)
				{
					// Each remaining piece slides up one slot.
					Go.to(m_puzzlePieces[i].transform, 0.5f, new TweenConfig().position(puzzlePiecePositions[i], false));
				}
			}


			// The car passes the centre of its old front tile and stops on the boundary between
			// its new prev and curr tiles. This tween is not awaited.
			Vector3[] seq = new Vector3[3] {
				car.transform.position, 
				m_gridSpaces[prevPiece].transform.position - Vector3.forward * 10.0f,
				(m_gridSpaces[prevPiece].transform.position + m_gridSpaces[currPiece].transform.position)/2.0f - Vector3.forward * 10.0f
			};
			StartCoroutine(SendCarToPath(car, seq));

			// A win skips the refill; otherwise an empty queue starts the next round.
			if(CheckWin()){
				m_winCondition.RunAction(this.gameObject, null);
			}
			else if(m_puzzlePieces.Count == 0)
			{
				NewPlayerRound();
			}
	    }
	  	else
	  	{
	    	 m_incorrectRoadAction.RunAction(this.gameObject, null);
		}
	}

	public IEnumerator MoveEnemyCar()
	{
		// Up to three moves. A step with no valid neighbour is skipped, so the enemy may move
		// fewer times.
		for(int i = 0; i < 3; ++i)
		{
			GameObject piecePrefab = m_roadPieces[Random.Range (0, m_roadPieces.Length)];
			List<int> possibleMoves = new List<int>();
			for(int j = 0; j < 4; ++j)
			{
				// j = 0 to 3 gives -8, -1, +8, +1; from space 20 that is 12, 19, 28 and 21.
				int possiblePiece = enemyCurrPiece + ((j < 2) ? -1 : 1) * ((j % 2 == 0) ? 8 : 1);
				if(ValidateMove(possiblePiece, piecePrefab, false))
				{
					possibleMoves.Add(possiblePiece);
				}
			}
			
			if(possibleMoves.Count == 0)
			{
				continue;
			}
			
			int piece = possibleMoves[Random.Range(0, possibleMoves.Count)];
		
			m_gridSpaces[piece].collider.enabled = false;
			m_roadSpaces[piece] = Instantiate( piecePrefab, m_gridSpaces[piece].transform.position - Vector3.forward * 10.0f, piecePrefab.transform.rotation) as GameObject;
			Destroy(m_roadSpaces[enemyPrevPiece].gameObject);
			m_roadSpaces[enemyPrevPiece] = null;
			m_gridSpaces[enemyPrevPiece].collider.enabled = true;
			enemyPrevPiece = enemyCurrPiece;
			enemyCurrPiece = piece;
			Vector3[] seq = new Vector3[3] {
				badcar.transform.position, 
				m_gridSpaces[enemyPrevPiece].transform.position - Vector3.forward * 10.0f,
				(m_gridSpaces[enemyPrevPiece].transform.position + m_gridSpaces[enemyCurrPiece].transform.position)/2.0f - Vector3.forward * 10.0f
			};
			// Waiting on each tween keeps the enemy's moves one after another.
			yield return StartCoroutine(SendCarToPath(badcar, seq));
		}	
	}
  	//on clicking destroy button:
	public void RemovePuzzlePiece()
	{
		if( m_puzzlePieces.Count == 0 )
		{
			return;
		}
		Destroy(m_puzzlePieces[0]);
		m_puzzlePieces.RemoveAt(0);
		if(m_puzzlePieces.Count > 0)
		{
			for(int i = 0; i < m_puzzlePieces.Count; ++i)
			{
				Go.to(m_puzzlePieces[i].transform, 0.5f, new TweenConfig().position(puzzlePiecePositions[i], false));
			}
		}
		// A discard locks the button for one second; Update shows it again.
		destroyTimer = 1.0f;
		m_destroyButton.gameObject.active = false;
		if(m_puzzlePieces.Count == 0)
		{
			NewPlayerRound();
		}
	}

	public bool ValidateMove( int piece, GameObject puzzlePiece, bool player = true )
	{

		int current = player ? currPiece : enemyCurrPiece;

		if (piece < 0 || piece >= m_roadSpaces.Length)
        {
            return false;
        }

        // A taken space is refused. The one exception is that the player may move onto either of
        // the enemy's two tiles. The enemy may never enter a taken space.
        if (!m_gridSpaces[piece].collider.enabled)
        {
            if(player)
			{
				if(piece != enemyCurrPiece && piece != enemyPrevPiece)
				{
					return false;
				}
			}
			else
			{	
				return false;
			}
        }
		Debug.Log("ZZZ");
		Debug.Log(current);
		// Two passes. The first checks that the current tile has an exit into the target space.
		// The second checks that the new piece, set on the target, has an exit back to the current
		// tile.
		int[] spotPairs = new int[4] {current, piece, piece, current };
		string[] tiles = new string[2] {m_roadSpaces[current].tag, puzzlePiece.tag};
		 
		for(int i = 0; i < 2; ++i)
		{
	      	HotSpot currentSpot = m_gridSpaces[spotPairs[i*2]];
	      	HotSpot otherSpot = 	m_gridSpaces[spotPairs[i*2+1]];
		  	int[] destinations = new int[2];
		  	//determine exit z-paths for each street type:
		  	switch(tiles[i])
		  	{
				case "StreetHorizontal":
		 		{
		    		destinations = new int[2] { -8, 8 };
		  		}
					break;
				case "StreetVertical":
		  		{
			    	destinations = new int[2] { -1, 1 };
		  		}
					break;
				case "StreetCornerTR":
		  		{
			   	 	destinations = new int[2] { -1, 8 };
		  		}
				 	break;
				case "StreetCornerLT":
		  		{
			    	destinations = new int[2] { -1, -8 };
		  		}
					break;
				case "StreetCornerLB":
		   		{
					destinations = new int[2] { 1, -8 };
		  		}
					break;
				case "StreetCornerBR":
		  		{
					destinations = new int[2] { 1, 8 };
		  		}
					break;
				case "StreetCross":
		  		{
					destinations = new int[4] { 1, 8, -1, -8 };
		  		}
					break;
		  	}

		  	List<HotSpot> inputConnections = new List<HotSpot>();
		  	for (int j = 0; j < destinations.Length; ++j)
		  	{
				// Exits leading off the grid are dropped, so a ±1 step that would wrap into the
				// next column never matches.
				int x = (int)Mathf.Floor(spotPairs[i*2]/8);
	  			if( Mathf.Abs(destinations[j]) == 8 )
	  			{
	   	 			x += destinations[j] / 8;
	  			}

				int y = spotPairs[i*2] % 8;
	  			if( Mathf.Abs(destinations[j]) == 1 )
	  			{
	    			y += destinations[j];
	  			}

		    	if( x >= 0 && x < 10 && y >= 0 && y < 8 )
	 		 	{
	   	 			inputConnections.Add( m_gridSpaces[spotPairs[i*2] + destinations[j]] );
	  			}
		  	}
	
		  	bool stop = false;
		  	// On the second pass the new piece also needs an exit onto at least one free space, so
		  	// it cannot be a dead end. The tile it connects back to is taken and does not count.
		  	bool unblocked = (i != 1);
		  	for (int j = 0; j < inputConnections.Count; ++j)
		  	{
		    	if ( inputConnections[j] == otherSpot)
		    {
		      		stop = true;
		    }
		    if(inputConnections[j].collider.enabled)
		    {
		    	unblocked = true;
			}

		  	}
		  	if (!stop)
		    {return false;}
			if(!unblocked)
			{return false;}
		}
		return true;
	}

	//win/lose conditions
	bool CheckWin()
	{
		for(int i = 0; i < 4; ++i)
		{
			// The player wins when one of its four neighbours is either enemy tile, that is, when
			// the cars touch; a row step must stay in the same column.
			int possibleCarLocation = currPiece + ((i < 2) ? -1 : 1) * ((i % 2 == 0) ? 8 : 1);
			// With currPiece 23 (x 2, y 7) and an enemy tile at 24 (x 3, y 0), the +1 step reaches
			// 24. But 24 / 8 is 3, not 2, so the cars do not touch.
			if((possibleCarLocation == enemyCurrPiece || possibleCarLocation == enemyPrevPiece) && (i % 2 == 0 || possibleCarLocation / 8 == currPiece / 8))
			{
                print("OMG YOU WON!");
                // Only the minigame is ended here; AddPuzzlePiece runs the win action when this
                // returns true.
                MiniGame_Win();
				return true;
			}
		}
		return false;
	}
	
	void LoseGame()
	{
        Application.LoadLevel("Chapter_01");
	}
	
	IEnumerator SendCarToPath(GameObject carObj, Vector3[] path)
	{
		// Tweens along a linear spline through the path in 0.5 seconds and completes only when the
		// tween does.
		yield return StartCoroutine( Go.to( carObj.transform, 0.5f, new TweenConfig().positionPath(new GoSpline(path, false)).setEaseType(EaseType.Linear) ).waitForCompletion() ); 
	} 
}
