/*
 * Runs a list of CutScene objects in order, then shows a loading screen. Start fills each scene's
 * text and durations from a CSV. Update shows the current scene, waits until it finishes and hides
 * it before moving on. Skip, or running out of scenes, ends the sequence, and fadeInCompletion
 * picks the level to load.
 */
using UnityEngine;
using System.Collections;
using System.IO;

public class CutSceneController : MonoBehaviour {
	public GameObject buttonController;
	public GameObject loadScreen;
	public string nextLevelLoad;
	public string packageDownloader;
	public TextAsset CutSceneFile;
	public GameObject[] Scenes;
	bool bDone = false;

	

	public SpriteTextlLocalized LoaderText;
	public bool skip = false;
	public int Index = 0;

	public bool skipDownload;
	// Use this for initialization
	void Start () {
		ReadCutSceneCSV();
		GameObject go = GameObject.Find("Strings_Loader");
		if (go != null) {
			LoaderText = go.GetComponent<SpriteTextlLocalized>();
		}
	}

	/// <summary>
	/// German and French use a resource with a language prefix; any other language uses
	/// CutSceneFile.
	/// </summary>
	TextAsset getLanguage(){
		TextAsset tempAsset = null;
		
		if (Utils.IsGerman()){
			string localizedCSVPath = "de_" + CutSceneFile.name;
			tempAsset = Resources.Load(localizedCSVPath, typeof(TextAsset)) as TextAsset;
		}else if (Utils.IsFrench()){
			string localizedCSVPath = "fr_" + CutSceneFile.name;
			tempAsset = Resources.Load(localizedCSVPath, typeof(TextAsset)) as TextAsset;
		}else{
			tempAsset = CutSceneFile;
		}
		
		return tempAsset;
	}
	
	/// <summary>
	/// Row n after the header fills Scenes[n-1]. The cells after the first alternate between text
	/// and duration and are counted up to the first empty cell. For example, "k,Hi,3,Bye,2.5,"
	/// gives 5 cells, so (5-1)/2 = 2 lines, with texts at cells 1 and 3 and durations at 2 and 4.
	/// Durations are parsed with the invariant culture, so "2.5" reads the same on any device
	/// locale.
	/// </summary>
	void ReadCutSceneCSV () {
		StringReader SR = new StringReader (getLanguage().text);
		int lineNumber = 0;
		string nextLine = string.Empty;
		while ((nextLine  = SR.ReadLine()) != null) {
			ArrayList tokens = CSVParser.ParseLine(nextLine);
			// if not the first line and there are enough tokens
			if (lineNumber != 0 && tokens.Count >= 3) {
				int tokenCount = 0;
				foreach( string tok in tokens) {
					if (tok == null || tok.Length == 0) {
						break;
					}
					tokenCount++;
				}
				Debug.Log("numGoodLines" + tokenCount);
				int numDisplayText = (tokenCount -1)/2;
				Debug.Log("numDisplayText" + numDisplayText);
				CutScene cs = Scenes[lineNumber-1].GetComponent<CutScene>();
				cs.theText = new DisplayText[numDisplayText];
				for (int i=0; i < numDisplayText; i++) {
					int textLine = 1 + i*2;
					Debug.Log("textLine" + textLine);
					int durationLine = textLine+1;
					cs.theText[i] = new DisplayText();
					cs.theText[i].theText = (string)tokens[textLine];
					string sd = (string)tokens[durationLine];
					cs.theText[i].duration = (float)System.Convert.ToDouble(sd, System.Globalization.CultureInfo.InvariantCulture);
				}
			}
			lineNumber++;
		}
	}

	void Next() {
		if (Index >= 0 && Index < Scenes.Length ) {
			Scenes[Index].GetComponent<CutScene>().Next();
		}
	}

	void Skip() {
		skip = true;
	}

	void Awake() {
		buttonController.GetComponent<ShowHide>().Show(true,true);
	}

	// Update is called once per frame
	void Update () {
		// bDone keeps the end branch from running again after the load screen is shown.
		if (bDone) {
			return;
		}
		if (Index >= Scenes.Length || skip ) {
			loadScreen.GetComponent<ShowHide>().Show(true,true);
			buttonController.GetComponent<ShowHide>().Hide(true,true);
			bDone = true;
		} else if (Scenes[Index].GetComponent<CutScene>().IsFinished()) {
			// Checked first: a scene that has finished may already have hidden itself.
			Scenes[Index].GetComponent<CutScene>().Hide();
			Index++;
			HeadsUpText.instance.ClearText();
		} else if ( !Scenes[Index].GetComponent<ShowHide>().Visible ) {
			Scenes[Index].GetComponent<CutScene>().ShowCutScene();
		} 
	}
	
	public void fadeInCompletion() {
		Debug.Log ("Getting ready to load level");
		// In the scene named "loader", unless skipDownload is set, nextLevelLoad runs directly
		// only when the streamed-level bundle is already cached at the version passed; otherwise
		// packageDownloader loads instead.
		if ((Application.loadedLevelName == "loader")&&(!skipDownload)) {
			if (Caching.IsVersionCached ("http://cdn.example/downloads/mobile/android/NightmareAdventures_WP/NAWPDroid-Streamed-Levels.unity3d", 2)) {
				Application.LoadLevel (nextLevelLoad);
			} else {
				Application.LoadLevel (packageDownloader);
			}
		} else {
			Application.LoadLevel (nextLevelLoad);
		}

	}


}
