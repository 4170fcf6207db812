/*
 * Runs a hidden-object scene. Start gathers HiddenObjects from one SceneObjectController group,
 * labels them from a CSV, picks and saves which ObjectCount items are in play, and restores
 * already-found ones from the chapter save. Click starts an AnimateToHOInventory that Update
 * advances; on completion it calls InventoryAnimationDone, which marks the item found, strikes its
 * text, updates the remaining count and checks for a win. Text clicks show a shadow hint that
 * Update hides two seconds later. m_hiddenObjs must be filled before ReadStringsCSV and
 * ReadPrefab, since both look items up by name, and ReadPrefab reorders it so the first
 * ObjectCount entries are the active ones.
 */
using UnityEngine;
using System.IO;
using System.Collections;
using System.Collections.Generic;
using System;

/// <summary>
/// Per-item record tying a scene object to its label text; ObjFound is set by HiddenObjectFound and
/// read by CheckWin and HintClicked.
/// </summary>
[System.Serializable]
public class HiddenObjectItem
{
	public HiddenObjects SceneObj;
	public HiddenObjectText TextObj;
	public string textString;
	public string name;
	public GameObject strikeThrough = null;
	public bool ObjFound = false;
	public void Log()
	{
		Debug.Log ("HiddenObj " + name + "[txt]" + textString + "scene object name " + SceneObj.name);
	}
};

public class HiddenObjectGame : MonoBehaviour {
	public TextAsset StringsCSV;
	/// <summary>
	/// After ReadPrefab the first ObjectCount entries are the items in play, in saved order; later
	/// entries have their colliders zeroed in Start.
	/// </summary>
	public List<HiddenObjectItem>  m_hiddenObjs = new List<HiddenObjectItem>();
	public GameObject[] SceneObjectController;
	public int randomLevelNum = -1;//MultiObjectGame -  this is likely to be 2000% temp
	/// <summary>
	/// Window in seconds in which MissedTapCount misses trigger the spam blocker; SpamHideTime is
	/// how long the blocker stays up.
	/// </summary>
	private float SpamTime = 2f;
	private float SpamHideTime = 1f;
	private GameObject ObjectNameController;
	public HotSpot SpamController;
	public GameObject strikeThrough;
	public bool MultiObjectGame = false; //this is likely to be 100% temp
	public ActionOnHelper ActionOnWin;

	private GameObject InventoryMaster;
	private GameObject HOBarController;

	private Vector3 InvOrigPosition;
	private GameObject hintObjController;
	private GameObject hintBox;
	public bool usedGameHint = false;
	
	private Vector3 hintObjPos;
	private GameObject hintObj;
	/// <summary>
	/// Update hides the hint once Time.time reaches this plus two seconds.
	/// </summary>
	private float hintStartTime = 0;
	private Vector3 colliderClosed;
	private List<string> activeList;
	public bool hintClicked = false;

	//multiplayer vars
	public int MissedTapCount = -1; //Set to 0 or positive number to activate.. only active in MP games!
	public int Player1Score = 0, Player2Score = 0;
	private float TapStartTime;
	private bool Spammed = false;
	private int TapCount = -1;
	private int MPTime = 0;
	private float StartTime;
	private Vector3 ScaleFrom; 
	private Vector3 ScaleTo;
	public Color MultiTouchColor = new Color(0, 0, 1.0f);
	private ParticleSystem hintParticle;
	
	/// <summary>
	/// Save keys for this game are built from this value, so it must be the same on every load for
	/// saved progress to be found.
	/// </summary>
	public String objGUID = System.Guid.NewGuid().ToString();
	public int ObjectCount = 12;
	/// <summary>
	/// Start overwrites this from the save; the inspector value is only the default when nothing is
	/// saved.
	/// </summary>
	public int NumberRemaining = 12;

	/// <summary>
	/// Inventory animations still in flight, advanced each frame in Update.
	/// </summary>
	private ArrayList m_animToInvs = new ArrayList();
	void Update()
	{
		if(hintParticle != null)
		{
			// The hint particle object is destroyed once its system has finished playing.
			if(!hintParticle.IsAlive())
			{
				Debug.Log ("pClone is going down");
				GameObject.DestroyImmediate(hintParticle.gameObject);
			}
		}
		if(hintObj != null || usedGameHint)
		{
			if(Time.time >= hintStartTime + 2)
			{
				hintClicked = false;
				usedGameHint = false;
				hintBox.GetComponent<ShowHide>().Hide(false, true);
				HideHint();
			}
		}
		if(m_animToInvs != null && m_animToInvs.Count > 0)
		{
			// Removal waits until after the foreach because an ArrayList cannot be changed while
			// it is enumerated; doneAnim holds only the last animation that finished this frame.
			AnimateToHOInventory doneAnim = null;
			foreach(AnimateToHOInventory anim in m_animToInvs)
			{
				if(anim.OnUpdate())
				{
					doneAnim = anim;
				}
			}
			if(doneAnim != null)
			{
				m_animToInvs.Remove(doneAnim);
			}
		}
		// TapStartTime was reset when the blocker was shown, so it hides SpamHideTime seconds
		// after that.
		if(Spammed && Time.time >= TapStartTime + SpamHideTime)
		{
			InventoryController.instance.SpamBlocker.Hide(true,true);
			Spammed = false;
		}
	}
	
	// Use this for initialization
	void Awake () 
	{
		InventoryMaster = GameObject.Find("Inventory");
		InventoryController.instance.QuickHideInventory();

		if(InventoryMaster != null && HOBarController != null)
			HOBarController.transform.parent = InventoryMaster.transform;
 
		hintObjController = GameObject.Find("HintObjCTRL");
		hintBox = GameObject.Find("HintBox");
		
		if (SceneController.instance.Multiplayer) {
				MPTime = PlayerPrefs.GetInt("MPTime");
				StartTime = Time.time;
		}

	}

	// Use this for initialization
	void Start () 
	{
		// Remaining count is keyed by level name, e.g. a level named "Attic" reads
		// "Attic_Remaining".
		NumberRemaining = GameSave.GetChapterInt(SceneController.instance.GetCurrentLevelName()+"_Remaining", NumberRemaining);
		Debug.Log(SceneController.instance.GetCurrentLevelName()+"_Remaining");
		ActionOnWin.ZoomControl = ZoomState.Reset;
		
		HiddenObjects[] objs;
		if(MultiObjectGame)
		{
			Debug.Log("In a multi object game setup");
			// No stored _objcontrol means "not chosen yet"; once saved, the chosen set (0 too) is kept.
			if(GameSave.GetChapterInt(objGUID+"_objcontrol", -1) == -1)
			{
				// Seed from elapsed milliseconds, e.g. 3.25 s gives 3250; the int Range excludes
				// its upper bound, so the index is 0 to Length-1.
				UnityEngine.Random.seed = (int)(Time.time * 1000f);
				randomLevelNum = UnityEngine.Random.Range(0, SceneObjectController.Length);

			}
			else
		{
				randomLevelNum = GameSave.GetChapterInt(objGUID+"_objcontrol", 0);
			}
			objs = SceneObjectController[randomLevelNum].GetComponentsInChildren<HiddenObjects>(); 	//this is likely to be 100% temp
			InventoryController.instance.ObjectiveText.Text = NumberRemaining.ToString() + " " + SceneObjectController[randomLevelNum].name;
		}
		else
		{
			randomLevelNum = 0;
			objs = SceneObjectController[randomLevelNum].GetComponentsInChildren<HiddenObjects>();
		}
		
		// Every HiddenObjects under the chosen group becomes an item named after its GameObject;
		// that name is the key used by the CSV and the saved list.
		for(var i = 0; i < objs.Length; ++i)
		{	
			objs[i].theGame = this;
			HiddenObjectItem item = new HiddenObjectItem();
			item.SceneObj = objs[i];
			item.name = objs[i].name;
			m_hiddenObjs.Add(item);
		}
		
		ObjectNameController = GameObject.Find("_TextObjects");
		HiddenObjectText[] textObjects = ObjectNameController.GetComponentsInChildren<HiddenObjectText>();
		for(int i = 0; i < textObjects.Length; ++i)
		{
			textObjects[i].theGame = this;
			textObjects[i].gameObject.GetComponent<SpriteText>().SetColor(Color.white);	
		}
		// Needs m_hiddenObjs already filled, since CSV rows are matched to items by name.
		ReadStringsCSV();
		
		// The selection is built only on the first visit; the flag set to 1 makes later loads
		// replay the saved list instead of drawing a new one.
		if( GameSave.GetChapterInt(objGUID+"prefab", 0) == 0)
		{
			ConstructPrefab();
			GameSave.SetChapterInt(objGUID+"prefab", 1);
		}
		
		ReadPrefab();
		
		// Assumes at least ObjectCount items, and in single mode at least ObjectCount text
		// objects; in multi mode at least seven text objects.
		for(int i = 0; i < ObjectCount; ++i)
		{
			if(MultiObjectGame)
			{
				m_hiddenObjs[i].TextObj = textObjects[6];	// all the different texts are pointing back to ONE hidden obj text
			}
			else
			{
				m_hiddenObjs[i].TextObj = textObjects[i];
			}
			
	
			if(!MultiObjectGame)
			{
				if(textObjects[i].GetComponent<SpriteText>())
				{
					textObjects[i].gameObject.GetComponent<SpriteText>().Text = m_hiddenObjs[i].textString;
				}
				else
				{
					textObjects[i].gameObject.GetComponent<TextMesh>().text = m_hiddenObjs[i].textString;	//glint text thingy
				}
				
				if(m_hiddenObjs[i].SceneObj.Multitouch && textObjects[i].GetComponent<SpriteText>())
				{
					textObjects[i].gameObject.GetComponent<SpriteText>().SetColor(MultiTouchColor);
				}
			}
			
			// Restored with bWritePref false so the remaining count and save are not changed a
			// second time.
			if(GameSave.GetChapterInt(m_hiddenObjs[i].SceneObj.objGUID+"found", 0) != 0)
			{
			  	HiddenObjectFound(m_hiddenObjs[i], false);	
			}
		}
	
		// Items beyond ObjectCount were not selected, so their colliders are zeroed to make them
		// unclickable.
		for(int i = ObjectCount; i < m_hiddenObjs.Count; ++i)
		{
			m_hiddenObjs[i].SceneObj.GetComponent<BoxCollider>().size = Vector3.zero;	// remove collider since this obj is not in this multigame
		}
		
		// Points SpamController's click action at SpamCheck, so a click that misses every object
		// counts as a missed tap.
		if(MissedTapCount != -1)
		{
			SpamController.ActionsOnClick.reflectTo = GetComponent<MonoBehaviour>();
			SpamController.ActionsOnClick.methodName = "SpamCheck";
		}
	}

	/// <summary>
	/// Builds the selection: all Required items, then random non-disabled optionals up to
	/// ObjectCount, shuffled, with names saved under the level's "_list" key.
	/// </summary>
	void ConstructPrefab()
	{
		Debug.Log ("Construct Prefab");
		UnityEngine.Random.seed = (int)(Time.time * 1000f);
		List<HiddenObjectItem> required = new List<HiddenObjectItem>();
		List<HiddenObjectItem> optionals = new List<HiddenObjectItem>();
		foreach(HiddenObjectItem item in m_hiddenObjs)
		{
			if(item.SceneObj.Required)
			{
				required.Add(item);
			}
			else if(!item.SceneObj.Disabled)
			{
				optionals.Add(item);	
			}
		}

		if (!MultiObjectGame) 
		{
			// E.g. 4 required and ObjectCount 12 draw 8 optionals without replacement; needs at
			// least that many optionals.
			for(int i = required.Count; i < ObjectCount; ++i)
			{
				int rand = UnityEngine.Random.Range(0, optionals.Count);
				required.Add(optionals[rand]);
				optionals.RemoveAt(rand);
			}
			
			// Each position is swapped with a different random position; the do-while rejects the
			// same index, so at least two entries are needed.
			for(int i = 0; i < required.Count; ++i)
			{
				int next = i;
				int newRand;
				do
				{
				newRand = UnityEngine.Random.Range(0, required.Count);
				}while(next == newRand);
				HiddenObjectItem temp = required[next]; 
				required[next] = required[newRand]; 
				required[newRand] = temp; 
			}
		}

		List<string> names = new List<string>();
		foreach(HiddenObjectItem obj in required)
		{
			names.Add(obj.name);
		}
		GameSave.instance.SetChapterStringList(SceneController.instance.GetCurrentLevelName()+"_list", names);
		
		// Saves the chosen group so Start reuses it on later loads.
		GameSave.SetChapterInt(objGUID+"_objcontrol", randomLevelNum);

	}
	
	/// <summary>
	/// Rebuilds m_hiddenObjs with the saved names first, in saved order, then every other item in
	/// its original order.
	/// </summary>
	void ReadPrefab()
	{
	 	GameSave.GetChapterInt(objGUID+"_objcontrol", 0);
		
		
		List<string> names = GameSave.instance.GetChapterStringList(SceneController.instance.GetCurrentLevelName()+"_list");
		Debug.Log (SceneController.instance.GetCurrentLevelName());
		string savedList = string.Empty;
		foreach(string string_item in names)
		{
			savedList += string_item + ",";
		}
		
		Debug.Log (savedList);

		List<HiddenObjectItem> required = new List<HiddenObjectItem>();
		foreach(string name in names)
		{
			HiddenObjectItem item = GetHiddenItem(name);
			if(item != null)
			{
				required.Add(item); //this way the first chunk is in the right order.
				item.Log();
			}
			else 
			{
				// Names that match no item are logged and dropped, which shifts the later saved
				// names forward.
				Debug.Log ("HiddenObjectGame ERROR: Can't find hidden item " + name);
			}
		}
		
		foreach(HiddenObjectItem item in m_hiddenObjs)
		{
			if(!names.Contains(item.name))
			{
				required.Add(item);
			}
		}
		
		m_hiddenObjs = required;

		// Groups other than the chosen one are moved to x = 2000, out of view.
		for(int i = 0; i < SceneObjectController.Length; i++)	//organizes all the objects to the console of the prefab;
		{
			if(i != randomLevelNum)
				SceneObjectController[i].transform.position = new Vector3(2000,0,0);
		}
		
	}

	void OnDestroy()
	{
		if(InventoryController.instance.m_bInventoryVisible == true)
		{
			InventoryController.instance.ShowHideInventory();
			InventoryController.instance.ShowInventory();
		}
		
		GameObject.DestroyImmediate(HOBarController);

		// Clears each label's link to this game and its text.
		HiddenObjectText[] textObjects = ObjectNameController.GetComponentsInChildren<HiddenObjectText>();
		for(int i = 0; i < textObjects.Length; ++i)
		{
			textObjects[i].theGame = null;
			textObjects[i].gameObject.GetComponent<SpriteText>().Text = string.Empty;
		}
	}
	
	/// <summary>
	/// The first line is a header: localizeStrings is null only on the first pass. Each later row
	/// with at least two columns sets the text of the item named in column 0 from column 1.
	/// </summary>
	void ReadStringsCSV()
	{
		StringReader rdr = new StringReader(StringsCSV.text);
		string line = string.Empty;
		Dictionary<int, string> localizeStrings = null;
		int fetchLocColumn = 1;
		
		while ((line = rdr.ReadLine()) != null) 
		{
			if(localizeStrings == null)
			{
				localizeStrings = new Dictionary<int, string>();
			}
			else
			{
				ArrayList row = CSVParser.ParseLine(line);
				if(row.Count >= 2)
				{
					string key = (string)row[0];
					string fetchValue = (string)row[fetchLocColumn];
					//find obj by key
					HiddenObjectItem obj = GetHiddenItem(key);
					if(obj != null)
					{
						// "-" means use the key itself, e.g. "Lamp,-" gives "Lamp" while "Lamp,Old
						// lamp" gives "Old lamp".
						if(fetchValue == "-")
						{
							obj.textString = key;
						}
						else
						{
							obj.textString = fetchValue;
						}
						
					}
					else
					{
						Debug.Log("Hidden object CVS: can't find scene item" + key);						
					}
				}
			}
		}
		if(MultiObjectGame)
			InventoryController.instance.ShowObjectives();
		else
			InventoryController.instance.ShowHOText();
	}
	
	/// <summary>
	/// Case-insensitive match on item name; returns the first match or null.
	/// </summary>
	HiddenObjectItem GetHiddenItem(string s)
	{
		foreach(HiddenObjectItem item in m_hiddenObjs)
		{
			if(string.Compare(item.name, s, true) == 0) 
			{
				return item;
			}
		}
		return null;
	}
	
	/// <summary>
	/// Reference match on the label; in multi mode every item shares one label, so the first item
	/// is returned.
	/// </summary>
	HiddenObjectItem GetHiddenItemByText(HiddenObjectText s)
	{
		foreach(HiddenObjectItem item in m_hiddenObjs)
		{
			if(item.TextObj == s) 
			{
				return item;
			}
		}
		return null;
	}
	
	/// <summary>
	/// Spawns the hint particle on the first unfound item in list order; Update destroys it when it
	/// stops playing.
	/// </summary>
	public void HintClicked()
	{
		for(int i = 0; i < m_hiddenObjs.Count; i++)
		{
			if(m_hiddenObjs[i].ObjFound != true)
			{
				Debug.Log("showing " + m_hiddenObjs[i].name);
				hintParticle = (ParticleSystem)Instantiate (InventoryController.instance.HintParticle);
				hintParticle.transform.localPosition = m_hiddenObjs[i].SceneObj.transform.position;
				hintParticle.Play();
				return;
			}
		}
	}
	
	public void ClickText(HiddenObjectText textObj)
	{
		Debug.Log("Shadow hint enabled");
		hintClicked = true;
		if(hintObj != null)
			HideHint();
		
		// The text must belong to an item, since item is dereferenced without a check.
		HiddenObjectItem item = GetHiddenItemByText(textObj);
		
		hintObj = item.SceneObj.hintObj;
		// Shown only if the item has a hint object, no game hint is active and the hint box is not
		// already visible.
		if(hintObj != null && !InventoryController.instance.HOHint && !hintBox.GetComponent<ShowHide>().Visible)
		{
			hintBox.GetComponent<ShowHide>().Show(false, true);
			// Sets the shared material's color, so every renderer using that material is affected.
			hintObj.GetComponent<Renderer>().sharedMaterial.color = Color.white;
			hintObj.transform.position = hintBox.transform.position;
			hintStartTime = Time.time;
		}
		
	}
	
	public void HideHint()
	{
		// Update clears usedGameHint and hintClicked before calling this, so from there both
		// blocks run.
		if(!usedGameHint)
		{
			if(InventoryController.instance.HintParticle != null)
			{
				hintObj.transform.localPosition = Vector3.zero;
				InventoryController.instance.HOHint = false;
			}
			else
				Debug.Log("No hint particle assigned in InventoryController but something is looking for it. Sam, EAT YOUR DINNER!");
		}
		if(!hintClicked)
		{
			if(hintBox != null)
			{
				Debug.Log("Setting " + hintObj + " to " + Vector3.zero);
				hintBox.GetComponent<ShowHide>().Hide(true, true);
				hintObj.transform.localPosition = Vector3.zero;
			}
		}
		hintObj = null;
	}
	
	/// <summary>
	/// Only the first ObjectCount items count; returns true and runs the win action or the
	/// multiplayer result on a win.
	/// </summary>
	public bool CheckWin()
	{
		for(int i = 0; i < ObjectCount; ++i)
		{
			if(!m_hiddenObjs[i].ObjFound)
			{
				return false;
			}
		}
		
		if(!SceneController.instance.Multiplayer)
		{
			Debug.Log ("Win HO Game");
			ActionOnWin.RunAction(gameObject, null);			// win		
		}
		else
		{
			MPGameWon();
		}
		return true;
	}

	public void MPGameWon()
	{
		// The side with more points gets Backgrounds[1] and the other Backgrounds[0]; results use
		// Results 0 and 1 on a draw, 4 and 3 when player 1 wins, 2 and 5 when player 2 wins.
		if(Player1Score == Player2Score)
		{
			Debug.Log ("DRAW!");
			for(int i = 0; i < 2; ++i)
			{
				InventoryController.instance.BackgroundMeshes[i].renderer.sharedMaterial.mainTexture = InventoryController.instance.Backgrounds[0];
				InventoryController.instance.ResultsMeshes[i].renderer.sharedMaterial.mainTexture = InventoryController.instance.Results[i];
			}
		}
		else if (Player1Score > Player2Score) 
		{
			InventoryController.instance.BackgroundMeshes[0].renderer.sharedMaterial.mainTexture = InventoryController.instance.Backgrounds[1];
			InventoryController.instance.ResultsMeshes[0].renderer.sharedMaterial.mainTexture = InventoryController.instance.Results[4];
			InventoryController.instance.BackgroundMeshes[1].renderer.sharedMaterial.mainTexture = InventoryController.instance.Backgrounds[0];
			InventoryController.instance.ResultsMeshes[1].renderer.sharedMaterial.mainTexture = InventoryController.instance.Results[3];
		}
		else
		{
			InventoryController.instance.BackgroundMeshes[0].renderer.sharedMaterial.mainTexture = InventoryController.instance.Backgrounds[0];
			InventoryController.instance.ResultsMeshes[0].renderer.sharedMaterial.mainTexture = InventoryController.instance.Results[2];
			InventoryController.instance.BackgroundMeshes[1].renderer.sharedMaterial.mainTexture = InventoryController.instance.Backgrounds[1];
			InventoryController.instance.ResultsMeshes[1].renderer.sharedMaterial.mainTexture = InventoryController.instance.Results[5];
		}
		
		InventoryController.instance.MPResults.Show(true, true);
	}
	
	
	public void Click(HiddenObjects obj, ref POINTER_INFO ptr)
	{
		HiddenObjectItem item = GetHiddenItem(obj.name);
		Vector3 scenePos = item.SceneObj.transform.position;
		
		GameObject particle = (GameObject)Instantiate (InventoryController.instance.inventoryParticle);
		particle.transform.parent = transform;
		
		Vector3 particlePos = obj.gameObject.GetComponent<BoxCollider>().transform.position;
		
		// The animation starts at the drag object's depth, and the particle is placed at the same
		// depth.
		scenePos.z = obj.dragObj.transform.position.z;	// scenePos is used by animate to text for FROM so we wanna pull the z value from above
		particlePos.z = scenePos.z;
		
		
		AnimateToHOInventory inventoryAnim = new AnimateToHOInventory(
			this, 
			item, 
			obj.dragObj, 
			item.SceneObj.gameObject,
			particle,
			scenePos,
			item.TextObj.transform.position,
			particlePos, //particle postion
			InventoryController.instance.InvPickDelay, 
			InventoryController.instance.InvAnimTime, 
			true, 
			2000f	// offset
			);
		
		// Advanced once right away so the first step happens on the click frame.
		inventoryAnim.OnUpdate();
		
		// keep track of inventory animation
		m_animToInvs.Add(inventoryAnim);
		
		
		//Remove the collider
		obj.GetComponent<BoxCollider>().size = Vector3.zero;
	}
	
	public void InventoryAnimationDone(AnimateToHOInventory theAnim, HiddenObjectItem item)
	{
		
		// Hides the moved sprite, destroys its particle, then records the find and checks for a
		// win.
		theAnim.gameObject.renderer.enabled = false;
		if(theAnim.particle != null)
		{
			UnityEngine.Object.Destroy(theAnim.particle);
			theAnim.particle = null;
		}

		HiddenObjectFound(item, true);
		
		if(InventoryController.instance.MultiObjectCount != null)
		{
			InventoryController.instance.ObjectiveText.Text = NumberRemaining.ToString() + " " + SceneObjectController[randomLevelNum].name;	
		}
		
		CheckWin();
	}
	
	void HiddenObjectFound(HiddenObjectItem item, bool bWritePref)
	{
		// Hides the object and zeroes its collider so it cannot be clicked again.
		item.SceneObj.renderer.enabled = false;
		item.SceneObj.GetComponent<BoxCollider>().size = Vector3.zero;
				
		Vector3 strikeThroughPos = item.TextObj.transform.position;
		Rect objBox = Utils.GetGameObjectBox(item.TextObj.gameObject);
		
		
		// The strike-through is drawn two units nearer in z and centered on the text's box, e.g.
		// xMin 100 and xMax 300 give x 200.
		strikeThroughPos.z -= 2;
		strikeThroughPos.x = (objBox.xMax + objBox.xMin) /2;
					
		if(strikeThrough != null)
		{	
			item.strikeThrough = (GameObject)Instantiate(strikeThrough);
			item.strikeThrough.transform.parent = item.TextObj.transform.parent;
			item.strikeThrough.transform.position = strikeThroughPos;
		}
		Color gray = new Color(0.25f, 0.25f, 0.25f, 1.0f); 
		item.TextObj.GetComponent<SpriteText>().SetColor(gray);
	
		item.ObjFound = true;
		
		// Only live finds save the flag, decrement and store NumberRemaining, and refresh the map
		// button; restored finds only change visuals.
		if(bWritePref)
		{
			GameSave.SetChapterInt(item.SceneObj.objGUID+"found", 1);	
			NumberRemaining--;
			InventoryController.instance.ObjectiveText.Text = NumberRemaining.ToString() + " " + SceneObjectController[randomLevelNum].name;	
			Debug.Log ("The number remaining is now " + NumberRemaining);
			GameSave.SetChapterInt(SceneController.instance.GetCurrentLevelName()+"_Remaining", NumberRemaining);
			
			GameObject mapButton = GameObject.Find("MAP_BUTTON_" + SceneController.instance.GetCurrentLevelName());
			if(SceneController.instance.MapBar != null)
			{
				mapButton.GetComponent<HO_MapButton>().UpdateItemCount();
			}
		}
	}
	
	public void SpamCheck()
	{
		// TapCount -1 means no miss streak. With MissedTapCount 3 and SpamTime 2: a miss at 0 s
		// sets TapCount 1, at 0.5 s it becomes 2, and at 1 s the check 3 >= 3 shows the blocker
		// and resets the streak.
		if(TapCount + 1 >= MissedTapCount && Time.time <= TapStartTime + SpamTime)
		{
			Debug.Log ("SPAMMER!!!");
			InventoryController.instance.SpamBlocker.Show(true, true);
			TapCount = -1;
			TapStartTime = Time.time;
			Spammed = true;
		}
		else if(Time.time  >= TapStartTime + SpamTime && TapCount != -1)
		{
			Debug.Log ("Alls clear in spam land");
			TapCount = -1;
		}
		else
		{
			if(TapCount == -1)
			{
				Debug.Log ("Uh oh.. you missed a HO");
				TapCount = 1;
				TapStartTime = Time.time;
			}
			else
			{
				Debug.Log ("Looks like you keep on missing! Need glasse?");
				++TapCount;
			}
		}
	}
}
