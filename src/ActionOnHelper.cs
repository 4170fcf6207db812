/*
 * Serializable bundle of inspector-set effects that RunAction applies in a fixed order. State
 * changes in ChapterData come first, then a string, a SendMessage call, showing, hiding and moving
 * objects, sound, level or chapter loading, toggles, particles, rotations, sprite and Animation
 * playback, hotspot removal and a zoom change. Each step is skipped while its field holds its
 * NONE, null, empty or -1 default. Revert undoes only the state additions.
 */
using UnityEngine;
using System;

[System.Serializable]
public class ActionOnHelper {

	/// <summary>
	/// Removes AddState and each non-NONE AdditionalAddState entry from ChapterData; a state that
	/// RunAction removed through RemoveState is not put back.
	/// </summary>
	public void Revert()
	{
		if(AddState.State != States_t.NONE)
		{
			ChapterData.instance.RemoveState(AddState.State);
		}
		if(AdditionalAddState != null)
		{
			for(int i = 0; i < AdditionalAddState.Length; i++)
			{
				if(AdditionalAddState[i].State != States_t.NONE)
				{
					ChapterData.instance.RemoveState(AdditionalAddState[i].State);
				}
			}
		}
	}
	
	
	public AudioClip playSound;
	public GameObject audioSource;
	public StatePrecondition AddState;
	public StatePrecondition[] AdditionalAddState;
	public StatePrecondition RemoveState;
	public string methodName;
	public string arg;
	public bool isInt;
	public bool isFloat;
	public MonoBehaviour reflectTo;
	public ShowHide[] ShowObjects;
	public ShowHide[] HideObjects;
	public Mover[] MoveObjects;
	
	public int PlayAnimation = -1;
	public int PlayAnimatedSequence = -1;
	public PackedSprite[] AdditionalSprites;
	
	public Levels_t LevelToLoad; 
	public string GoToChapter;
	public ShowString Show_String;
	
	public bool isComic;
	
	public HotSpotIsDone[] TheHotSpot;
	
	public ListOfMultiStateToggles Toggle;
	public int TogleIndex;
	
	public ShowParticle[] showParticles;

	public Rotator[] RotateObjects;
	
	public ZoomState ZoomControl;

	public void RunAction(GameObject go, DialogBox textBox = null)
	{
		// Removal runs before the additions, so if RemoveState and AddState name the same state,
		// that state ends up present.
		if(RemoveState.State != States_t.NONE)
		{
			ChapterData.instance.RemoveState(RemoveState.State);
		}
		if(AddState.State != States_t.NONE)
		{
			ChapterData.instance.AddState(AddState.State);
		}
		if(AdditionalAddState != null)
		{
			for(int i = 0; i < AdditionalAddState.Length; i++)
			{
				if(AdditionalAddState[i].State != States_t.NONE)
				{
					ChapterData.instance.AddState(AdditionalAddState[i].State);
				}
			}
		}
		if(Show_String != null)
		{
			if(Show_String.scene_item != Scene_Items_t.NONE)
			{
				ChapterData.instance.ShowString(textBox, Show_String.scene_item, Show_String.StringAction, Inventory_Items_t.NONE);
			}
		}
		
		if(reflectTo != null)
		{
			// A target with no method name is only logged. Otherwise arg picks the call shape:
			// empty sends no argument, isFloat is checked before isInt, and with neither flag the
			// raw string is sent. For example, "2.5" with isFloat sends 2.5f.
			if(methodName.Length == 0)
			{
				Debug.Log("Please assign method name for reflectTo for " + reflectTo.gameObject.name);
			}
			else if(arg.Length == 0)
			{
				reflectTo.SendMessage(methodName);
			}
			else if(isFloat)
			{
				// Invariant culture parses "2.5" the same on any device locale; a non-numeric arg
				// throws here, and the later steps of RunAction do not run.
				float reflectToArg = Convert.ToSingle(arg, System.Globalization.CultureInfo.InvariantCulture);
				reflectTo.SendMessage(methodName, reflectToArg);
			}
			else if(isInt)
			{
				int reflectToArg = Convert.ToInt32(arg);
				reflectTo.SendMessage(methodName, reflectToArg);
			}
			else
			{
				reflectTo.SendMessage(methodName, arg);
			}
		}
		if(ShowObjects != null)
		{
		 	foreach(ShowHide theShow in ShowObjects)
		 	{
				if(theShow != null)
				{

	 				theShow.Show(true, true);
				}
			}
		}
		
		if(HideObjects != null)
		{
		 	foreach(ShowHide theHide in HideObjects)
		 	{
				if(theHide != null)
				{
					theHide.Hide(true, true);
				}
			}
		}
		
		if(MoveObjects != null)
		{
		 	foreach(Mover theMove in MoveObjects)
		 	{
				if(theMove != null)
				{
					theMove.Move();
				}
			}
		}
		
		if(playSound != null)
		{
			// Without its own audioSource, the clip plays on the scene controller's shared sfx
			// source.
			if(audioSource == null)
			{
				SceneController.instance.sfxAudioSource.audio.PlayOneShot(playSound);
			}
			else
			{
				audioSource.audio.PlayOneShot(playSound);
			}
			
		}
		
		// A comic level is written to GameSave and then LoadChapterFade(0.5f) is called; any other
		// level goes to GoToLevel by name.
		if(LevelToLoad != Levels_t.NONE)
		{
			EtceteraAndroid.showProgressDialog("Loading...", string.Empty);
			if(isComic){
				GameSave.instance.WriteLevel(LevelToLoad.ToString());
				GameObject sceneControllerObj = GameObject.Find("/_SceneController");
				if(sceneControllerObj != null){
					SceneController sc = sceneControllerObj.GetComponent<SceneController>();
					Debug.Log(sc);
					sc.LoadChapterFade(0.5f);
				}
				
				
			}else{			
				Debug.Log("Action:GoToLevel " + LevelToLoad.ToString());			
				GameObject fader = GameObject.Find("/_SceneController");
				if(fader != null)
				{
					SceneController sc = fader.GetComponent<SceneController>();
					if(sc != null)
					{
						AllLevels_t AllMyLevels;
						// The cast keeps the integer value, so each Levels_t value must equal the
						// AllLevels_t value whose name is the scene to load.
						AllMyLevels = (AllLevels_t)LevelToLoad;
						sc.GoToLevel(AllMyLevels.ToString());
					}
					else
					{
						Debug.Log("SceneController object needs the SceneController script");
					}
	
				}
				else
				{
					Debug.Log("Can't find /LevelFader in scene");
				}
			}
		}
		
		// The chapter scene loads by name directly; if LevelToLoad is also set, both loads are
		// requested in the same call.
		if(GoToChapter.Length != 0)
		{
			Debug.Log("********* LOADING**************");
			EtceteraAndroid.showProgressDialog(string.Empty, "Loading...");
			Application.LoadLevel(GoToChapter);
		}
		
		if(Toggle != null)
		{
			Toggle.Toggle(TogleIndex);
		}
		
		if(showParticles != null)
		{
		 	foreach(ShowParticle theParticle in showParticles)
		 	{
				theParticle.Show(0);
			}
		}
		
		if(RotateObjects != null)
		{
		 	foreach(Rotator Rotateme in RotateObjects)
		 	{
				Rotateme.Rotate();
			}
		}
		
		// The index plays on go's own PackedSprite, if it has one, and on each assigned
		// AdditionalSprites entry; null slots are logged and skipped.
		if(PlayAnimation != -1)
		{
			PackedSprite myPackedSprite = go.GetComponent<PackedSprite>();
			
			if(myPackedSprite != null)
			{			
				myPackedSprite.GetComponent<PackedSprite>().PlayAnim(PlayAnimation);
			}
			
			if(AdditionalSprites.Length > 0)
			{
				for(int i = 0; i < AdditionalSprites.Length; i++)
				{
					if(AdditionalSprites[i] != null)
					{
						AdditionalSprites[i].PlayAnim(PlayAnimation);
					}
					else
					{
						Debug.Log("Your array has been defined as more then 0 yet you've not assigned a PackedSprite object into slot " + i + " of the array");
					}
				}
			}
		}
		
		// Any value other than -1 plays go's Animation; the number itself is not used.
		if(PlayAnimatedSequence != -1)
		{
			go.GetComponent<Animation>().Play();
		}
		
		if(TheHotSpot != null)
		{
			for(int i = 0; i < TheHotSpot.Length; i++)
			{
				TheHotSpot[i].KillHotSpot();
			}
		}
		
		ChangeZoomState();
	}
	
	/// <summary>
	/// Looks up CameraControls on the main camera and maps Enable, Disable and Reset to the
	/// matching call.
	/// </summary>
	public void ChangeZoomState(){
		if(ZoomControl != ZoomState.NONE)
		{
			CameraControls theCameraController = Camera.main.GetComponent<CameraControls>();
			
			if(ZoomControl == ZoomState.Enable)
			{
				theCameraController.Enable();
			}
			else if(ZoomControl == ZoomState.Disable)
			{	
				theCameraController.Disable();
			}
			else if(ZoomControl == ZoomState.Reset)
			{
				theCameraController.Reset();
			}
		}
	}
}
