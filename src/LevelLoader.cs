/*
 * Menu actions for changing scenes. Each loadChapter and loadCineChapter method loads one scene by
 * name, most of them after asking Unity to unload unused assets. resetGameMode and hardCheatClick
 * switch between normal and hard play, with the HardCheck marker showing which mode is on. Start
 * picks up the localized loader text from an object named Strings_Loader when one exists.
 */
using UnityEngine;

public class LevelLoader : MonoBehaviour
{
    public ShowHide HardCheck;
	public SpriteTextlLocalized LoaderText;
	
    public void Start()
    {
		// When no such object exists, the LoaderText assigned in the inspector is kept.
		GameObject go = GameObject.Find("Strings_Loader");
        if(go != null)
		{
			LoaderText = go.GetComponent<SpriteTextlLocalized>();
		}
    }
    	
   public void resetGameMode()
	{	
		// The marker is turned off through Visible rather than through Hide(true, true), the call
		// hardCheatClick uses.
		GameSave.GamePlayMode = GameMode.Normal;
		if(HardCheck != null)
		{
			HardCheck.Visible = false;
		}		
	}
    
    public void checkLoadType()
    {
     
    }
    
    public void loadChapter01()
    {
		// Resources.UnloadUnusedAssets frees assets that no object references any longer; the same
		// step precedes most of the loads below.
		Resources.UnloadUnusedAssets();
        if(Utils.IsGerman())
		{
		}
		else if(Utils.IsFrench())
		{
		}
        // Application.LoadLevel needs this name to match a scene included in the build.
        Application.LoadLevel("Chapter_01");
    }

    public void loadChapter02()
    {
		Resources.UnloadUnusedAssets();
        Application.LoadLevel("Chapter_02");
    }
    
    public void loadChapter03()
    {
		Resources.UnloadUnusedAssets();
        Application.LoadLevel("Chapter_03");
    }
   
   public void loadChapter04()
    {
        // Unlike most loaders here, this one does not unload unused assets first.
        Application.LoadLevel("Chapter_04");
    } 
   
    public void loadChapter05()
   {
	   Resources.UnloadUnusedAssets();
       Application.LoadLevel("chapter_05");
    }

    public void loadChapter06()
    {
		Resources.UnloadUnusedAssets();
		if(Utils.IsGerman())
		{
		}
		else if(Utils.IsFrench())
		{
			
		}
        Application.LoadLevel("chapter_06");
    }
    
    public void loadChapter07()
    {
		Resources.UnloadUnusedAssets();
		if(Utils.IsGerman())
		{
		}
		else if(Utils.IsFrench())
		{
			
		}
        Application.LoadLevel("chapter_07");
    } 

    public void loadCineChapter01()
    {
		Resources.UnloadUnusedAssets();
        if(Utils.IsGerman())
		{
		}
		else if(Utils.IsFrench())
		{
			
		}
		Application.LoadLevel("chapter_01_cs"); 
    }
    
    public void loadCineChapter02()
    {
		Resources.UnloadUnusedAssets();
		if(Utils.IsGerman())
		{
		}
		else if(Utils.IsFrench())
		{
			
		}
		Application.LoadLevel("chapter_02_cs");       
    } 
	
	public void loadCineChapter02a()
    {
		Resources.UnloadUnusedAssets();
       	if(Utils.IsGerman())
		{
		}
		else if(Utils.IsFrench())
		{
			
		}
        Application.LoadLevel("chapter_02a_cs");       
    } 
   
    public void loadCineChapter03()
    {
		Resources.UnloadUnusedAssets();
		if(Utils.IsGerman())
		{
		}
		else if(Utils.IsFrench())
		{
		}
		Application.LoadLevel("chapter_03_cs");         
    }
    
    public void loadCineChapter04()
    {
		Resources.UnloadUnusedAssets();
		if(Utils.IsGerman())
		{
		}
		else if(Utils.IsFrench())
		{
			
		}
        Application.LoadLevel("chapter_04_cs");       
    }
    public void loadCineChapter05()
    {
		Resources.UnloadUnusedAssets();
		if(Utils.IsGerman())
		{
		}
		else if(Utils.IsFrench())
		{
			
		}
        Application.LoadLevel("chapter_05_cs"); 
    }
    
    public void loadCineChapter06()
    {
		Resources.UnloadUnusedAssets();
		if(Utils.IsGerman())
		{
		}
		else if(Utils.IsFrench())
		{
			
		}
        Application.LoadLevel("chapter_06_cs");        
    }

    public void loadCineChapter06b()
    {
		Resources.UnloadUnusedAssets();
        if(Utils.IsGerman())
		{
		
		}
		else if(Utils.IsFrench())
		{
			
		}
		Application.LoadLevel("chapter_06b_cs");       
    } 
        
    public void loadCineChapter07()
    {
		Resources.UnloadUnusedAssets();
        if(Utils.IsGerman())
		{
		
		}
		else if(Utils.IsFrench())
		{
			
		}
		Application.LoadLevel("chapter_07_cs");        
    }

    public void loadCineChapter07b()
    {
        if(Utils.IsGerman())
		{
		
		}
		else if(Utils.IsFrench())
		{
			
		}
		Application.LoadLevel("chapter_07b_cs");        
    }
        
    public void loadCineChapter07c()
    {
        Debug.Log("Setting game as Won and resetting player parameters");
        // Records in PlayerPrefs that the game was beaten before the final cut scene is requested.
        PlayerPrefs.SetInt("BeatGame", 1);

        if(Utils.IsGerman())
		{		
		}
		else if(Utils.IsFrench())
		{			
		}
		Application.LoadLevel("chapter_07c_cs");  
		Resources.UnloadUnusedAssets();
    }
    
    public void loadTitle()
    {
		Resources.UnloadUnusedAssets();
        Application.LoadLevel("title");
    }
	
	void hardCheatClick()
	{
		// Each click toggles the marker and sets the matching mode: a visible marker means hard
		// mode. A first click on a hidden marker therefore switches to HardMode.
		if(HardCheck.Visible == true)
		{
			HardCheck.Hide(true,true);
			GameSave.GamePlayMode = GameMode.Normal;	
			Debug.Log("Normal Play Mode");
		}
		else if(HardCheck.Visible == false)
		{
			HardCheck.Show(true,true);
			GameSave.GamePlayMode = GameMode.HardMode;
			Debug.Log("Running in Hard Mode");
		}
	}

}
