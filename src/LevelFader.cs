/*
 * Switches between the objects in levels behind a fade cover and periodically shows a glint hint.
 * NextLevel, PreviousLevel and GoToLevel record the target in txToIndex, clear m_bFadeComplete and
 * show this object's ShowHide. LevelFader_FadeInCompletion, which Start also calls directly, hides
 * the old level, shows the target and hides the cover. LevelFader_FadeOutCompletion sets the flag
 * again so that the next request is accepted.
 */
using UnityEngine;

public class LevelFader : MonoBehaviour
{
    // singleton pattern - part 1
    private static LevelFader s_Instance = null;
    
    /// <summary>
    /// Stays false from a level request until LevelFader_FadeOutCompletion runs with a GameSave
    /// present; requests made in between are dropped.
    /// </summary>
    private bool m_bFadeComplete = true;
    public GameObject[] levels;
    public int currentLevel;
    private int txToIndex = 0; // level transition to level
    /// <summary>
    /// Update calls ShowGlint once Time.time passes glintLast plus this interval, so a glint at 10
    /// s gives the next at 70 s. If the level has no LevelHints, glintLast is not updated, and
    /// ShowGlint is tried again every frame.
    /// </summary>
    private float glintInterval = 60.0f; // in seconds
    private float glintLast = 0.0f;
    
    // singleton pattern - part 2
	public static LevelFader instance
	{
		get
		{
			if(s_Instance == null)
			{
				s_Instance = FindObjectOfType(typeof (LevelFader)) as LevelFader;
				if (s_Instance == null && Application.isEditor)
					Debug.LogError("Could not locate a LevelFader object. You have to have exactly one LevelFader in the scene.");
			}
			
			return s_Instance;
		}
	}
    
    public void ShowHint()
    {
       if(GetCurrentLevel() != null)
        {
            LevelHints levelHints = GetCurrentLevel().GetComponent<LevelHints>();
			if(levelHints)
            	levelHints.ShowHint();
        }        
    }
    
    public void ShowGlint()
    {
        if(GetCurrentLevel() != null)
        {
            LevelHints levelHints = GetCurrentLevel().GetComponent<LevelHints>();
			if(levelHints)
			{
            	levelHints.ShowGlint();
				glintLast = Time.time;
			}
        }
    }
    
    /// <summary>
    /// Indexes levels with currentLevel directly, so a LevelFader must be in the scene and
    /// currentLevel must lie inside the array.
    /// </summary>
    public static GameObject GetCurrentLevel()
    {
       LevelFader levelFader = LevelFader.instance;
       return levelFader.levels[levelFader.currentLevel];
    } 
    
    // well known index for current level
    public static int LevelIndex
    {
        get
        {
            return LevelFader.instance.currentLevel;
        }
    }
    
    void Start () 
    {
        Random.seed = (int)(Time.time * 1000);
        // Without a GameSave, the starting level is not shown by this code and m_bFadeComplete
        // stays true.
        if(GameSave.instance != null)
    	{
			// Both branches set txToIndex to currentLevel, so the completion step shows the saved
			// level without hiding another. The else branch first hides level 0; for example,
			// currentLevel 3 hides levels[0] and shows levels[3].
			if(currentLevel == 0)
			{
				txToIndex = currentLevel;
                m_bFadeComplete = false;
                GetComponent<ShowHide>().Show(false, true);
				LevelFader_FadeInCompletion();
			}
			else
			{
				GetComponent<ShowHide>().Show(false, true);
				levels[0].GetComponent<ShowHide>().Hide(false, true);
				txToIndex = currentLevel;
                m_bFadeComplete = false;
                GetComponent<ShowHide>().Show(false, true);
				LevelFader_FadeInCompletion();
			}
        }
        glintLast = Time.time;
    }
    
    void Update()
    {
        if(Time.time > glintLast + glintInterval)
        {
            ShowGlint();
        }
    }

    public void PreviousLevel()
    {
        if(!m_bFadeComplete) return;

        if (currentLevel != 0)
        {
            m_bFadeComplete = false;
            txToIndex = currentLevel - 1;
            GetComponent<ShowHide>().Show(true, true);
        }
    }
        
    public void GoToLevel(int levelNum)
    {
        if(!m_bFadeComplete) return;

        // Requests for the current level, or for an index at or past levels.Length, are ignored.
        if(levelNum != currentLevel && levelNum < levels.Length)
        {
            m_bFadeComplete = false;
            txToIndex = levelNum;
            GetComponent<ShowHide>().Show(true, true);
        }
    }
    
    public void NextLevel()
    {
        if(!m_bFadeComplete) return;
      	
        if (currentLevel + 1 < levels.Length)
        {
            m_bFadeComplete = false;
            txToIndex = currentLevel + 1;
            GetComponent<ShowHide>().Show(true, true);
        }
    }
   
    public void LevelFader_FadeInCompletion()
	{
        // Skipped when the target is already current, as at Start, so that the level is not hidden
        // just before it is shown.
        if(txToIndex != currentLevel)
        {
            levels[currentLevel].GetComponent<ShowHide>().Hide(false, true);
        }

		currentLevel = txToIndex; 
        levels[currentLevel].GetComponent<ShowHide>().Show(false, true);
        GetComponent<ShowHide>().Hide(true, true);
	}
	
	public void LevelFader_FadeOutCompletion()
	{
		if(GameSave.instance != null)
		{
            m_bFadeComplete = true;
		}
	}
}
