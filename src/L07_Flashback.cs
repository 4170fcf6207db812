/*
 * Runs a tile-swapping puzzle in which Start places every tile on a randomly chosen slot from
 * TilePositions. Each tile forwards its clicks to Click, where the first tap selects a tile and
 * lifts it and the second tap swaps the two tiles. After each swap CheckWin tests whether tile i
 * sits on slot i for every i, comparing only x and y, and then wins and runs the win actions.
 */
using UnityEngine;
using System.Collections.Generic;

public class L07_Flashback : MiniGame 
{
	public L07_FBObjects[] Tiles;
	public GameObject[] TilePositions;
	
	/// <summary>
	/// Holds the tile picked by the first tap, and is null while no tile is waiting for a partner.
	/// </summary>
	public L07_FBObjects TapA = null; 
	
	public ActionOnHelper ActionsOnWin;
	
	public float bumpForward;
	public float bumpBack;
	
	bool[] SlotUsed = new bool[12];
	
	// Use this for initialization
	void Start () 
	{
        MiniGame_Initialize(this.gameObject);
		
		ProcessTiles();	
	}
	
	public void Click(L07_FBObjects obj, ref POINTER_INFO ptr)
	{
		if(TapA == null)
		{
			TapA = obj;
			Vector3 tmp = TapA.gameObject.transform.position;
			// Pulls the selected tile to z = -100, apart from the -35 that every tile is reset to
			// after a swap.
			tmp.z = -100; 
			TapA.gameObject.transform.position = tmp;
			
			iTween.ScaleTo(TapA.gameObject, new Vector3(220, 198, 1), .25f);
		}
		else
		{
			
			Vector3 tmp2 = TapA.transform.position;
			
			// Swaps positions with the earlier pick. Tapping the same tile twice leaves it in
			// place and simply deselects it.
			TapA.transform.position = obj.transform.position;
			obj.transform.position = tmp2;
			
			iTween.ScaleTo(TapA.gameObject, new Vector3(200, 180, 1), .25f);
			
			tmp2 = TapA.gameObject.transform.position;
			tmp2.z = -35;
			TapA.gameObject.transform.position = tmp2;
			
			for(int i = 0; i < Tiles.Length; i++)
			{
				tmp2 = Tiles[i].gameObject.transform.position;
				tmp2.z = -35;
				Tiles[i].gameObject.transform.position = tmp2;
			}
			
			TapA = null;
			
			CheckWin();
			
		}
	}
	
	void CheckWin()
	{
		
		Vector3 tmpPos = Tiles[0].transform.position;
		
		for(int i = 0; i < TilePositions.Length; i++)
		{
			tmpPos = TilePositions[i].transform.position;
			// Copies the tile's own z so that only the x and y placement decides a match.
			tmpPos.z = Tiles[i].transform.position.z;
			
			// With float.Epsilon as the tolerance, the tile must sit exactly on its slot.
			if(Vector3.Distance(Tiles[i].transform.position, tmpPos) > float.Epsilon)
			{
				return;
			}
		}
		
		Debug.Log("We've won!!!");
		
		MiniGame_Win();
				
		ActionsOnWin.RunAction(this.gameObject, null);
	}
	
	void Skip()
	{
		for(int i = 0; i < TilePositions.Length; i++)
		{
			Tiles[i].gameObject.transform.position = TilePositions[i].transform.position;
		}
		
		MiniGame_Win();
		
		ActionsOnWin.RunAction(this.gameObject, null);
	}
	
	void ProcessTiles()
	{
		
		List<int> rndIdx = new List<int>();
		
		for(int i = 0; i < Tiles.Length; i++)
		{
			rndIdx.Add(i);
		}
		
		rndIdx = Shuffle(rndIdx);
		
		for(int i = 0; i < Tiles.Length; i++)
		{
			Tiles[i].theGame = this;
			// rndIdx is a permutation, so no two tiles share a slot. TilePositions needs at least
			// Tiles.Length entries.
			Tiles[i].transform.position = TilePositions[rndIdx[i]].transform.position;
		}
		
	}
	
	public List<int> Shuffle(List<int> list)
	{
    int n = list.Count;
    while (n > 1) 
	{
        n--;
		// Picks from 0 to n, the entries not yet placed, so any count gives a uniform shuffle.
		int k = Random.Range(0, n + 1);
        int value = list[k];
        list[k] = list[n];
        list[n] = value;
    }
		
		return list;
	}
}
