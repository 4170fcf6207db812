/*
 * Runs a power-routing mini-game of rotating circles. Each Rotator reports its currentStep, and
 * CheckWin compares those steps against a fixed layout to decide the win and which of four lights
 * to show. The puzzle starts through BeginPuzzle, which saves a chapter flag so that Start
 * initializes it again on later loads. CheckWin reads puzzleCircles by index 0 to 23 and lights by
 * index 0 to 3, so the arrays need at least 24 and 4 entries. It has no early return, so after a
 * win it still refreshes every light.
 */
using UnityEngine;

public class L05_Power_Puzzle : MiniGame
{
	#region public properties
	
	public ActionOnHelper ActionsOnWin;
	
	/// <summary>
	/// Indexed directly by CheckWin, where each currentStep is compared with values 1 to 4.
	/// </summary>
	public Rotator[] puzzleCircles;				
	public int[] finalRotations;
	
	// lightbulbs on the puzzle, lit when their line is connected
	public ShowHide[] lights;
	
	#endregion
	
	#region private methods
	void Start()
	{
		// Returns -1 when unset, so a fresh chapter leaves the puzzle uninitialized until
		// BeginPuzzle runs.
		if(GameSave.GetChapterInt("powerPuzzleStarted", -1) == 1)
		{
			MiniGame_Initialize(gameObject);
		}
	}
	
	/// <summary>
	/// Saves the started flag before initializing, so a reload resumes through Start.
	/// </summary>
	void BeginPuzzle()
	{
		GameSave.SetChapterInt("powerPuzzleStarted", 1);
		MiniGame_Initialize(gameObject);
	}
	#endregion
	
	#region public methods
   	/// <summary>
   	/// Bypasses the circle checks and lights and runs the same win actions a solved layout does.
   	/// </summary>
   	public void Skip()
   	{
		ActionsOnWin.RunAction(gameObject);
		MiniGame_Win();
   	}
   	
   	public void CheckWin()
	{
		Debug.Log ("Begining stuff works!");
		// This is the fixed part of the solution: fifteen circles must each sit on exactly one
		// step.
		if ( puzzleCircles[0].currentStep == 2 && puzzleCircles[1].currentStep == 3 && puzzleCircles[2].currentStep == 2	&& // Npart
			 puzzleCircles[3].currentStep == 3 && puzzleCircles[4].currentStep == 2 && puzzleCircles[5].currentStep == 3	&& // Fpart
			 puzzleCircles[6].currentStep == 4 && 																			// Ipart
			 puzzleCircles[9].currentStep == 1 && puzzleCircles[10].currentStep == 4 && 									// VAL2
			 puzzleCircles[12].currentStep == 2 && puzzleCircles[13].currentStep == 4 && puzzleCircles[14].currentStep == 1 && // Ipart
			 puzzleCircles[16].currentStep == 3 && 																			// CLK
			 puzzleCircles[18].currentStep == 1 && 																			// EMPTY
			 puzzleCircles[22].currentStep == 4 )																			// Ipart
		{
			// This is the rest of the solution. Circles 7, 8, 11, 15, 17, 19, 20, 21 and 23 each
			// accept either of two steps that are two apart, e.g. 2 or 4 for circle 7 and 1 or 3
			// for circle 8. Circle 23 is checked nowhere else.
			if (puzzleCircles[7].currentStep == 4 || puzzleCircles[7].currentStep == 2)										// Ipart
			{
				if (puzzleCircles[8].currentStep == 1 || puzzleCircles[8].currentStep == 3)									// LOAD
				{
				if (puzzleCircles[11].currentStep == 1 || puzzleCircles[11].currentStep == 3)								// EEEE
				{
				if (puzzleCircles[15].currentStep == 1 || puzzleCircles[15].currentStep == 3)								  // RR
				{
				if (puzzleCircles[17].currentStep == 2 || puzzleCircles[17].currentStep == 4)								  // TTT
				{
				if (puzzleCircles[19].currentStep == 2 || puzzleCircles[19].currentStep == 4)								  // AAA
				{
				if (puzzleCircles[20].currentStep == 1 || puzzleCircles[20].currentStep == 3)								  // R
				{
				if (puzzleCircles[21].currentStep == 2 || puzzleCircles[21].currentStep == 4)								  // SSS
				{
				if (puzzleCircles[23].currentStep == 1 || puzzleCircles[23].currentStep == 3)								  // EMPTY
				{
					Debug.Log ("WORKS!");
					ActionsOnWin.RunAction(gameObject);
					MiniGame_Win();
				}}}}}}}}
			}
		}
		// first line
		if (puzzleCircles[0].currentStep == 2 && puzzleCircles[1].currentStep == 3 && puzzleCircles[6].currentStep == 4)
		{
			// Light 0 has two feeds: circles 0=2, 1=3, 6=4, or circles 12=1, 13=4, 6=3. Both need
			// circle 7 on 2 or 4. If the first feed's circles match but circle 7 is wrong, the
			// light is hidden without trying the second feed.
			if (puzzleCircles[7].currentStep == 2 || puzzleCircles[7].currentStep == 4)
			{
				lights[0].Show(true,true);
			}
			else
			{
				lights[0].Hide(true,true);
			}
		}
		else if (puzzleCircles[12].currentStep == 1 && puzzleCircles[13].currentStep == 4 && puzzleCircles[6].currentStep == 3)
		{
			if (puzzleCircles[7].currentStep == 2 || puzzleCircles[7].currentStep == 4)
			{
				lights[0].Show(true,true);
			}
			else
			{
				lights[0].Hide(true,true);
			}
		}
		else
		{
		// Neither feed matches, so light 0 stays dark.
		lights[0].Hide(true,true);
		}
		// second line
		bool lineLit = false;
		// Light 1 can be lit by any of three routes, tried in order. Each later route runs only
		// while lineLit is still false, so the first match decides. Route one needs circle 6 on 3
		// with 12=1, 13=4, 1=2, 2=3, 14=1, 16=3, 22=4, plus the two-step choices for circles 7,
		// 15, 20, 8 and 21.
		if (puzzleCircles[6].currentStep == 3 && puzzleCircles[12].currentStep == 1 && puzzleCircles[13].currentStep == 4 && puzzleCircles[1].currentStep == 2 && puzzleCircles[2].currentStep == 3 && puzzleCircles[14].currentStep == 1 && puzzleCircles[16].currentStep == 3 && puzzleCircles[22].currentStep == 4)
		{
			if (puzzleCircles[7].currentStep == 2 || puzzleCircles[7].currentStep == 4)
			{
				if (puzzleCircles[15].currentStep == 1 || puzzleCircles[15].currentStep == 3)
				{
					if (puzzleCircles[20].currentStep == 1 || puzzleCircles[20].currentStep == 3)
					{
						if (puzzleCircles[8].currentStep == 1 || puzzleCircles[8].currentStep == 3)
						{
							if (puzzleCircles[21].currentStep == 2 || puzzleCircles[21].currentStep == 4)
							{
								lineLit = true;
							}
						}
					}
				}
			}
		}
		// Route two needs 6=4, 0=2, 1=3, 13=4, 12=2, 18=1, with circles 7, 20 and 19 on their
		// pairs. The winning layout meets this route.
		if (lineLit == false && puzzleCircles[6].currentStep == 4 && puzzleCircles[0].currentStep == 2 && puzzleCircles[1].currentStep == 3 && puzzleCircles[13].currentStep == 4 && puzzleCircles[12].currentStep == 2 && puzzleCircles[18].currentStep == 1)
		{
			if (puzzleCircles[7].currentStep == 2 || puzzleCircles[7].currentStep == 4)
			{
				if (puzzleCircles[20].currentStep == 1 || puzzleCircles[20].currentStep == 3)
				{
					if (puzzleCircles[19].currentStep == 2 || puzzleCircles[19].currentStep == 4)
					{
						lineLit = true;
					}
				}
			}
		}
		// Route three needs 13=1 and 14=3, and circle 20 on 2 or 4, the opposite pair from the
		// other routes.
		if (lineLit == false && puzzleCircles[6].currentStep == 4 && puzzleCircles[0].currentStep == 2 && puzzleCircles[1].currentStep == 3)
		{
		if (puzzleCircles[7].currentStep == 2 || puzzleCircles[7].currentStep == 4)
			{
				if (puzzleCircles[13].currentStep == 1 && puzzleCircles[14].currentStep == 3)
				{
					if (puzzleCircles[20].currentStep == 2 || puzzleCircles[20].currentStep == 4)
					{
						lineLit = true;
					}
				}
			}
		}
		// The flag alone decides light 1, so the light goes dark as soon as no route holds.
		if (lineLit)
		{
			lights[1].Show(true,true);
		}
		else
		{
			lights[1].Hide(true,true);
		}
		// third line
		lineLit = false;
		// Light 2 uses the same first-match scheme. Its route one is light 1's first route without
		// circles 16, 20, 21 and 22.
		if (puzzleCircles[6].currentStep == 3 && puzzleCircles[12].currentStep == 1 && puzzleCircles[13].currentStep == 4 && puzzleCircles[1].currentStep == 2 && puzzleCircles[2].currentStep == 3 && puzzleCircles[14].currentStep == 1)
		{
			if (puzzleCircles[7].currentStep == 2 || puzzleCircles[7].currentStep == 4)
			{
				if (puzzleCircles[8].currentStep == 1 || puzzleCircles[8].currentStep == 3)
				{
					if (puzzleCircles[15].currentStep == 1 || puzzleCircles[15].currentStep == 3)
					{
						lineLit = true;
					}
				}
			}
		}
		// Route two is light 1's second route plus 22=4, 16=3 and circles 21 and 15 on their
		// pairs. The winning layout meets it too.
		if (lineLit == false && puzzleCircles[6].currentStep == 4 && puzzleCircles[0].currentStep == 2 && puzzleCircles[1].currentStep == 3 && puzzleCircles[13].currentStep == 4 && puzzleCircles[12].currentStep == 2 && puzzleCircles[18].currentStep == 1 && puzzleCircles[22].currentStep == 4 && puzzleCircles[16].currentStep == 3)
		{
			if (puzzleCircles[7].currentStep == 2 || puzzleCircles[7].currentStep == 4)
			{
				if (puzzleCircles[19].currentStep == 2 || puzzleCircles[19].currentStep == 4)
				{
					if (puzzleCircles[20].currentStep == 1 || puzzleCircles[20].currentStep == 3)
					{
						if (puzzleCircles[21].currentStep == 2 || puzzleCircles[21].currentStep == 4)
						{
							if (puzzleCircles[15].currentStep == 1 || puzzleCircles[15].currentStep == 3)
							{
								lineLit = true;
							}
						}
					}
				}
			}
		}
		// Route three needs 13=1, 14=4, 2=2, 3=3, 9=1, 10=3 and 16=4, with circles 8 and 15 on 1
		// or 3.
		if (lineLit == false && puzzleCircles[6].currentStep == 4 && puzzleCircles[0].currentStep == 2 && puzzleCircles[1].currentStep == 3)
		{
			if (puzzleCircles[7].currentStep == 2 || puzzleCircles[7].currentStep == 4)
			{
				if (puzzleCircles[13].currentStep == 1 && puzzleCircles[14].currentStep == 4)
				{
					if (puzzleCircles[8].currentStep == 1 || puzzleCircles[8].currentStep == 3)
					{
						if (puzzleCircles[2].currentStep == 2 && puzzleCircles[3].currentStep == 3 && puzzleCircles[9].currentStep == 1 && puzzleCircles[10].currentStep == 3 && puzzleCircles[16].currentStep == 4)
						{
							if (puzzleCircles[15].currentStep == 1 || puzzleCircles[15].currentStep == 3)
							{
								lineLit = true;
							}
						}
					}
				}
			}
		}
		if (lineLit)
		{
			lights[2].Show(true,true);
		}
		else
		{
		lights[2].Hide(true,true);
		}
		// fourth line
		lineLit = false;
		// Light 3's first route is the whole winning layout except circle 23. Since the winning
		// layout also meets a feed or route for lights 0, 1 and 2, a solved puzzle shows all four
		// lights.
		if (puzzleCircles[6].currentStep == 4 && puzzleCircles[0].currentStep == 2 && puzzleCircles[1].currentStep == 3)
		{
			if (puzzleCircles[7].currentStep == 2 || puzzleCircles[7].currentStep == 4)
			{
				if (puzzleCircles[13].currentStep == 4 && puzzleCircles[12].currentStep == 2 && puzzleCircles[18].currentStep == 1)
				{
					if (puzzleCircles[19].currentStep == 2 || puzzleCircles[19].currentStep == 4)
					{
						if (puzzleCircles[20].currentStep == 1 || puzzleCircles[20].currentStep == 3)
						{
							if (puzzleCircles[21].currentStep == 2 || puzzleCircles[21].currentStep == 4)
							{
								if (puzzleCircles[22].currentStep == 4 && puzzleCircles[16].currentStep == 3)
								{
									if (puzzleCircles[15].currentStep == 1 || puzzleCircles[15].currentStep == 3)
									{
										if (puzzleCircles[14].currentStep == 1)
										{
											if (puzzleCircles[8].currentStep == 1 || puzzleCircles[8].currentStep == 3)
											{
												if (puzzleCircles[2].currentStep == 2 && puzzleCircles[3].currentStep == 3 && puzzleCircles[9].currentStep == 1 && puzzleCircles[10].currentStep == 4 && puzzleCircles[4].currentStep == 2 && puzzleCircles[5].currentStep == 3)
												{
													if (puzzleCircles[11].currentStep == 1 || puzzleCircles[11].currentStep == 3)
													{
														if (puzzleCircles[17].currentStep == 2 || puzzleCircles[17].currentStep == 4)
														{
															lineLit = true;
														}
													}
												}
											}
										}
									}
								}
							}
						}
					}
				}
			}
		}
		// Route two keeps the first route's checks on circles 0, 1, 6, 7, 12, 13, 18 to 22, but
		// needs 16=2 and circle 17 on 1 or 3. It skips circles 2 to 5, 8 to 11, 14 and 15.
		if (lineLit == false && puzzleCircles[6].currentStep == 4 && puzzleCircles[0].currentStep == 2 && puzzleCircles[1].currentStep == 3)
		{
			if (puzzleCircles[7].currentStep == 2 || puzzleCircles[7].currentStep == 4)
			{
				if (puzzleCircles[13].currentStep == 4 && puzzleCircles[12].currentStep == 2 && puzzleCircles[18].currentStep == 1)
				{
					if (puzzleCircles[19].currentStep == 2 || puzzleCircles[19].currentStep == 4)
					{
						if (puzzleCircles[20].currentStep == 1 || puzzleCircles[20].currentStep == 3)
						{
							if (puzzleCircles[21].currentStep == 2 || puzzleCircles[21].currentStep == 4)
							{
									if (puzzleCircles[22].currentStep == 4 && puzzleCircles[16].currentStep == 2)
									{
										if (puzzleCircles[17].currentStep == 1 || puzzleCircles[17].currentStep == 3)
										{
											lineLit = true;
										}
									}
							}
						}
					}
				}
			}
		}
		// Route three matches light 2's third route, except that it needs 16=1 and circle 17 on 1
		// or 3 in place of 16=4 and circle 15.
		if (lineLit == false && puzzleCircles[6].currentStep == 4 && puzzleCircles[0].currentStep == 2 && puzzleCircles[1].currentStep == 3)
		{
			if (puzzleCircles[7].currentStep == 2 || puzzleCircles[7].currentStep == 4)
			{
				if (puzzleCircles[13].currentStep == 1 && puzzleCircles[14].currentStep == 4)
				{
					if (puzzleCircles[8].currentStep == 1 || puzzleCircles[8].currentStep == 3)
					{
						if (puzzleCircles[2].currentStep == 2 && puzzleCircles[3].currentStep == 3 && puzzleCircles[9].currentStep == 1 && puzzleCircles[10].currentStep == 3 && puzzleCircles[16].currentStep == 1)
						{
							if (puzzleCircles[17].currentStep == 1 || puzzleCircles[17].currentStep == 3)
							{
								lineLit = true;
							}
						}
					}
				}
			}
		}
		if (lineLit)
		{
			lights[3].Show(true,true);
		}
		else
		{
			lights[3].Hide(true,true);
		}
	}
	
	#endregion
}
