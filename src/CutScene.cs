/*
 * Steps a cutscene's lines into a SpriteText, one per Next call. Its lines come either from the
 * controller's CSV or from the chapter cinema row for the saved current task. Update advances on a
 * queued Next and finishes the scene once the last line is past and its time has run out. It can
 * then show objectives for two seconds before toggling the inventory. Progress is saved through
 * GameSave under keys prefixed with objGUID.
 */
using UnityEngine;
using System.Collections;

[System.Serializable]
public class DisplayText {

	public string theText;
	public string theText_fr;
	public string theText_it;
	public string theText_gr;
	public string theText_sp;
	public string theText_jp;
	public float duration;
}

public class CutScene : MonoBehaviour {

	/// <summary>
	/// Prefix for this scene's saved keys, such as objGUID + "cineShown".
	/// </summary>
	public string objGUID = System.Guid.NewGuid().ToString();
	public bool ShowAtStart = true;
	public float Delay = 5.0f;
	private float Duration = 20.0f;
	public bool ShowObjective = false;

	public CinemaSquences_t[] CurrentSequence;
	public DisplayText[] theText;
	public ShowHide ExitButton;
	private int TextIndex = -1;
	private float timeNext;
	public GameObject TextObject;
	bool bCompleteShown = false;
	float objectiveTimer;
	bool bShowingObjective = false;

	public ActionOnHelper ActionsOnFinish;

	bool nextClicked = false;

	// Use this for initialization
	void Start () {

		// The timer starts here only if this scene was never shown before.
		if (GameSave.GetChapterInt( objGUID + "cineShown", 0) == 0) {
			timeNext = Time.time + Delay;
		}

		if (ShowAtStart) {
			UpdateObjective( GameSave.GetChapterInt(objGUID + "currentTask", 0));
		}
	}

	/// <summary>
	/// Creates one DisplayText for each cell after the row key, each lasting Duration (20 seconds).
	/// For example, a row "INTRO,a,b" gives two lines. A NONE sequence leaves theText unchanged.
	/// </summary>
	void ReadCutSceneCSV(int curObj ) {
		if (CurrentSequence[curObj] == CinemaSquences_t.NONE ) {
			return;
		}
		CinemaSquences_t csq = CurrentSequence[curObj];

		ArrayList movieLine = ChapterData.instance.FindMovieLine(csq.ToString());
		theText = new DisplayText[movieLine.Count-1];
		for (int i = 0; i < movieLine.Count; i++) {
			if (i != 0) {
				theText[i-1] = new DisplayText();
				theText[i-1].duration = Duration;
				theText [i - 1].theText = movieLine [i].ToString ();
			}
		}
	}

	public void Next() {
		nextClicked = true;
	}
	
	public bool IsVisible() {
		return this.GetComponent<ShowHide>().Visible;
	}
	
	/// <summary>
	/// Once finished, the first call while the scene is shown hides it and runs the finish actions.
	/// </summary>
	public bool IsFinished() {
		bool bFinished = (TextIndex >= theText.Length) && ( Time.time > timeNext );
		if (!bFinished || !IsVisible()) {
			return bFinished;
		}
		if (ShowObjective) {
			InventoryController.instance.ShowObjectives();
			objectiveTimer = Time.time;
			bShowingObjective = true;
		}

		this.GetComponent<ShowHide>().Hide(true, true);
		ActionsOnFinish.RunAction( gameObject, null);
		return true;
	}
	
	// Update is called once per frame
	void Update () {
		// TextIndex runs from -1 to theText.Length. The final step past the end shows nothing but
		// lets IsFinished succeed.
		if (TextIndex < theText.Length && nextClicked) {
			nextClicked = false;
			TextIndex ++;
			ShowText();
		}
		if (TextIndex >= theText.Length -1 && !bCompleteShown) {
			bCompleteShown = true;
		}
		if (TextIndex >= theText.Length && this.GetComponent<ShowHide>().Visible ) {
			IsFinished();
		}
		if (bShowingObjective && ShowObjective) {
			if (Time.time >= objectiveTimer + 2) {
				InventoryController.instance.ShowHideInventory();
				bShowingObjective = false;
			}
		}
	}
	
	/// <summary>
	/// nextClicked is set so the next Update steps TextIndex from -1 to 0 and shows the first line.
	/// </summary>
	public void ShowCutScene() {
		nextClicked = true;
		timeNext = Time.time + Delay;
		this.GetComponent<ShowHide>().Show(true, true);
		GameSave.SetChapterInt( objGUID + "cineShown", 1 );
		TextIndex = -1;
	}
	
	public void Hide() {
		timeNext = Time.time + Delay;
		this.GetComponent<ShowHide>().Hide(true, true);
		TextObject.GetComponent<HeadsUpText>().ShowText(string.Empty);
	}
	
	void ShowText() {
		if ( GetComponent<ShowHide>().Visible && TextIndex < theText.Length) {
			TextObject.GetComponent<SpriteText>().Text = theText[TextIndex].theText;

			timeNext = Time.time + theText[TextIndex].duration;
		}
	}

	IEnumerator WaitASecond(float d)
	{
		yield return new WaitForSeconds(d);
		TaskManager.instance.textObject.Text = theText[0].theText;
	}

	/// <summary>
	/// Saves the task, reloads its lines and shows the task blink only when the first line is
	/// non-empty. One second after starting the TaskManager animation, it puts the first line into
	/// the task text.
	/// </summary>
	public void UpdateObjective(int currentTask) {
		GameSave.SetChapterInt(objGUID + "currentTask", currentTask);
		ReadCutSceneCSV( currentTask );
		if (theText[0].theText == string.Empty) {
			InventoryController.instance.taskBlink.Hide(true, true);
		} else {
			InventoryController.instance.taskBlink.Show(true, true);
		}
		TaskManager.instance.StartDownUp();
		StartCoroutine( WaitASecond(1));		
	}
}
