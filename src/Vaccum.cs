/*
 * VaccumeStarted submits achievement 13 through AchievementManager.
 */
using UnityEngine;

public class Vaccum : MonoBehaviour
{
	public void VaccumeStarted ()
	{
		AchievementManager.instance.SubmitAchievement(13);
	}
}
