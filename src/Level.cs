/*
 * Sets up a level when it comes up. In the editor, Awake loads the owning chapter scene unless
 * that scene is open and already holds this level, and it marks a fresh game. Start resets hint
 * and bullet counts, configures the camera, shows the opening text on first launch, links the back
 * button and applies the glow and cheat settings. OnEnable swaps in the level's ambient and music
 * clips.
 */
using UnityEngine;

public class Level : MonoBehaviour
{
    public Object itsChapter;
    public Object itsLevel;
    
    public AudioClip LevelEnvironment;
    public AudioClip LevelMusic;
    public Scene_Items_t LevelStartText;
    public StringAction_t clickStringAction = StringAction_t.look;
    
    public HotSpot BackButton;
    
    public bool disableCameraControls = false;
    
    public bool forceEnableCamera = true;
    
    /// <summary>
    /// Copied to the main camera's CameraControls; when it is false, the camera is also reset.
    /// </summary>
    public bool byWidth = true;
    
    public bool hintsAtStart = false;
    public bool hideGlow = false;

    void Awake()
    {
        if (Application.isEditor)
        {
            // Returning here also skips the fresh-game mark below. Otherwise the chapter load is
            // requested, and the rest of Awake still runs.
            if (Application.loadedLevelName == itsChapter.name)
            {
                if (GameObject.Find(itsLevel.name))
                {
                    Debug.Log("The current level is already loaded");
                    return;
                }
            }
                
            Debug.Log("Level Load Level");
            Application.LoadLevel(itsChapter.name);
        }
        
        // The key is written only when it reads back as the default -1, so a value saved earlier
        // is kept.
        if(GameSave.GetChapterInt("freshGame", -1) == -1)
        {
            GameSave.SetChapterInt("freshGame", 1);
        }
    }

    public void Start()
    {
        EtceteraAndroid.hideProgressDialog();
        
        // Set the BulletCount value based on how many bullets are in the scene.
        HintBullet[] bullets = FindObjectsOfType(typeof(HintBullet)) as HintBullet[];
        if (bullets != null)
            AchievementManager.instance.BulletCount = bullets.Length;

        // clear out for next level
        AchievementManager.instance.HintCount = 0;

        Camera.main.GetComponent<CameraControls>().byWidth = byWidth;

        if (!byWidth)
            Camera.main.GetComponent<CameraControls>().Reset();

        if (!hintsAtStart)
            TurnOffHints();
        else
            TurnOnHints();

        // The key uses the object's string form, which includes its type name, not just
        // itsLevel.name. A LevelStartText of NONE turns the opening text off.
        if (GameSave.GetChapterInt("" + itsLevel + "_firstlaunch" ,0) == 0 && LevelStartText != Scene_Items_t.NONE)
        {
            // Shown with no source object and no inventory item. The flag saved next keeps the
            // text from showing on later launches.
            ChapterData.instance.ShowString(null, LevelStartText, clickStringAction,Inventory_Items_t.NONE);
            GameSave.SetChapterInt("" + itsLevel + "_firstlaunch" ,1);
        }

        // setup back button on level if one is available
        if (InventoryController.instance.BackButton != null && BackButton != null)
            InventoryController.instance.BackButton.ActionsOnClick.LevelToLoad = BackButton.ActionsOnClick.LevelToLoad;

        if (forceEnableCamera)
        {
            SceneController.instance.GameCamera.GetComponent<CameraControls>().Enable();
            SceneController.instance.GameCamera.GetComponent<CameraControls>().Reset();
        }

        // hide colliders if done with cheat
        if (CheatBox.instance.CheatsEnabled)
        {
            CheatBox.instance.CheatsEnabled = false;
            CheatBox.instance.ShowColliders();
        }
	
	    // Because this follows the forced enable, bDisabled still ends up true when both options
	    // are set.
	    if (disableCameraControls) 
		    SceneController.instance.GameCamera.GetComponent<CameraControls>().bDisabled = true;

        // nobody likes that stupid glow
        InventoryController.instance.cameraBottomFade.active = !hideGlow;
        InventoryController.instance.cameraTopFade.active = !hideGlow;
        
        VersionManager.instance.SubmitFlurryEvent("STARTED LEVEL : " + name);
    }
    
    void Update()
    {
        
    }
    
    void OnEnable()
    {
        // A clip is replaced only when one is assigned, so a level without its own clip keeps
        // whatever the previous level was playing.
        if (LevelEnvironment != null)
        {
            SceneController.instance.envAudioSource.clip = LevelEnvironment;
            SceneController.instance.envAudioSource.Play();
        }

        if (LevelMusic != null)
        {
            SceneController.instance.musicAudioSource.clip = LevelMusic;
            SceneController.instance.musicAudioSource.Play();
        }
    }

    public void AreaClosed()
    {
        
    }
    
    public void TurnOnHints()
    {
        Debug.Log("Turning hints on");
        NoHint.instance.NoHintsAllowed(1);
    }
    public void TurnOffHints()
    {
        Debug.Log("Turning Hints off");
        NoHint.instance.NoHintsAllowed(0);
    }
}
