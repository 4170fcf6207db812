/*
 * Counts bullets, hints and TVs and submits achievements when those counts reach fixed values. A
 * singleton found on demand is the entry point, and it survives scene loads. Start creates a
 * platform-specific manager prefab based on VersionManager's platform, but only the Amazon
 * platforms submit anything, through GameCircle. Bullet and TV totals are stored in PlayerPrefs
 * under keys that begin with the current player id, and SetupVariables reloads them, so it needs
 * that id to be set first.
 */
using UnityEngine;
using System;


public class AchievementManager : MonoBehaviour
{
	
	public GameObject PlayPhoneMgr;
	public string[] PlayphoneAchievements;
	public GameObject GameCircleMgr;
	/// <summary>
	/// Indexed by the achievement id given to SubmitAchievement, so each id used must be within
	/// this array's length.
	/// </summary>
	public string[] GameCircleAchievements;
	
	/// <summary>
	/// Prepended to the GameCircle id when the platform is the matching Amazon build.
	/// </summary>
	public string AmazonFreePrefix;
	public string AmazonFullPrefix;
	
	
	public int BulletCount; 
	public int TotalBulletCount; 
	
	public int HintCount; 
	public int TvCount; 
	
	private static AchievementManager achieve_instance = null;
	public static AchievementManager instance
	{
		get
		{
			// Searches the scene on every access until an instance is found, then reuses the
			// cached one.
			if (achieve_instance == null) {
				achieve_instance = FindObjectOfType (typeof(AchievementManager)) as AchievementManager;
		
				if (achieve_instance == null && Application.isEditor)
                {
					Debug.Log("Could not locate a TitleManager Manager object. You have to have exactly one Version Manager in the scene.");
                }
			}
                return achieve_instance;
		}
	}
	
	void Awake()
	{
		gameObject.name = this.GetType().ToString();
		DontDestroyOnLoad(this);
	}

	void Start () 
	{
		GameObject achieveObj = null;
		
		if (VersionManager.instance.CurrentPlatform == Platform_t.Google_Free ||
			VersionManager.instance.CurrentPlatform == Platform_t.Google_Full) 
		{
			achieveObj = Instantiate(PlayPhoneMgr) as GameObject;
		}

		if (VersionManager.instance.CurrentPlatform == Platform_t.Amazon_Free || 
			VersionManager.instance.CurrentPlatform == Platform_t.Amazon_Full) 
		{
			achieveObj = Instantiate(GameCircleMgr) as GameObject;
			GameCircle.init (false, false, true, true);
		}
	}
	
	public void SetupVariables()
	{
		
		TotalBulletCount = PlayerPrefs.GetInt(GameSave.instance.CurrentPlayerGUID +"_totalbullets", 0);
		TvCount = PlayerPrefs.GetInt(GameSave.instance.CurrentPlayerGUID +"_tvtotals", 0);
		
	}
	
	/// <summary>
	/// Reports progress 100 for the prefixed id. Non-Amazon platforms do nothing here.
	/// </summary>
	public void SubmitAchievement(int achieveid)
	{

		if (VersionManager.instance.CurrentPlatform == Platform_t.Amazon_Free || 
			VersionManager.instance.CurrentPlatform == Platform_t.Amazon_Full) 
		{

			if (VersionManager.instance.CurrentPlatform == Platform_t.Amazon_Free) 
			{
				GameCircle.updateAchievementProgress(AmazonFreePrefix+GameCircleAchievements[achieveid], 100);
			}

			if (VersionManager.instance.CurrentPlatform == Platform_t.Amazon_Full) 
			{
				GameCircle.updateAchievementProgress(AmazonFullPrefix+GameCircleAchievements[achieveid], 100);
			}
		}
	}
	
	public void Checkbullets()
	{
		BulletCount--;
		TotalBulletCount++;
		PlayerPrefs.SetInt(GameSave.instance.CurrentPlayerGUID +"_totalbullets", TotalBulletCount);
	
		// BulletCount counts down, and the check is for exactly zero, so achievement 4 is sent
		// once; further calls take the count below zero without sending again.
		if (BulletCount == 0) {
			Debug.Log ("Got all bullets in this scene!");
			SubmitAchievement(4);
		}
	
		// Equality means achievement 7 is sent only by the call that brings the saved total to 59.
		if (TotalBulletCount == 59) {
			SubmitAchievement(7);
		}
	}
	
	
	public void UpdateHints()
	{
		
		HintCount+=1;
		
		// Exactly six: the seventh and later hints do not resend achievement 0.
		if (HintCount==6) 
		{
			Debug.Log("Used 6 hints in 1 scene!");
			instance.SubmitAchievement(0);
		}
	}
	
	
	public void UpdateTVs()
	{
		
		TvCount+=1;
		PlayerPrefs.SetInt(GameSave.instance.CurrentPlayerGUID +"_tvtotals", TvCount);
		// Sent only on the call that brings the saved TV total to 2.
		if (TvCount==2) 
		{
			instance.SubmitAchievement(12);
		}
	}
	
	
}
