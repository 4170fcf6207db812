/*
 * Counts fixed holes and saves the count under a key built from objGUID, which Start restores.
 * Runs whenHolesAreFixed when the count equals numberOfThings.
 */
using UnityEngine;

public class L06_Lights_Out : MonoBehaviour {
	public string objGUID = System.Guid.NewGuid().ToString();
	
	private int holesFixed;
	public int numberOfThings;
	
	public ActionOnHelper whenHolesAreFixed;
	
	void Start()
	{
		holesFixed= GameSave.GetChapterInt(objGUID + "FixedHole", 0);
	}
	
	public void FixedHole()
	{
		holesFixed+=1;
		GameSave.SetChapterInt(objGUID + "FixedHole", holesFixed);
		CheckWin();
	}
	
	void CheckWin()
	{
		if (holesFixed == numberOfThings)
		{
			whenHolesAreFixed.RunAction(gameObject);
		}
	}
}
