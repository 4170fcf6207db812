/*
 * Skip control that unlocks after skipTime seconds. Update widens SkipSlider's x scale toward 270,
 * and once the slider passes 270 or is absent it shows skipReady. A press clears the slider and
 * the ready flag. A tap then checks the elapsed time directly, and if it is over skipTime it sends
 * Skip to Game, hides SkipDialog, restarts the timer and rotates the button back. SkipOnHide and
 * ShowSkipButton restart the timer and rotate the button into view.
 */
using UnityEngine;

public class SkipButton : Button {

	public GameObject SkipSlider;
	
	private float savedSliderY = 0;

	private float skipStartTime;
	private Vector3 skipFill;
	private Vector3 skipFillFull;
	
	public ShowHide skipReady;
	
	public AudioClip SkipActivate;
	
	public SkipDialogManager SkipDialog;
	
	private bool bskipReady = false;
	
	public GameObject Game;
	private Rotator TheRotator;
	

	
	private float skipTime = 30f;
	
    void Start()
    {
		TheRotator = this.GetComponent<Rotator>();
		skipStartTime = Time.time;
		
		bskipReady = false;
		
		skipFillFull.x = 270;
		
		savedSliderY = 0;
    }
	
    void Update () {

		// check and see if the skip button is ready
		if(!bskipReady)
		{
			// if it's not then check to see if we have a slider that isn't full yet
			if(SkipSlider != null && SkipSlider.transform.localScale.x <= 270)
			{
				// make sure that the time has passed to not increment the slider
				// after the skip was pressed
				if(Time.time >= skipStartTime + 1)
				{
					// The width is the elapsed time over skipTime, times 270. At 15 s this gives
					// 0.5 * 270 = 135; past 30 s it exceeds 270, and the next frame takes the
					// ready branch.
					float percent = (Time.time - skipStartTime) / skipTime;
					
					float fillWidth = percent * skipFillFull.x;
					Vector3 skipScale = SkipSlider.transform.localScale;
					skipScale.x = fillWidth;
					SkipSlider.transform.localScale = skipScale;
					
					
				
					bskipReady = false;
				}
			}
			else
			{
				if(skipReady != null)
				{
					skipReady.Show(true, true);
					
					if(SkipSlider != null)
					{
						Vector3 skipScale = SkipSlider.transform.localScale;
						skipScale.x = 0;
						SkipSlider.transform.localScale = skipScale;
					}
					
					bskipReady = true;
				}
			}
		}

	
			// The button's own scale is forced back to one on every frame.
			this.transform.localScale = Vector3.one;
		
    }
	
	public void SetGame(GameObject theGame)
	{
		Game = theGame;
	}

	
	public override void PressOverride()
	{
		savedSliderY = ClearSlider();
	}
	
	private float ClearSlider()
	{
		if(skipReady != null)
		{
			skipReady.Hide(true, true);
		}
		
		if(SkipSlider != null)
		{
			Vector3 skipScale = SkipSlider.transform.localScale;
			skipScale.x = 0;
			SkipSlider.transform.localScale = skipScale;
		}
		
		bskipReady = false;

		return 0;
	}

	
	public override bool TapOverride()
	{
		// The tap's press has cleared the flag, so readiness is read from the fill time.
		bskipReady = Time.time - skipStartTime > skipTime;
		
		// In the editor, a ready tap skips without writing the skip-used flag to PlayerPrefs.
		if(Application.isEditor && bskipReady)
		{
			if(Game != null)
			{
				Game.SendMessage("Skip");
				SkipDialog.HideDialog();			
			}
			ClearSlider();
			skipStartTime = Time.time;
			
			PressedToUnpressed();
			this.GetComponent<Rotator>().RotateToTime(0, .5f, true);

			SceneController.instance.sfxAudioSource.PlayOneShot(SkipActivate);
			return true;
		}		
		
		if(bskipReady)
		{
			if(Game != null)
			{
				// Records that a skip was used, keyed by the current player GUID; this is set only
				// when Game is assigned.
				PlayerPrefs.SetInt(GameSave.instance.CurrentPlayerGUID + "_skipused",1);
				Game.SendMessage("Skip");
				SkipDialog.HideDialog();			
			}
			ClearSlider();
			
			// Restarting the timer makes the slider refill from zero after Update's one-second
			// guard.
			skipStartTime = Time.time;

			PressedToUnpressed();
			this.GetComponent<Rotator>().RotateToTime(0, .5f, true);

			SceneController.instance.sfxAudioSource.PlayOneShot(SkipActivate);
			return true;
		}
		return false;
	}
	
	/// <summary>
	/// Resets the timer and the ready flag but leaves the slider scale for Update to overwrite.
	/// </summary>
	public void SkipOnHide()
	{
		Debug.Log("SkipOnHide");
		skipStartTime = Time.time;
		
		bskipReady = false;
		
		skipFillFull.x = 270;
		
		savedSliderY = 0;
	}
	
	public void ShowSkipButton()
	{
		this.GetComponent<Rotator>().RotateToTime(1, .7f, true);
		SceneController.instance.sfxAudioSource.PlayOneShot(SkipActivate);
	}
}
