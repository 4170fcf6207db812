/*
 * Runs a timed road-building puzzle on a 10 by 8 grid of clickable cells, stored column-major so
 * cell (x, y) sits at index x*8+y. Start wires each cell's click to AddPuzzlePiece with its index
 * and the discard button to RemovePuzzlePiece, then lays out blocks and starting road, either
 * fixed or random. Each placement takes the front of a short piece queue, refills it and calls
 * CheckWin, which walks the road from cell (0,0) toward the exit cell. A finished road stops the
 * clock and tweens the car along the collected positions before the win actions run, while Update
 * drains the timer and turns the car to face its motion.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
 
public class DrivingMiniGame : MiniGame {
	
	public bool m_randomize;

	public GameObject[] m_roadPieces;
	public GameObject m_grid;
	public HotSpot[] m_gridSpaces;
	public HotSpot m_destroyButton;
	public GameObject[] m_blockPieces;

	/// <summary>
	/// Road piece on each grid cell, indexed like m_gridSpaces and null where no road lies;
	/// CheckWin reads it through GetRoadPiece.
	/// </summary>
	private GameObject[] m_roadSpaces;

	public GameObject m_startingRoadPiece;
	public GameObject[] m_startingBlockPlaces;
	public GameObject[] m_startingRoadPlaces;
	public GameObject car;
	public GameObject m_entrance, m_exit;
	public int exitYPos;
	
	public GameObject[] initPieces;
	/// <summary>
	/// Upcoming pieces in placement order, index 0 next; puzzlePiecePositions gives the slot for
	/// each index, taken from initPieces, so at most four entries have a slot.
	/// </summary>
	private List<GameObject> m_puzzlePieces = new List<GameObject>();
	private Vector3[] puzzlePiecePositions;
	/// <summary>
	/// Index into m_roadPieces of the last refill prefab, advanced by 1 or 2 per refill, so with
	/// three or more prefabs the same shape never comes twice in a row.
	/// </summary>
	private int puzzleIncrementor = 0;
	
	public int m_randomRoadPieceCount = 2;
	public int m_randomBlockPieceCount = 10;

	public ActionOnHelper m_winCondition, m_loseCondition;

	public GameObject timerObj;
	public float gameTimer, gameTime = 30f;
	public float destroyTimer;
	public bool m_autoGameStart = true;

	public ShowHide inGameMenu;
	public int pieceCount = 0;

	/// <summary>
	/// Spacing between neighbouring cells on both axes, measured from cells (0,0) and (1,1); used
	/// to put entrance and exit one cell outside the grid.
	/// </summary>
	Vector2 pieceOffset = Vector2.zero;

	Vector3 carLastPos = Vector3.zero;
	Quaternion carTargetRot = Quaternion.identity;
	
	public void Skip()
	{
		MiniGame_Win ();
		m_winCondition.RunAction(this.gameObject, null);
	}

	void Start()
	{
		MiniGame_Initialize (this.gameObject);

		Random.seed = (int)System.DateTime.UtcNow.Ticks;

		m_roadSpaces = new GameObject[m_gridSpaces.Length];

		for (int i = 0; i < m_gridSpaces.Length; i++) 
		{
			// Clicks call AddPuzzlePiece by reflection, passing this cell's index parsed from arg
			// as an int.
			m_gridSpaces[i].ActionsOnClick.reflectTo = this;
			m_gridSpaces[i].ActionsOnClick.methodName = "AddPuzzlePiece";
			m_gridSpaces[i].ActionsOnClick.isInt = true;
			m_gridSpaces[i].ActionsOnClick.arg = i.ToString();
		}

		m_destroyButton.ActionsOnClick.reflectTo = this;
		m_destroyButton.ActionsOnClick.methodName = "RemovePuzzlePiece";

		puzzlePiecePositions = new Vector3[4];

		for (int i = 0; i < initPieces.Length; i++)
		{
			m_puzzlePieces.Add(initPieces[i]);
			puzzlePiecePositions[i] = initPieces[i].transform.position;
		}

		if (m_randomize) 
		{
			RandomizeLayout();
		}
		else
		{
			// Each fixed place gets one of the first three block prefabs, so m_blockPieces needs
			// at least three; turning off the cell collider stops clicks on it.
			for (int i = 0; i < m_startingBlockPlaces.Length; i++)
			{
				int rand = Random.Range(0, 3);
				Instantiate(m_blockPieces[rand], m_startingBlockPlaces[i].transform.position - (Vector3.forward * 10), m_blockPieces[rand].transform.rotation);
				m_startingBlockPlaces[i].collider.enabled = false;
			}
			
			for (int i = 0; i < m_startingRoadPlaces.Length; i++)
			{
				GameObject pieceInstance = Instantiate(m_startingRoadPiece, m_startingRoadPlaces[i].transform.position - (Vector3.forward * 10), m_startingRoadPiece.transform.rotation) as GameObject;
				
				for (int j = 0; j < m_gridSpaces.Length; j++)
				{
					// Find this place's grid index by object identity so CheckWin can follow the
					// starting road.
					if (m_gridSpaces[j].gameObject == m_startingRoadPlaces[i])
					{
						m_roadSpaces[j] = pieceInstance;
					}
				}
				
				m_startingRoadPlaces[i].collider.enabled = false;
			}
		}

		pieceOffset = GetGridPiece(1, 1).transform.position - GetGridPiece(0, 0).transform.position;
		
		m_entrance.transform.position = GetGridPiece(0, 0).transform.position - (Vector3.right * pieceOffset.x) - (Vector3.forward * 10);
		
		// exitYPos is the inspector value in a fixed layout, or the random row chosen by
		// RandomizeLayout.
		m_exit.transform.position = GetGridPiece(9, exitYPos).transform.position + (Vector3.right * pieceOffset.x) - (Vector3.forward * 10);

		gameTimer = gameTime;
	}

	void StartGame()
	{
		m_autoGameStart = true;
		inGameMenu = GameObject.Find("InGameMenu").GetComponent<ShowHide>();

		pieceCount = 0;
	}

	void Update()
	{
		if (m_autoGameStart) 
		{
			if (inGameMenu == null || inGameMenu.Visible == false)
			{
				if (gameTimer > 0) 
				{
					// The dial turns from 0 degrees at full time to -138 at zero; with half the
					// time left it shows -69.
					gameTimer = Mathf.Clamp (gameTimer - Time.deltaTime, 0, gameTimer);
					timerObj.transform.eulerAngles = Vector3.forward * (-138f + (138 * (gameTimer / gameTime)));
				} else {
					// Fires once: the clock stops when time runs out.
					m_autoGameStart = false;
					m_loseCondition.RunAction (this.gameObject, null);
				}

				if (destroyTimer > 0)
				{
					destroyTimer = Mathf.Clamp (destroyTimer - Time.deltaTime, 0, destroyTimer);
				}
				else
				{
					m_destroyButton.gameObject.active = true;
				}
			}
		}

		Vector3 carDiff = (car.transform.position - carLastPos).normalized;
		
		// A tiny sideways nudge for straight vertical motion keeps the cross product below from
		// being zero, which would leave no rotation axis.
		if(carDiff == Vector3.up || carDiff == Vector3.down)
			carDiff = (carDiff + (Vector3.right * .01f)).normalized;
		
		
		if(carDiff != Vector3.zero)
		{
			// Turn the car's up axis onto its direction of travel, by the angle from up about the
			// axis perpendicular to both.
			float angleBetween = Vector3.Angle(carDiff, Vector3.up);
			carTargetRot = Quaternion.AngleAxis(angleBetween, -Vector3.Cross(carDiff, Vector3.up));

			carLastPos = car.transform.position;
			
			car.transform.rotation = carTargetRot;
		}
	}

	HotSpot GetGridPiece(int x, int y)
	{
		// Returns null outside the grid, which CheckWin relies on at the edges; for example (2,3)
		// gives index 2*8+3 = 19.
		if ((x >= 0 && x < 10) && (y >= 0 && y < 8))
		{
			return m_gridSpaces[(x * 8) + y];
		}

		return null;
	}

	GameObject GetRoadPiece(int x, int y)
	{
		if ((x >= 0 && x < 10) && (y >= 0 && y < 8))
		{
			return m_roadSpaces[(x * 8) + y];
		}
		
		return null;
	}

	public void RandomizeLayout()
	{
		exitYPos = Random.Range(0, 8);

		// Cells on one route from (0,0) to (9, exitYPos); blocks are never put on these, so a
		// route to the exit stays open.
		List<Vector2> emptyCoords = new List<Vector2>();
		int currentY = 0;
		
		for (int x = 0; x < 10; x++)
		{
			// Columns 1, 4, 7 and 9 carry a vertical run from the current row to the next, and
			// other columns keep the current row. For example, row 0 at x = 1 with a step of 4
			// adds rows 0 to 4, and the path then runs on row 4 through x = 2 and 3.
			if (x % 3 == 1 || x == 9)
			{
				emptyCoords.Add(new Vector2(x, currentY));
				int nextY = 0;
				
				if (x == 9)
				{
					nextY = exitYPos;
				}
				else
				{
					// The step is 3, 4 or 5, and wrapping by 8 lets the run go either way; row 4
					// plus 5 gives row 1.
					nextY = (currentY + Random.Range(3, 6)) % 8;
				}
				
				int loY = nextY < currentY ? nextY : currentY;
				int hiY = nextY < currentY ? currentY : nextY;
				
				while (loY <= hiY)
				{
					emptyCoords.Add(new Vector2(x, loY));
					loY++;
				}

				currentY = nextY;
			}
			else
			{
				emptyCoords.Add(new Vector2(x, currentY));
			}
		}
		
		List<Vector2> blockedCoords = new List<Vector2>();
		
		// m_randomBlockPieceCount must not exceed the free off-path cells in columns 1 to 8, since
		// blocks only go in those columns.
		while (blockedCoords.Count < m_randomBlockPieceCount)
		{
			Vector2 testCoord = new Vector2(Random.Range(1, 9), Random.Range(0, 8));
			
			if (!emptyCoords.Contains(testCoord) && !blockedCoords.Contains(testCoord))
			{
				int rand = Random.Range(0, 3);

				blockedCoords.Add(testCoord);
				HotSpot gridPiece = GetGridPiece((int)testCoord.x, (int)testCoord.y);
				Instantiate(m_blockPieces[rand], gridPiece.transform.position - (Vector3.forward * 10), m_blockPieces[rand].transform.rotation);
				gridPiece.collider.enabled = false;
			}
		}
		
		for (int i = 0; i < m_randomRoadPieceCount; i++)
		{
			// Starting road pieces may land on the same cell twice; each is recorded in m_roadSpaces
			// so CheckWin can follow it.
			Vector2 randEmptyPieceCoord = emptyCoords[Random.Range(0, emptyCoords.Count)];
			HotSpot gridPiece = GetGridPiece((int)randEmptyPieceCoord.x, (int)randEmptyPieceCoord.y);
			
			m_roadSpaces[((int)randEmptyPieceCoord.x * 8) + (int)randEmptyPieceCoord.y] = Instantiate(m_startingRoadPiece, gridPiece.transform.position - (Vector3.forward * 10), m_startingRoadPiece.transform.rotation) as GameObject;
			gridPiece.collider.enabled = false;
		}
		
		blockedCoords.Clear ();
		emptyCoords.Clear ();
	}

	public void AddPuzzlePiece(int piece)
	{
		pieceCount++;
		// The disabled collider stops a second click here and marks the cell as unable to take a
		// piece in CheckWin's dead-end test.
		m_gridSpaces[piece].collider.enabled = false;
		m_roadSpaces[piece] = Instantiate(m_puzzlePieces[0], m_gridSpaces[piece].transform.position - (Vector3.forward * 10), m_puzzlePieces[0].transform.rotation) as GameObject;
		Destroy(m_puzzlePieces[0]);
		m_puzzlePieces.RemoveAt(0);
		
		puzzleIncrementor += Random.Range (1, 3);
		puzzleIncrementor = puzzleIncrementor % m_roadPieces.Length;
		
		// The new piece starts one slot past the last and slides in; with slots at x = 0, 10, 20,
		// 30 and three pieces left it starts at 2*30 - 20 = 40.
		Vector3 lastPuzzlePos = puzzlePiecePositions[m_puzzlePieces.Count] * 2 - puzzlePiecePositions[m_puzzlePieces.Count - 1];
		
		GameObject piecesInstance = Instantiate(m_roadPieces[puzzleIncrementor], lastPuzzlePos, m_roadPieces[puzzleIncrementor].transform.rotation) as GameObject;
		
		m_puzzlePieces.Add(piecesInstance);
		
		for (int i = 0; i < m_puzzlePieces.Count; i++) {
			Go.to(m_puzzlePieces[i].transform, .5f, new TweenConfig().position(puzzlePiecePositions[i]));
		}
		
		CheckWin();
	}
	
	public void RemovePuzzlePiece()
	{
		Destroy(m_puzzlePieces[0]);
		m_puzzlePieces.RemoveAt(0);
		
		puzzleIncrementor += Random.Range (1, 3);
		puzzleIncrementor = puzzleIncrementor % m_roadPieces.Length;
		
		Vector3 lastPuzzlePos = puzzlePiecePositions[m_puzzlePieces.Count] * 2 - puzzlePiecePositions[m_puzzlePieces.Count - 1];
		
		GameObject piecesInstance = Instantiate(m_roadPieces[puzzleIncrementor], lastPuzzlePos, m_roadPieces[puzzleIncrementor].transform.rotation) as GameObject;
		
		// Starts transparent and fades to white during the slide-in tween.
		piecesInstance.renderer.material.color = Color.clear;
		
		m_puzzlePieces.Add(piecesInstance);
		
		for (int i = 0; i < m_puzzlePieces.Count; i++) {
			Go.to(m_puzzlePieces[i].transform, .5f, new TweenConfig().position(puzzlePiecePositions[i]).materialColor(Color.white));
		}
		
		// One-second cooldown: the button hides now, and Update shows it again once destroyTimer
		// reaches zero.
		destroyTimer = 1f;
		
		m_destroyButton.gameObject.active = false;
	}
	
	/// <summary>
	/// Walks the road from cell (0,0) one neighbour at a time, collecting piece positions. The walk
	/// stops when a piece does not open back toward the one before it, or when neither open end
	/// leads to a new piece. The end cell then decides between lose, win or an unfinished road,
	/// which does nothing.
	/// </summary>
	public void CheckWin()
	{
		int x, y;
		
		x = 0;
		y = 0;
		
		GameObject currentPiece = GetRoadPiece(x, y);
		GameObject previousPiece = null;
		
		if (currentPiece == null)
		{
			return;
		}
		
		// Gets one entry per visited piece plus the last piece again at the end, so 20 entries
		// means 19 pieces.
		List<Vector3> roadPath = new List<Vector3>();
		roadPath.Add(currentPiece.transform.position);
		
		int[] dirArray = new int[4];
		bool endPath = false;
		
		while (endPath == false)
		{
			// Each tag gives the x,y offsets of its two open ends; StreetCornerLB opens at (0,+1)
			// and (-1,0).
			switch (currentPiece.tag)
			{
			case "StreetHorizontal": dirArray = new int[]{1, 0, -1, 0}; break;
			case "StreetVertical": dirArray = new int[]{0, 1, 0, -1}; break;
			case "StreetCornerTR": dirArray = new int[]{0, -1, 1, 0}; break;
			case "StreetCornerLT": dirArray = new int[]{0, -1, -1, 0}; break;
			case "StreetCornerLB": dirArray = new int[]{0, 1, -1, 0}; break;
			case "StreetCornerBR": dirArray = new int[]{0, 1, 1, 0}; break;
			}
			
			GameObject nextPiece = GetRoadPiece(x + dirArray[0], y + dirArray[1]);
			GameObject nextNextPiece = GetRoadPiece(x + dirArray[2], y + dirArray[3]);
			
			// The piece just entered must open back toward the one it came from, or the road is
			// broken here.
			if (previousPiece != null && previousPiece != nextPiece && previousPiece != nextNextPiece)
			{
				endPath = true;
			}
			
			// A road that comes back to the start piece is a closed loop, so it ends there.
			if (nextPiece != null && nextPiece != previousPiece && nextPiece != GetRoadPiece(0, 0))
			{
				x += dirArray[0];
				y += dirArray[1];
			}
			else if (nextNextPiece != null && nextNextPiece != previousPiece && nextNextPiece != GetRoadPiece(0, 0))
			{
				x += dirArray[2];
				y += dirArray[3];
			}
			else
			{
				endPath = true;
			}
			
			if (endPath == true)
			{
				roadPath.Add(currentPiece.transform.position);
				
				if (previousPiece != nextPiece && previousPiece != nextNextPiece)
				{
					m_loseCondition.RunAction(this.gameObject, null);
					print ("LOSE CONDITION.........");
				}
				else {
					// When the walk ends on the start cell, the start piece must open toward
					// negative x and not toward negative y. Only StreetHorizontal and
					// StreetCornerLB pass; the other four shapes lose.
					if (x == 0 && y == 0 && ((dirArray[0] >= 0 && dirArray[2] >= 0) || (dirArray[1] < 0 || dirArray[3] < 0)))
					{
						m_loseCondition.RunAction(this.gameObject, null);
						print ("LOSE CONDITION.........");
					}
					else if (x == 9 && y == exitYPos && (dirArray[0] == 1 || dirArray[2] == 1))
					{
						if (roadPath.Count >= 20)
						{
							AchievementManager.instance.SubmitAchievement(10);
						}

						// The clock stops once the road is done, so it cannot run out while the car drives.
						m_autoGameStart = false;
						StartCoroutine(SendCarToPath(roadPath));
						print("WIN CONDITION!");
					}
					else {
						HotSpot spotA = GetGridPiece(x + dirArray[0], y + dirArray[1]);
						HotSpot spotB = GetGridPiece(x + dirArray[2], y + dirArray[3]);
						
						if (previousPiece != null)
						{
							// The road stopped mid-grid. It loses if an open end points off the
							// grid, or if the end facing away from the previous piece points at a
							// cell whose collider is off; otherwise play goes on.
							if (spotA == null || spotB == null || (previousPiece == nextPiece && spotB.collider.enabled == false) || (previousPiece == nextNextPiece && spotA.collider.enabled == false))
							{
								m_loseCondition.RunAction(this.gameObject, null);
								print ("LOSE CONDITION.........");
							}
						}
					}
				}
			}
			else
			{
				previousPiece = currentPiece;
				currentPiece = GetRoadPiece(x, y);
				roadPath.Add(currentPiece.transform.position);
			}
		}

		print("X & Y ARE " + x + ", " + y);
	}
	
	void LoseGame()
	{
		Application.LoadLevel("Chapter_01");
	}

	IEnumerator SendCarToPath(List<Vector3> path)
	{
		// Entrance and exit are each added twice around the road positions, and the car follows a
		// spline through them for 10 seconds at constant speed; win actions wait for the tween to
		// finish.
		path.Insert(0, m_entrance.transform.position);
		path.Insert(0, m_entrance.transform.position);
		path.Add(m_exit.transform.position);
		path.Add(m_exit.transform.position);

		yield return StartCoroutine(Go.to(car.transform, 10, new TweenConfig().positionPath(new GoSpline(path)).setEaseType(EaseType.Linear)).waitForCompletion());

		m_winCondition.RunAction(this.gameObject, null);
		MiniGame_Win ();
	}
}
