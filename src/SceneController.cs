/*
 * Keeps one level scene loaded additively alongside an inventory scene, with a fade and a loading
 * image between levels. Awake picks the saved level, or the starting level for a new game, then
 * starts its loading image and the inventory load. Update adds the level scene once both have
 * finished. GoToLevel shows this object's fader; the fade-in completion callback destroys the old
 * level and loads the new one, and the fade-out callback saves the level name. Hint glints are
 * also triggered every glintInterval seconds.
 */
using UnityEngine;
using System.Collections;
using System;
using System.Collections.Generic;

public class SceneController : MonoBehaviour {
	
	public TextAsset iPhone4Font;
	public Material iPhone4FontMat;
	public Camera GameCamera;
	public Camera UICamera;
	public float iPadOrthoSize = 384;
	public float AndroidOrthoSize = 325;
	public float CameraOffset = 66;
	public AudioSource envAudioSource;
	public AudioSource musicAudioSource;
	public AudioSource sfxAudioSource;
	public Levels_t StartingLevel;
	public String currentLevel;
	public ShowHide MapBar;
	public ShowHide ChapterLogo;
	public String CHPlayedOnce;
	
	public Boolean Multiplayer;
	public String GCAchievement;
	public int OFAchievement;
	public float AchievementValue;
	public String FlurryEvent;
	
	public GameObject Fader;
	
	public GameObject LoadImage;
	public GameObject LoadImageBackground;
	
	private bool m_bFadeComplete = true;
	
	private int txToIndex;
	private String levelToLoad;
	private float glintInterval = 60f;
	private float glintLast;

	public bool StillLoadingImage;
	
	public iPhoneGeneration device;
	
	
	// Static singleton property
    private static SceneController s_Instance = null;
 
    // Static singleton instance
    public static SceneController instance
    {
			// Finds the scene's SceneController on first access and caches it. It returns null
			// when none exists, and logs the error only in the editor.
			get {
				// Instance required for the first time, we look for it
				if (s_Instance == null) {
					s_Instance = FindObjectOfType(typeof(SceneController)) as SceneController;
			
					if (s_Instance == null  && Application.isEditor)
						Debug.LogError("Could not locate a SetPlatform object. You have to have exactly" +
									   " one UIManager in the scene.");
				}
			
			return s_Instance;
		}
    }
	
	
    public GameObject GetCurrentLevel()
    {
        // Searches root objects only, so this returns null unless a root object carries exactly
        // the level's name.
        return GameObject.Find("/" + currentLevel);
    }
	
	public string GetCurrentLevelName()
	{
		return currentLevel;
	}
	
	private bool m_bLoadingInventory = false;
	private bool bFirstLaunch;
	private bool bCanFade;
	private bool bFadeIn;
	
	void Awake(){
		// The chapter logo shows only on the first run for the CHPlayedOnce key; the flag is
		// written at once so later loads skip it.
		if(PlayerPrefs.GetInt(CHPlayedOnce,0) == 0 && ChapterLogo != null){
			ChapterLogo.Show(true,true);
			PlayerPrefs.SetInt(CHPlayedOnce, 1);
		}
		
		bFirstLaunch = true;
		
		// An empty saved level falls back to StartingLevel, cast to AllLevels_t by numeric value
		// and used by its enum name.
		currentLevel = GameSave.instance.ReadLevel(currentLevel);
		
		if( (currentLevel) == string.Empty )
		{
			//Start new game
			AllLevels_t nextLevel = (AllLevels_t)StartingLevel;
			currentLevel = nextLevel.ToString();
		}
		
		if( currentLevel != string.Empty )
		{
			LoadingImage();
		}
		
		// Update waits on m_bLoadingInventory until no level is loading before it adds the level
		// scene itself.
		Application.LoadLevelAdditiveAsync("InventoryControllerAndroid");
		
		Debug.Log("Loading Inventory");
		m_bLoadingInventory = true;
	}
	
	public void ShowHint(){
		if (GetCurrentLevel() != null){
			LevelHints theHints = GetCurrentLevel().GetComponent<LevelHints>();		
			if(theHints){
				theHints.ShowHint();
				// Records per player, under the player GUID plus "_hintused", that a hint was
				// used.
				PlayerPrefs.SetInt(GameSave.instance.CurrentPlayerGUID + "_hintused", 1);
			}
		}
	}
	
	public void ShowGlint(){
		if (GetCurrentLevel() != null){
			LevelHints theHints = GetCurrentLevel().GetComponent<LevelHints>();		
			if(theHints){
				theHints.ShowGlint();
				// Only a shown glint resets the timer; without LevelHints, Update calls ShowGlint
				// every frame once 60 seconds have passed.
				glintLast = Time.time;
			}
		}
	}
	
    public static String LevelIndex
    {
        get
        {
            return instance.currentLevel;
        }
    }
	
	void Start () {
		//Temporary fix to remove loading spinner on scene start
		EtceteraAndroid.hideProgressDialog();
        // Seeds Unity's random generator from milliseconds since startup.
        UnityEngine.Random.seed = (int)(Time.time * 1000);
		glintLast = Time.time;
	}
	
	
	public void LoadChapterFade(float delay){
		StartCoroutine(LoadChapterFadeRoutine(delay));
	}
	
	public IEnumerator LoadChapterFadeRoutine(float delay){
		// Fades Fader to black over delay seconds, then replaces all loaded scenes with
		// Chapter_01.
		yield return StartCoroutine(Go.to(Fader.transform,delay, new TweenConfig().materialColor(Color.black)).waitForCompletion());
		Application.LoadLevel("Chapter_01");
	}
	
	public void LoadingImage(string levelToLoad = ""){
		StartCoroutine(LoadingImageRoutine(levelToLoad));
	}
	
	/// <summary>
	/// An empty name means the current level. Comic and Driving levels get no image, and neither do
	/// levels without a texture under Resources/LoadingImages. The image name is the first three
	/// characters plus _FB_BW for flashbacks or _BW otherwise, so "C01_Flashback" loads
	/// "C01_FB_BW". Names shorter than three characters make Substring throw.
	/// </summary>
	public IEnumerator LoadingImageRoutine(string levelToLoad = ""){
		
		if(levelToLoad == String.Empty){
			levelToLoad = currentLevel;	
		}
		
		if( levelToLoad.Contains("Comic") || levelToLoad.Contains("Driving") ){
			yield break;	
		}
		
		string loadImageName = levelToLoad.Substring(0,3);
		loadImageName += levelToLoad.Contains("Flashback") ? "_FB_BW" : "_BW";
		
		Texture2D tex = Resources.Load ("LoadingImages/" + loadImageName, typeof(Texture2D)) as Texture2D;
		
		if(tex == null){
			yield break;
		}
		
		// While true, this holds back Update's level load during the two-second grow.
		StillLoadingImage = true;
		
		
		LoadImage.renderer.material.SetTexture("_MainTex", tex);
		
		LoadImage.renderer.material.color = new Color(0.5f,0.5f,0.5f,1f);
		
		// The image is placed at a fixed point at 75% of its 650 by 450 size, then tweened to full
		// size over two seconds.
		LoadImage.transform.position = new Vector3(-2000, 0, -490);
		
		LoadImage.transform.localScale = new Vector3(650f,450f,1f) * 0.75f;

		LoadImageBackground.renderer.material.color = Color.black;
		
		Go.to(LoadImage.transform, 2f, new TweenConfig().scale(new Vector3(650f,450f,1f)));
		
		yield return new WaitForSeconds(2f);
		
		StillLoadingImage = false;
		
		Go.to(LoadImageBackground.transform, 1f, new TweenConfig().materialColor(Color.clear));
		
		// The image grows to 1.5 times its current scale while it and the background fade to
		// clear. After one second it is hidden by zero scale and moved to x -4000.
		Go.to(LoadImage.transform, 1f, new TweenConfig().scale(instance.LoadImage.transform.localScale * 1.5f).materialColor(Color.clear));
		
		yield return new WaitForSeconds(1f);
		
		LoadImage.transform.localScale = Vector3.zero;
		
		LoadImage.transform.position = -Vector3.right * 4000f;
		
	}
	
	void Update () {
		if( Time.time > glintLast + glintInterval ){
			ShowGlint();
		}
		// Runs once, after the inventory scene and any loading image are done, then frees unused
		// memory and assets.
		if( m_bLoadingInventory && !Application.isLoadingLevel && !StillLoadingImage ){
			Application.LoadLevelAdditive(currentLevel);
			m_bLoadingInventory = false;
			System.GC.Collect();
			Resources.UnloadUnusedAssets();
			//Temporary fix to remove loading spinner on scene start
			EtceteraAndroid.hideProgressDialog();
		}
		// On the first frame with no level loading, this object hides itself over 0.5 seconds,
		// together with the chapter logo.
		if( !Application.isLoadingLevel && bFirstLaunch ){
			Debug.Log("Turning off first launch");
			GetComponent<GroupFader>().Duration = 0.5f;
			GetComponent<ShowHide>().Hide(true, true);
			if( ChapterLogo != null ){
				ChapterLogo.Hide(true, true);
			}
			bFirstLaunch = false;
		}
	}
	
	
	public void PreviousLevel(){
	}
	
	/// <summary>
	/// A request for the current level is ignored. Otherwise, showing this object's ShowHide starts
	/// the fade, and SceneController_FadeInCompletionRoutine performs the switch.
	/// </summary>
	public void GoToLevel( String levelName ){
		if( levelName != currentLevel ){
			m_bFadeComplete = false;
			
			levelToLoad = levelName;
			GetComponent<ShowHide>().Show(true, true);
		}
		
	}
	
	public void NextLevel(){
	}
	
	public void SceneController_FadeInCompletion(){
		StartCoroutine (SceneController_FadeInCompletionRoutine ());
	}
	
	public IEnumerator SceneController_FadeInCompletionRoutine(){
		
		// The old level object is destroyed before the loading image starts, and the new scene is
		// added only after a two-second wait.
		if( levelToLoad != currentLevel ){
			Destroy(GetCurrentLevel());
			
			instance.LoadingImage(levelToLoad);
			yield return new WaitForSeconds(2f);
			
			Application.LoadLevelAdditive(levelToLoad);
		}
		
		// Setting currentLevel here lets the fade-out callback save it through WriteLevel.
		currentLevel = levelToLoad;
		GetComponent<ShowHide>().Hide(true, true);
		if( ChapterLogo != null ){
			ChapterLogo.Hide(true, true);
		}
	}
	
	public void SceneController_FadeOutCompletion(){
		Debug.Log("SceneController_FadeOutCompletion");
		if( GameSave.instance != null ){
			GameSave.instance.WriteLevel(currentLevel);
		}
		m_bFadeComplete = true;
	}
}
