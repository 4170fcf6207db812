/*
 * Identifiers for scene items, grouped by a level prefix. NONE is zero, and the rest count up by
 * declaration order, so L01_ENV020 is 20, L01_BRUSH is 21, L01_FISHFOOD is 22 and L03_Photo is 23.
 * The L02 group sits at the end, after the L14 gears, so its values are the highest. Adding or
 * removing a member anywhere above a group shifts the value of every member that follows.
 */
using UnityEngine;

public enum Scene_Items_t
{	
	NONE = 0,
	/// <summary>
	/// The explicit 1 matches what implicit numbering after NONE would give; each later member
	/// counts up from it.
	/// </summary>
	L01_ENV01 = 1
	, L01_ENV02
	, L01_ENV03
	, L01_ENV04
	, L01_ENV05	
	, L01_ENV06
	, L01_ENV07
	, L01_ENV08
	, L01_ENV09
	, L01_ENV010
	, L01_ENV011
	, L01_ENV012
	, L01_ENV013
	, L01_ENV014
	, L01_ENV015
	, L01_ENV016
	, L01_ENV017
	, L01_ENV018
	, L01_ENV019
	, L01_ENV020
	, L01_BRUSH
	, L01_FISHFOOD
	
	, L03_Photo
	, L03_Long_Tube
	, L03_Start_Bauble
	, L03_Beaker
	, L03_Twisty_Tube
	, L03_Tear_Bauble
	, L03_Double_Bauble
	, L03_Test_Tube
	, L03_Burner
	, L03_Matches
	, L03_Fuel
	
	, L05_Piece_01
	, L05_Piece_02
	, L05_Piece_03
	, L05_Piece_04
	, L05_Piece_05
	, L05_Piece_06
	, L05_Piece_07
	, L05_Piece_08
	, L05_Piece_09
	, L05_Piece_10
	, L05_Piece_11
	, L05_Piece_12
	, L05_Piece_13
	, L05_Piece_14
	, L05_Piece_15
	, L05_Piece_16
	, L06_Red_20
	, L06_Red_30
	, L06_Red_40
	, L06_Green_10
	, L06_Green_20
	, L06_Green_50
	, L06_Blue_40
	, L06_Blue_60
	, L06_Blue_80    
	
	, L07_Book_A
	, L07_Book_B
	, L07_Book_C
	, L07_Book_D
	, L07_Book_E
	, L07_Book_F
	, L07_Book_G
	, L07_Book_H
	
	, L10_Compare_Phone
	, L10_Compare_Safe
	, L10_Compare_Vent
	, L10_Compare_Fan
	, L10_Compare_Paper
	, L10_Compare_Photo
	, L10_Compare_Fish
	, L10_Compare_Envelope
	, L10_Compare_Magazine
	, L10_Compare_Brush
	, L10_Compare_Drawer
	, L10_Compare_Wire
	
	, L10_Bullets
	, L10_Gun
	, L10_Cigarettes
	, L10_Magazine
	, L10_Hat
	, L10_Bag
	, L10_Keys
	, L10_Lighter
	
	,	L13_Key_01
	,	L13_Key_02
	,	L13_Key_03
	,	L13_Key_04
	,	L13_Key_05
	,	L13_Key_06
	,	L13_Key_07
	,	L13_Key_08
	,	L13_Key_09
	,	L13_Key_10
	,	L13_Key_11
	,	L13_Key_12
	,	L13_Key_13
	,	L13_Key_14
	,	L13_Key_15
	,	L13_Key_16
	
	,	L14_Gear_01
	,	L14_Gear_02
	,	L14_Gear_03
	,	L14_Gear_04
	,	L14_Gear_05
	,	L14_Gear_06
	,	L14_Gear_07
	,	L14_Gear_08
	,	L14_Gear_09
	,	L14_Gear_10
	,	L14_Gear_11
	,	L14_Gear_12
	,	L14_Gear_13
	
	,	L02_Blood
	,	L02_Button
	,	L02_Cloth
	,	L02_Dirt
	,	L02_Fingerprint
	,	L02_Hair
	,	L02_String
}
