/*
 * Runs the loader scene. Start reads a localized CSV that fills each scene's LoaderController
 * captions. Update then steps through Scenes in order: it shows a scene, waits for IsFinished,
 * hides it and moves on. When all scenes are done or skip is set, it shows the load screen and
 * hides the buttons. fadeInCompletion picks the next scene: the main menu if the streamed level
 * package is already cached, otherwise the package downloader.
 */
using UnityEngine;
using System.Collections;
using System;
using System.IO;

public class LoaderSetup : MonoBehaviour
{
    public GameObject buttonController;
    public GameObject loadScreen;
	
	public string iOSMainMenu;
	public string AndroidMainMenu;
	public string packageDownloader;
	
	//textasset
    public TextAsset CutSceneFile;
    public GameObject[] Scenes;

    private bool bDone = false;
   
	public bool skip = false;
	public int Index = 0;
	
	public SpriteTextlLocalized LoaderText;
	public bool skipDownload = false;

	void Start()
    {
        ReadCutSceneCSV();
		GameObject go = GameObject.Find("Strings_Loader");
        if(go != null)
		{
			LoaderText = go.GetComponent<SpriteTextlLocalized>();
		}
  
    }
    
	/// <summary>
	/// German and French builds load a resource named with a de_ or fr_ prefix before the assigned
	/// file's name. For example, cutscenes becomes de_cutscenes; any other language uses the
	/// assigned file itself.
	/// </summary>
	private TextAsset getLanguage()
    {
        TextAsset theText = null;
        if(Utils.IsGerman())
		{   
		    string sFilename = "de_" + CutSceneFile.name;
		    theText = (TextAsset)Resources.Load(sFilename, typeof(TextAsset));
		}
		else if(Utils.IsFrench())
		{
			string sFilename = "fr_" + CutSceneFile.name;
		    theText = (TextAsset)Resources.Load(sFilename, typeof(TextAsset));
		}
		else
		{
            theText = CutSceneFile;
		}
        return theText;
    }
	
    private void ReadCutSceneCSV()
    {
        StringReader reader = new StringReader(getLanguage().text);
        
        int lineIdx = 0;
        string line = string.Empty;
        while ((line = reader.ReadLine()) != null)
        {
            ArrayList values = CSVParser.ParseLine(line);

            //first line are headings, thus skip
            if (lineIdx != 0)
            {
                // Rows with fewer than three fields are skipped, which leaves that scene's
                // captions as set in the inspector.
                if(values.Count >= 3) 
                {
					// Counts fields up to the first empty one. Field 0 is not used for captions,
					// so the count gives (n - 1) / 2 text and duration pairs. For example, 6
					// fields give 2 pairs, from fields 1-2 and 3-4, and field 5 is dropped.
					int numGoodLines = 0;
                    foreach(string csv_string in values)
                    {
						if(csv_string == null || csv_string.Length == 0)
							break;
						
                        ++numGoodLines;  
                    }
                    Debug.Log("numGoodLines" + numGoodLines);
					
					int numDisplayText = (numGoodLines-1) / 2;
					Debug.Log("numDisplayText" + numDisplayText);
					
					// Data rows map to scenes by row minus one, because row 0 holds the headings:
					// row 1 fills Scenes[0]. Scenes needs an entry for every data row.
					LoaderController controller = Scenes[lineIdx-1].GetComponent<LoaderController>() ;
					controller.theText = new DisplayTextLoader[numDisplayText];
					
					for(int j= 0; j < numDisplayText; ++j)
					{
						int textIdx = 1 + (j*2);
						Debug.Log("textLine" + textIdx);
						int timeDisIdx = textIdx+1;
						
						
						controller.theText[j] = new DisplayTextLoader();
                        controller.theText[j].theText = (string)values[textIdx];
						string timeDis = (string)values[timeDisIdx];
						// The duration is parsed with the invariant culture (a point before the
						// decimals); text that is not a number throws.
						controller.theText[j].duration = (float)System.Convert.ToDouble(timeDis, System.Globalization.CultureInfo.InvariantCulture);
						
					}

                }
            }

            lineIdx++;
        }
    }

    private void Next()
    {
        if (Index >= 0 && Index < Scenes.Length)
        {
            Scenes[Index].GetComponent<LoaderController>().Next();
        }
    }
    
    private void Skip()
    {
        skip = true;
    }	
	
	/// <summary>
	/// The buttons are shown in Awake, before any Start runs, and are hidden again when the
	/// sequence ends.
	/// </summary>
	void Awake()
	{
		buttonController.GetComponent<ShowHide>().Show(true,true);
	}
	
    void Update()
    {
        bool bButtonPressed = false;
        
        if(bButtonPressed == false)
        {
	        if( bDone == false )
	        {	
		        // This check comes first, so an Index that has reached Scenes.Length is never used
		        // to index the array. Setting skip ends the sequence on the next frame, whatever
		        // scene is playing.
		        if( Index >= Scenes.Length || skip == true)
		        {
			        loadScreen.GetComponent<ShowHide>().Show(true,true);
					buttonController.GetComponent<ShowHide>().Hide(true,true);
			        bDone = true;		
		        }
		        else if(Scenes[Index].GetComponent<ShowHide>().Visible == false)
		        {
			        Scenes[Index].GetComponent<LoaderController>().Show();
		        }
		        else if(Scenes[Index].GetComponent<LoaderController>().IsFinished())
		        {
			        Scenes[Index].GetComponent<LoaderController>().Hide();
			        Index++;
					// Clears the heads-up text so the finished scene's last caption fades out.
					HeadsUpText.instance.ClearText();
		        }
        	}
        }
    }
	
    public void fadeInCompletion()
    {
        Debug.Log("Getting ready to load level");
        // In the loader scene, the cache is asked for version 3 of the streamed package that the
        // downloader fetches.
        if (Application.loadedLevelName == "loader" && !skipDownload)
		{
            // Checks for the streamed package the downloader fetches (same url and version) in the
            // cache; otherwise the downloader scene is loaded.
            if(Caching.IsVersionCached("https://acdn.gamestudio.example/downloads/mobile/android/NightmareAdventures_WP/NAWPDroid-Streamed-Levels.unity3d",3))
                Application.LoadLevel(AndroidMainMenu);
            else
		        Application.LoadLevel(packageDownloader);
        }
        else // need a loader here for when the whole file is downloaded
        {
            // Reached outside the loader scene, or when skipDownload is set.
            EtceteraAndroid.showProgressDialog("Loading...", string.Empty);
            Application.LoadLevel(AndroidMainMenu);
        }
    }
}
