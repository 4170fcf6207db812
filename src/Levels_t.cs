/*
 * Two enumerations of scene identifiers with the same members in the same order, NONE at zero and
 * every other member counting up by declaration position. Values come from position, not from the
 * name's numeric prefix: L01_Comic is 21, and L06_Driving follows the comics at 36. Inserting a
 * member shifts every later value, so keeping the lists aligned needs the same edit in both.
 */
using UnityEngine;

public enum Levels_t
{
	NONE = 0
	, L00_Opening_Scene
	, L01_Gate_Puzzle
	, L02_3_Flashback
	, L02_Glass_Case_Puzzle
	, L03_Lab_Scene
	, L04_Hall_Scene 
	, L05_Scribblers_Apartment_Scene 
	, L06_MG
	, L06_Printing_Dark_Room 
	, L07_Police_Office 
	, L08_Alley 
	, L09_Frankies_Office 
	, L10_Nick_Office_Compare 
	, L11_Motel_Room 
	, L12_Construction_Site
	, L13_Sewer 
	, L14_Construction_Site_Alley
	, L15_Fancy_Room
	, L16_Pipe_Room
	, L17_Broken_Window_Office
	, L01_Comic
	, L02_Comic
	, L03_Comic
	, L04_Comic
	, L05_Comic
	, L06_Comic
	, L07_Comic
	, L08_Comic
	, L09_Comic
	, L10_Comic
	, L11_Comic
	, L12_Comic
	, L13_Comic
	, L14_Comic
	, L15_Comic
	, L06_Driving
	, L07_Flashback
	, L08_Driving
	, L10_Driving
	, L13_Flashback
	, L12_2_Construction_Site
	, L12_Driving		
	, L16_Comic	
	, L00_1_Opening_Scene
}

/// <summary>
/// Mirrors Levels_t member for member, so casting between the two keeps the same name while both
/// lists stay in step.
/// </summary>
public enum AllLevels_t
{
	NONE = 0
	, L00_Opening_Scene
	, L01_Gate_Puzzle
	, L02_3_Flashback
	, L02_Glass_Case_Puzzle
	, L03_Lab_Scene
	, L04_Hall_Scene 
	, L05_Scribblers_Apartment_Scene 
	, L06_MG
	, L06_Printing_Dark_Room 
	, L07_Police_Office 
	, L08_Alley 
	, L09_Frankies_Office 
	, L10_Nick_Office_Compare 
	, L11_Motel_Room 
	, L12_Construction_Site
	, L13_Sewer 
	, L14_Construction_Site_Alley
	, L15_Fancy_Room
	, L16_Pipe_Room
	, L17_Broken_Window_Office
	, L01_Comic
	, L02_Comic
	, L03_Comic
	, L04_Comic
	, L05_Comic
	, L06_Comic
	, L07_Comic
	, L08_Comic
	, L09_Comic
	, L10_Comic
	, L11_Comic
	, L12_Comic
	, L13_Comic
	, L14_Comic
	, L15_Comic
	, L06_Driving
	, L07_Flashback
	, L08_Driving
	, L10_Driving
	, L13_Flashback
	, L12_2_Construction_Site
	, L12_Driving		
	, L16_Comic	
	, L00_1_Opening_Scene
}
