/*
 * Internal enumeration of three game modes: Normal, TimeMode and HardMode.
 */
using UnityEngine;

enum GameMode
{
	Normal,
	TimeMode,
	HardMode,
};
