/*
 * Keeps the player's carried items as an ordered list of InvItem entries, each shown as a copy of
 * a swatch object parented under one of the InventoryPositions slots, and drives the drags and
 * animations that move items between the game world and that bar. Item definitions are read from
 * children of the root /InventoryItems object and looked up by numeric ID. Saved items and
 * first-play presets are added through AddToInventory once Start has found the inventory objects.
 * Pickups fly into the bar through StartItemToInventory, while a drag out of a slot creates a
 * DragFromInventory that the pointer listener and Update feed until release, when the item is used
 * up, faded out or animated back. Update also advances the queued slot animations, the fade and
 * the objectives panel slide, and clears each once it reports completion.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class InventoryController : MonoBehaviour {
    public CameraControls CamControls;

    /// <summary>
    /// Order matters: an entry's index in this list is its slot index, offset by m_scrollIndex, so
    /// removing one entry shifts every later entry down a slot.
    /// </summary>
    private List<InvItem> m_inventory = new List<InvItem>();
    /// <summary>
    /// Holds AnimateToInventory entries; Update steps each one per frame and removes a finished
    /// one.
    /// </summary>
    public System.Collections.ArrayList m_animToInvs = new System.Collections.ArrayList();
    /// <summary>
    /// Subtracted from list indices to get slot indices and added to slot numbers in the
    /// BeginDragInv handlers; at 0, slot index and list index are equal.
    /// </summary>
    private int m_scrollIndex;
    /// <summary>
    /// Template for the per-item count text, found under the inventory in Start and kept hidden;
    /// AddToInventory clones it, so adding a multi-unit item needs Start to have run.
    /// </summary>
    private GameObject m_textCounter;
    /// <summary>
    /// Only one show/hide slide exists at a time, and ShowHideObjectives ignores toggles while it
    /// is set.
    /// </summary>
    private AnimateFromTo m_animShowHideInv;
    /// <summary>
    /// The single pending fade-out of a used-up item; starting a new fade replaces this reference.
    /// </summary>
    private FadeOut m_fadeAnim;
    private Vector3 m_inventoryClosedPos;
    private Vector3 m_ObjectivesClosedPos;
    public GameObject InventoryParent;
    public AudioClip inventorySound;
    public GameObject inventoryParticle;
    public Vector3 InventoryDelta = new Vector3(0.0f, 3.5f, 0.0f);
    public Vector3 ObjectivesDelta = new Vector3(0.0f, 3.5f, 0.0f);
    /// <summary>
    /// Seconds a picked-up item waits before flying to its slot; its swatch is shown again after
    /// this delay plus the 1.5 second flight.
    /// </summary>
    public float InvPickDelay = 0.5f;
    /// <summary>
    /// Duration given to the return-to-slot animation when a drag ends without using the item.
    /// </summary>
    public float InvAnimTime = 0.7f;
    public float ItemWorldZ = 8.0f;
    /// <summary>
    /// Base drag offset in the units GetXOffset multiplies per device.
    /// </summary>
    public float DragXOffset = 50;
    public int HintCount = -1;

    public GameObject goMainCamera = null;
    public GameObject goUICamera = null;
    public bool AutoShowHide = false;
    public ShowHide HOBarController = null;
    public HotSpot HOLevelCloser = null;
    public ShowHide ObjectiveBar = null;
    public SpriteText ObjectiveText = null;
    public SpriteText ObjectiveText2 = null;
    public SpriteText ObjectiveText3 = null;
    public SpriteText ObjectiveText4 = null;
    public bool HOHint;
    public AudioClip HintSound;
    public AudioClip PickupSound;
    public GameObject HintTarget = null;
    public ShowHide HintSelectText = null;
    public ParticleSystem HintParticle = null;
    private ShowHide[] HintBugHits = null;
    public SpriteText HintCounter = null;

    public GameObject HotSpotHint = null;
    public ShowHide InventoryBar = null;
    public ShowHide TextBar = null;
    public GameObject MultiObjectOveraly = null;
    public SpriteText MultiObjectText = null;
    public SpriteText MultiObjectCount = null;
    public string TitleScreen;
    public UnityEngine.Object TestingChapter = null;
    public ShowHide SpamBlocker = null;
    public ShowHide MPResults;
    public Texture[] Backgrounds;
    public GameObject[] BackgroundMeshes;
    public Texture[] Results;
    public GameObject[] ResultsMeshes;
    public GameObject[] Timers;
    public SpriteText[] Score;

    private List<InventoryItemDef> m_InvDef = new List<InventoryItemDef>();

    private static InventoryController s_Instance = null;
    public static InventoryController instance {
	get
	{
	    if( s_Instance == null )
	    {
		// FindObjectOfType scans the whole scene, so the result is cached and the search repeats
		// only while no controller has been found.
		s_Instance = FindObjectOfType( typeof( InventoryController ) ) as InventoryController;
		if( s_Instance == null && Application.isEditor )
		{
		    Debug.Log("Could not locate a UIManager object. You have to have exactly one UIManager in the scene.");
		}
	    }
	    return s_Instance;
	}
    }

    public static AudioSource GoAudio
    {
	// Uses the legacy audio component shortcut on the controller's own GameObject.
	get { return instance.audio; }

    }

    public void playPickupSound()
    {
	// Plays through the scene controller's shared effects source, not through this object.
	if(inventorySound != null ) { SceneController.instance.sfxAudioSource.PlayOneShot(inventorySound); }
    }

    public List<InvItem> Inventory
    {
	get { return m_inventory; }
    }

    void Awake() {
	// Runs before Start, so InventoryBar and TextBar must already be assigned in the scene.
	ShowInventory();
    }

    void Start() {
	Debug.Log ( Screen.width * 1f / Screen.height * 1f);

	// The multiplications by 1f force float division of width by height. A 2436 by 1125 screen
	// gives about 2.17 and widens the bar to 1.06, 1024 by 768 gives 1.33 and narrows it to 0.875,
	// 1280 by 800 gives 1.6 and takes 0.925, and 1920 by 1080 at 1.78 leaves the scale unchanged.
	if((Screen.width * 1f / Screen.height * 1f) >= 1.85f)
	{
		InventoryParent.transform.localScale = new Vector3(1.06f, 1f, 1f);
	}		

	if((Screen.width * 1f / Screen.height * 1f) <= 1.5f)
	{
		InventoryParent.transform.localScale = new Vector3(0.875f, 1f, 1f);
	}  
	else if((Screen.width * 1f / Screen.height * 1f) <= 1.62f)
	{
		InventoryParent.transform.localScale = new Vector3(0.925f, 1f, 1f);
	}

	// Editor-only path for opening a chosen chapter directly. If that chapter is already open with
	// its Inventory object, Start returns here and skips the rest of its setup, including the
	// counter template, the slot box and the pointer listener.
	if( Application.isEditor && TestingChapter != null )
	{
	    if(Application.loadedLevelName == TestingChapter.name && GameObject.Find("Inventory") )
	    {
		// already loaded
		return;
	    }
	    else
	    {
		Debug.Log("Level Load Level");
		Application.LoadLevel(TestingChapter.name);
	    }
	}

	// Definitions must be read before LoadInventory, which resolves saved IDs through them.
	ReadInventoryData();

	// find the inventory
	m_InventoryObject = GameObject.Find("Inventory");
	m_inventoryClosedPos = m_InventoryObject.transform.position;
	// The objectives panel comes from the inspector; its starting position becomes the closed
	// position that ShowHideObjectives slides from and back to.
	if( m_ObjectivesObject != null ) {
	    m_ObjectivesClosedPos = m_ObjectivesObject.transform.position;
	}

	m_textCounter = GameObject.Find("Inventory/ItemCountText");
	m_textCounter.renderer.enabled = false;
	// The collider box of slot 0 sets the size that scaled items are fitted to in
	// ApplyInventoryItemScale.
	m_InvItemBox = Utils.GetCollideBox(InventoryPositions[0]);

	LoadInventory();
	// From here on, pointer events reach MouseTouchListener, which feeds and ends drags.
	UIManager.instance.AddMouseTouchPostUIListener(0, MouseTouchListener);

	if(goMainCamera == null) {
	    // Falls back to lookups by name when the inspector fields are empty; both cameras are
	    // needed once a drag starts.
	    goMainCamera = GameObject.Find("Main Camera");
	} 
	if( goMainCamera == null ) {
	    Debug.Log("InventoryController.Start(): Main Camera game object not found");
	} else {
	    // dragging sensitive...
	    CameraControlsScript = goMainCamera.GetComponent<CameraControls>();
	    if( CameraControlsScript == null ) {
		Debug.Log("InventoryController.Start(): Main Camera does not have a CameraControls script");
	    }
	}

	if( goUICamera == null ) {
	    goUICamera = GameObject.Find("UICamera");
	} 
	if( goUICamera == null ) {
	    Debug.Log("InventoryController.Start(): UI Camera game object not found");
	} 

    }

    public InventoryItemDef FindInventoryItem(int id)
    {
	// Reads definitions on demand, so lookups also work when called before Start.
	if( m_InvDef.Count == 0 ) {
	    ReadInventoryData();
	}
	foreach( InventoryItemDef it in m_InvDef )
	{
	    // Compares the enum's integer value, so saved integer IDs match directly; the first
	    // matching definition wins, and null means none was found.
	    if( (int)it.item == id ) { return it; }
	}
	Debug.Log("Can't find item " + id);
	return null;
    }

    public int RequiredItems(Inventory_Items_t invItem)
    {
	foreach( InventoryItemDef it in m_InvDef )
	{
	    if( invItem == it.item ) { return it.count; }
	}
	return 1;
    }

    private void ReadInventoryData()
    {
	// The leading slash limits the search to a root object.
	GameObject goSrc = GameObject.Find("/InventoryItems");
	if( goSrc == null ) { 
	    Debug.Log("No InventoryItems found");
	    return;	
	}

	// Each InventoryItem under the root becomes one appended definition; lookups use the first one
	// for an ID.
	InventoryItem[] items = goSrc.GetComponentsInChildren<InventoryItem>();
	foreach( InventoryItem it in items ) {
	    InventoryItemDef item = new InventoryItemDef();
	    item.item = it.Item;
	    item.count = it.count;
	    item.scaled = it.scaled;
	    item.gameObject = it.gameObject;
	    m_InvDef.Add( item );
	}
    }

    /// <summary>
    /// Each saved item is added once with its saved count, so a saved count of 3 comes back as 3
    /// with its counter even for an item whose definition needs one.
    /// </summary>
    public void LoadInventory()
    {
	// Without a save system nothing is restored, and the first-play presets are not added either.
	if( GameSave.instance == null ) { return; }

	int[] invItems, invCounts;
	GameSave.instance.ReadInventory(out invItems, out invCounts);
	
	// Items and counts are parallel arrays. An item with no count entry at its index is skipped,
	// and an unknown ID is only logged.
	if( invItems != null && invCounts != null ) {
	    for(int i = 0; i < invItems.Length; i++ ) 
	    {
		InventoryItemDef it = FindInventoryItem(invItems[i]);
		if( it != null && it.gameObject != null )
		{
		    if( invCounts.Length > i ) 
		    {
			AddToInventory(it.gameObject, it.item, it.count, invCounts[i]);
		    }
		} 
		else 
		{
		    Debug.Log("Can't find item in ChapterData");
		}
	    }
	}

	// if first time through chapter, add in initial inventory items
	if( GameSave.GetChapterInt("levelled_played", 0) == 0 ) {
	    // Presets are added only on a chapter's first play; the chapter flag is then set so later
	    // loads rely on the save alone.
	    AddInventoryItemsFromList(ChapterData.instance.ExistingInventory);
	    Debug.Log("AddInventoryItemsFromList");
	    GameSave.SetChapterInt("levelled_played", 1);
	}
    }

    public void AddInventoryItemsFromList(Inventory_Items_t[] theList)
    {
	// Each preset ID adds one unit with its definition's required count; a repeated ID takes
	// AddToInventory's existing-item path.
	foreach(Inventory_Items_t item in theList)
	{
	    InventoryItemDef it = FindInventoryItem((int)item);
	    if( it == null ) 
	    {
		Debug.Log("Can't find inventory item preset in scene " + item);
	    }
	    else
	    if( it.gameObject == null ) 
	    {
		Debug.Log("Can't add preset inventory item... be sure inventory csv has correct names " + item);
	    }
	    else
	    {
		AddToInventory(it.gameObject, it.item, it.count, 1);
	    }
	}
    }

    protected void MouseTouchListener( POINTER_INFO ptr )
    {
	// Touches rejected by Utils.GoodTouch are ignored before any drag handling.
	if( !Utils.GoodTouch(ref ptr) ) { return; }

	if( m_dragger != null ) {
	    if( ptr.evt == POINTER_INFO.INPUT_EVENT.DRAG )
	    {
		m_dragger.Update(ref ptr);
	    }
	    else
	    if( ptr.evt == POINTER_INFO.INPUT_EVENT.RELEASE || ptr.evt == POINTER_INFO.INPUT_EVENT.RELEASE_OFF || !Utils.IsTouching() )
	    {
		// A release, a release outside the target or the loss of all touches ends the drag. The
		// floating name label and the camera lock from DragFromInventory are undone first.
		DestroyImmediate(textClone);
		textClone = null;
		// Camera controls are re-enabled only if they were on when the drag began.
		if( CameraControlsScript != null && CameraControlsWereEnabled ) {
		    CameraControlsScript.Enable();
		    CameraControlsWereEnabled = false;
		}
		// MouseUp reports how many units the drop used. A nonzero number uses them up; otherwise
		// the item flies back to where the drag started, unless a combiner drag is in progress.
		int removeNum = m_dragger.MouseUp();
		if( removeNum != 0 ) {
		    RemoveFromInventory(m_dragger, removeNum);
		}
		else
		if( !bCombiner && m_dragger != null && m_dragger.Item != null && m_dragger.Item.DraggerObj != null )
		{
		    // return to start element
		    AnimateToInventory a = new AnimateToInventory(this, m_dragger.Item, m_dragger.Item.DraggerObj, null, null, m_dragger.Item.ID,
			m_dragger.Item.DraggerObj.transform.position, m_dragger.StartVector,  0, InvAnimTime, m_dragger.InventorySlotIndex, true, 0.0f, 1);
		    // One immediate step places the return animation before Update takes it over on later
		    // frames.
		    a.OnUpdate();
		    m_animToInvs.Add(a);
		}
		// Unlocks the scroll list and clears the drag state, so the next touch can start a new
		// drag.
		InventorySlider.controlIsEnabled = true;
		m_dragger = null;
		bCombiner = false;
	    }
	}
    }

    void Update() {
	// check and update animations
	if( m_animToInvs != null && m_animToInvs.Count > 0 ) {
	    AnimateToInventory removeAnim = null;
	    foreach( AnimateToInventory a in m_animToInvs ) {
		if( a.OnUpdate() ) {
		    // done
		    removeAnim = a;	// flag it's done... can't remove it now as we are iterating a's
		}
	    }
	    // At most one finished animation is removed per frame.
	    if( removeAnim != null ) {
		m_animToInvs.Remove(removeAnim);
	    }
	}
	// check and update drags
	if( m_dragger != null ) {
	    // Per-frame update without pointer data, in addition to the pointer-driven updates from
	    // MouseTouchListener.
	    m_dragger.Update();
	}
	// check any final animations
	if( m_fadeAnim != null && m_fadeAnim.Update() ) {
	    m_fadeAnim = null;
	}
	if( m_animShowHideInv != null && m_animShowHideInv.Animate() ) {
	    m_animShowHideInv = null;
	}
    }

    public bool HasInventoryItem(Inventory_Items_t id)
    {
	foreach( InvItem invItem in m_inventory ) {
	    if( invItem.ID == id ) {
		return true;
	    }
	}
	return false;
    }

    /// <summary>
    /// Returns the first matching entry's count, or 0 when the item is not held.
    /// </summary>
    public int GetInventoryItemCount(Inventory_Items_t id)
    {
	foreach( InvItem invItem in m_inventory ) {
	    if( invItem.ID == id ) {
		return invItem.Count;
	    }
	}
	return 0;
    }

    public void AddToInventory(Inventory_Items_t id, int numberAdded)
    {
	// Does nothing when the ID has no definition or the definition has no object to copy.
	InventoryItemDef it = FindInventoryItem((int)id);
	if( it != null && it.gameObject != null ) {
	    AddToInventory(it.gameObject, id, it.count, numberAdded);
	}
    }

    // use this one to add to the inventory the physical representation of the object
    public void AddToInventory(GameObject swatch, Inventory_Items_t id, int numberNeeded, int numberAdded)
    {
	// check to see if exists.  if it does nothing, otherwise create it
	int i = 0;
	// An existing entry only updates its counter, and only for multi-unit items: with numberNeeded
	// 3 and a count of 1, adding 1 gives 2, while a single-unit item added again keeps its count.
	int found = -1;
	foreach( InvItem invItem in m_inventory ) {
	    if( invItem.ID == id ) {
		found = i;
		if( numberNeeded > 1 || numberAdded > 1) {
		    invItem.Count = invItem.Count + numberAdded;
		}
	    }
	}

	// An item already held gets no second swatch, but the chapter is still told the inventory
	// changed.
	if( found != -1 ) {
	    ScrollMakeVisible(found);
	    ChapterData.instance.NotifyInventoryChanged(id);
	    return;
	}

	// create it
	found = m_inventory.Count;		// at end of list
	// A new item takes the slot after the last entry, so with four held the fifth goes to slot 4.
	// That slot must exist in InventoryPositions, and GetSlotPosition only knows slots 0 to 20.
	int invPos = ScrollMakeVisible(found);
	Vector3 slot = GetSlotPosition(invPos);

	// The swatch argument is copied, so the caller's object stays where it is and the copy lives
	// under the slot.
	GameObject invIt = (GameObject)Instantiate(swatch);
	GameObject invCount = null;
	GameObject ourInv = GameObject.Find("Inventory");
	invIt.transform.parent = InventoryPositions[invPos].transform;
	invIt.transform.position = slot;
	// A copy placed in an inactive slot is deactivated to match it.
	if( !InventoryPositions[invPos].active ) {
	    Debug.Log("Hiding the currently added item " + invIt); 
	    invIt.active = false;
	}
	// Fits the copy to the slot box when its definition is marked scaled.
	ApplyInventoryItemScale(invIt, id, true);

	// Only multi-unit items get a counter. The count text clone is parented to the same slot, so
	// it moves with that slot.
	if( numberNeeded > 1 || numberAdded > 1 ) {
	    invCount = (GameObject)GameObject.Instantiate(m_textCounter);
	    invCount.transform.parent = InventoryPositions[invPos].transform;
	    slot.z = slot.z - 1;		// slightly higher to provide correct
	    invCount.transform.position = slot;
	    invCount.renderer.enabled = true;
	}
	
	// The constructor gets the required count, then Count is set to the units added, so a first
	// pickup of 2 starts at 2.
	InvItem newInvItem = new InvItem(invIt, invCount, id, numberNeeded);
	newInvItem.Count = numberAdded;
	m_inventory.Add(newInvItem);

	// let the chapter know an item has changed
	ChapterData.instance.NotifyInventoryChanged(id);
	invIt.renderer.enabled = true;
	// New swatches are tinted to half brightness.
	invIt.renderer.material.color = new Color(0.5f,0.5f,0.5f,1.0f);
    }

    /// <summary>
    /// Only logs; nothing scrolls.
    /// </summary>
    public void ScrollLeft()
    {
	Debug.Log("ScrollLeft");
    }

    public void ScrollRight()
    {
	Debug.Log("ScrollRight");
    }

    /// <summary>
    /// Returns the list index unchanged, so the slot used is the list position.
    /// </summary>
    public int ScrollMakeVisible(int invIndex)
    {
	return invIndex;
    }

    // get position to place the item in the inventory
    // if the item already is there, determines that it is going to be a replace
    public Vector3 GetOpenSlotPosition(Inventory_Items_t invItem)
    {
	// The last entry with this ID wins. An item not yet held gets the position just past the end
	// of the list, which is where AddToInventory will create it.
	int desiredSlot = -1;
	int i = 0;
	foreach( InvItem v in m_inventory ) {
	    if( v.ID == invItem ) {
		desiredSlot = i;
	    }
	    i++;
	}
	if( desiredSlot == -1 ) {  
	    desiredSlot = m_inventory.Count;	// at end
	}
	int invPos = ScrollMakeVisible(desiredSlot);
	Debug.Log("GetSlotOpenPosition is returning " + invPos);
	return GetSlotPosition(invPos);
    }

    private Vector3 GetSlotPosition(int slotIndex)
    {
	Vector3 vec = new Vector3(0,0,0);
	// Explicit cases cover slots 0 to 20; any other index logs and yields the zero vector.
	switch( slotIndex ) {
	  case 0: vec = InventoryPositions[0].transform.position; break;
	  case 1: vec = InventoryPositions[1].transform.position; break;
	  case 2: vec = InventoryPositions[2].transform.position; break;
	  case 3: vec = InventoryPositions[3].transform.position; break;
	  case 4: vec = InventoryPositions[4].transform.position; break;
	  case 5: vec = InventoryPositions[5].transform.position; break;
	  case 6: vec = InventoryPositions[6].transform.position; break;
	  case 7: vec = InventoryPositions[7].transform.position; break;
	  case 8: vec = InventoryPositions[8].transform.position; break;
	  case 9: vec = InventoryPositions[9].transform.position; break;
	  case 10: vec = InventoryPositions[10].transform.position; break;
	  case 11: vec = InventoryPositions[11].transform.position; break;
	  case 12: vec = InventoryPositions[12].transform.position; break;
	  case 13: vec = InventoryPositions[13].transform.position; break;
	  case 14: vec = InventoryPositions[14].transform.position; break;
	  case 15: vec = InventoryPositions[15].transform.position; break;
	  case 16: vec = InventoryPositions[16].transform.position; break;
	  case 17: vec = InventoryPositions[17].transform.position; break;
	  case 18: vec = InventoryPositions[18].transform.position; break;
	  case 19: vec = InventoryPositions[19].transform.position; break;
	  case 20: vec = InventoryPositions[20].transform.position; break;
	  default: Debug.Log("GetSlotPosition FAIL" + slotIndex + " scrollPos " + m_scrollIndex); break;	// yikes!
	}
	return new Vector3(vec.x, vec.y, vec.z);
    }

    /// <summary>
    /// Removes by list index, destroying the entry's objects before the entry leaves the list. It
    /// is also handed to FadeOut as the callback, together with the index of the faded item.
    /// </summary>
    public void RemoveFromInventoryHelper(int invIndex) {
	// remove the inventory item at scroll index from m_inventory and shuffle things up
	InvItem it = m_inventory[invIndex];
        it.DestroyObjs();
        Inventory_Items_t id = it.ID;
	m_inventory.RemoveAt(invIndex);
	// Every later entry moves down one slot and is re-parented there with rendering on: removing
	// index 1 of four items moves the items at 2 and 3 into slots 1 and 2.
	for( int i = invIndex; i < m_inventory.Count; i++ ) {
	    InvItem invItem = m_inventory[i];
	    invItem.RenderEnable(true);
	    Debug.Log(invItem.InventoryItem + " is setting to position " + (i-m_scrollIndex));
	    invItem.SetPosition( GetSlotPosition( i-m_scrollIndex ), InventoryPositions[i-m_scrollIndex]);
	}
	// The chapter is notified only after the list and slots are updated.
	ChapterData.instance.NotifyInventoryChanged(id);
    }

    // removes the item from inventory (remvoves the gameobject, etc.) 
    // and the gameobject of it in the scene with a matching id
    public void RemoveFromInventory(Inventory_Items_t theItem, bool bRemoveSceneItems) {
	// remove from the list, if found, otherwise ignore
	int i = 0;
	// Removes only the first matching entry, at once and without a fade.
	foreach( InvItem invItem in m_inventory ) {
	    if( invItem.ID == theItem ) {
		RemoveFromInventoryHelper(i);
		break;
	    }
	    i++;
	}
	// Scene copies are found under the root /LevelMgr object, which must exist when this flag is
	// set. Each ScreenToInventory for this item kills its scene item, and then its GameObject is
	// destroyed.
	if( bRemoveSceneItems ) {
	    GameObject levelMgr = GameObject.Find( "/LevelMgr" ); 
	    ScreenToInventory[] items = levelMgr.GetComponentsInChildren<ScreenToInventory>();
	    foreach( ScreenToInventory stoI in items ) {
		if( stoI.Inventory == theItem ) {
		    stoI.KillSceneItem();
		    Destroy( stoI.gameObject);
		}
	    }
	}
    }

    // removes the item from inventory, and does an animation
    // if the number count is zero find and remove it AND the
    // gameobject of it in the scene with the corresponding id
    public void RemoveFromInventory(DragFromInventory dragger, int numToRemove) {
	// find item in list
	int found = -1;
	// Finds the entry by the dragged item's ID; if that item is no longer held, nothing happens.
	for( int i = 0; i < m_inventory.Count; i++ ) {
	    if( m_inventory[i].ID == dragger.Item.ID ) {
		found = i;
		break;
	    }
	}
	if( found == -1 ) { return; }

	// figure mutliplicity
	InvItem inv = m_inventory[found];
	// Units are left after this use: the swatch goes back to its slot's height and scale and the
	// count drops. Otherwise it fades out and is removed at the end of the fade.
	if( inv.Count > numToRemove ) {
	    // if only one more item required, just put the object back in the slot
	    // otherwise
	    Vector3 slot = GetSlotPosition(found-m_scrollIndex );
	    // Keeps the drag start's x and z but snaps y to the slot's height; with 3 held and 1 used,
	    // the count drops to 2.
	    Vector3 position = dragger.StartVector;
	    position.y = slot.y;
	    inv.Swatch.transform.position = position;
	    ApplyInventoryItemScale(inv.Swatch, inv.ID, true);
	    inv.Count = inv.Count - numToRemove;
	    ChapterData.instance.NotifyInventoryChanged(inv.ID);
	} else {
	    // fade it away
	    m_fadeAnim = new FadeOut(inv.Swatch, 0.5f, false, false, RemoveFromInventoryHelper, found );
	}
    }

    // we scale sometimes.  if so the position and touch x offset needs to be adjusted as the offset is not increased
    public float GetXOffset()
    {
	// DragXOffset 50 becomes 250 on iPhone 4, fourth-generation iPod touch and the first iPad, 300
	// on the third iPad, and 100 on every other generation.
	float offset = DragXOffset;

	switch( iPhoneSettings.generation )
	{                                                
	  case iPhoneGeneration.iPhone4:
	  case iPhoneGeneration.iPodTouch4Gen:
	  case iPhoneGeneration.iPad1Gen:
	    offset *= 5.0f;
	    break;

	  case iPhoneGeneration.iPad3Gen:
	    offset *= 6.0f;
	    break;

	  default:
	    offset *= 2.0f;
	    break;
	}

	return offset;
    }

    private void DragFromInventory( int invIndex ) {

	Debug.Log("Start Drag ******** CURRENT ORIENTATION " + Screen.orientation + " ************************");
	float dragXOffset = GetXOffset();

	// A drag starts only when none is active and the index names a held item; touching an empty
	// slot does nothing.
	if( m_dragger == null && m_inventory.Count > invIndex ) {
	    // The swatch is rescaled from slot size back toward its in-game scale before the dragger
	    // takes it.
	    ApplyInventoryItemScale(m_inventory[invIndex].Swatch, m_inventory[invIndex].ID, false);
	    Debug.Log(m_inventory[invIndex].Swatch.name + " " + m_inventory[invIndex].Swatch.transform.parent.name + " " + m_inventory[invIndex].Swatch.transform.localScale);
	    // The dragger gets the slot index rather than the list index, plus both cameras, so
	    // goMainCamera and goUICamera must be set by now.
	    m_dragger = new DragFromInventory(m_inventory[invIndex], invIndex-m_scrollIndex, dragXOffset, ItemWorldZ, goMainCamera.camera, goUICamera.camera);

		// A copy of ItemLabel shows the item's name; MouseTouchListener destroys it on release.
		textClone = (GameObject) Instantiate (ItemLabel); //show the text 
		

	    	// When the item has a separate drag object, the swatch's own renderer is hidden, and
	    	// the drag object is placed on the swatch and parented to it so it follows the drag.
	    	if( m_inventory[invIndex].InventoryItem.DragObject != null ) {
	        	m_inventory[invIndex].InventoryItem.DragObject.transform.position = m_inventory[invIndex].Swatch.transform.position;	
	        	// set the orig sprite off and the dragObject on
			m_inventory[invIndex].Swatch.renderer.enabled = false;
			m_inventory[invIndex].InventoryItem.DragObject.transform.parent = m_inventory[invIndex].Swatch.transform;
	   	 }

	    	Vector3 lableOffset = m_inventory[invIndex].Swatch.transform.position;
    
	    Debug.Log("We are showing the text for " + m_inventory[invIndex].InventoryItem.Name.Name);


		// The label sits 50 units above the swatch, 20 to its left and 5 lower in z, and is
		// parented to it so this offset holds during the drag.
		lableOffset.y = lableOffset.y + 50.0f;
		lableOffset.x = lableOffset.x + -20.0f;
		lableOffset.z = lableOffset.z  +  -5.0f;

		textClone.transform.position = lableOffset;
		textClone.transform.parent = m_inventory[invIndex].Swatch.transform;
		// Picks the localized name from the current language check and falls back to the default
		// Name.
		if( Utils.IsGerman() ) { textClone.GetComponent<SpriteText>().Text = m_inventory[invIndex].InventoryItem.Name.German; }
		else if( Utils.IsFrench() ) { textClone.GetComponent<SpriteText>().Text = m_inventory[invIndex].InventoryItem.Name.French; }
		else if( Utils.IsItalian() ) { textClone.GetComponent<SpriteText>().Text = m_inventory[invIndex].InventoryItem.Name.Italian; }
		else if( Utils.IsSpanish() ) { textClone.GetComponent<SpriteText>().Text = m_inventory[invIndex].InventoryItem.Name.Spanish; }
		else if( Utils.IsJapanese() ) { textClone.GetComponent<SpriteText>().Text = m_inventory[invIndex].InventoryItem.Name.Japanese; }
		else { textClone.GetComponent<SpriteText>().Text = m_inventory[invIndex].InventoryItem.Name.Name; }
		
	
	    // With AutoShowHide on, an open objectives panel is toggled closed for the drag.
	    if( AutoShowHide && m_bInventoryVisible ) {
		ShowHideInventory();
	    }
	    // The scroll list and camera are locked during the drag. The camera's prior state is
	    // saved, so release restores it only if it was on.
	    InventorySlider.controlIsEnabled = false;
	    if( CameraControlsScript != null ) {
		CameraControlsWereEnabled = CameraControlsScript.IsEnabled();
		CameraControlsScript.DisableWithoutReset();
	    }
	}
    }

    private void ApplyInventoryItemScale(GameObject go, Inventory_Items_t it, bool bForInv)
    {
	// bForInv chooses the direction: into a slot, or back out to the game. Unknown items, and
	// items whose definition is not marked scaled, are left as they are.
	InventoryItemDef baseItem = FindInventoryItem((int)it);
	if( baseItem != null ) {
	    if( bForInv && baseItem.scaled ) {
		// move an object in the game into the inventory with scaling
		Rect afterBox = Utils.GetGameObjectBox(baseItem.gameObject);
		Vector3 invScale = go.transform.localScale;
		// temp scaleit into the inventory size
		float heightRatio = afterBox.height / m_InvItemBox.height;		// m_InvItemBox.height is the inventory swatch area
		float widthRatio = afterBox.width / m_InvItemBox.width;
		invScale.x = widthRatio;
		invScale.y = heightRatio;
		go.transform.localScale = invScale;
	    } else if( baseItem.scaled ) {
		// take a copy and put it back inthe game with scaling
		Vector3 invScale = go.transform.parent.localScale;
		Vector3 baseScale = baseItem.gameObject.transform.localScale;
		baseScale.x = baseScale.x / invScale.x;
		baseScale.y = baseScale.y / invScale.y;
		go.transform.localScale = baseScale;
	    }
	}
    }

    /// <summary>
    /// Each handler maps a visible slot numbered from 1 to list index m_scrollIndex plus that
    /// number minus one.
    /// </summary>
    private void BeginDragInv1() { DragFromInventory(m_scrollIndex+0); }
    private void BeginDragInv2() { DragFromInventory(m_scrollIndex+1); }
    private void BeginDragInv3() { DragFromInventory(m_scrollIndex+2); }
    private void BeginDragInv4() { DragFromInventory(m_scrollIndex+3); }
    private void BeginDragInv5() { DragFromInventory(m_scrollIndex+4); }
    private void BeginDragInv6() { DragFromInventory(m_scrollIndex+5); }
    private void BeginDragInv7() { DragFromInventory(m_scrollIndex+6); }
    private void BeginDragInv8() { DragFromInventory(m_scrollIndex+7); }
    private void BeginDragInv9() { DragFromInventory(m_scrollIndex+8); }
    private void BeginDragInv10() { DragFromInventory(m_scrollIndex+9); }
    private void BeginDragInv11() { DragFromInventory(m_scrollIndex+10); }
    private void BeginDragInv12() { DragFromInventory(m_scrollIndex+11); }
    private void BeginDragInv13() { DragFromInventory(m_scrollIndex+12); }
    private void BeginDragInv14() { DragFromInventory(m_scrollIndex+13); }
    private void BeginDragInv15() { DragFromInventory(m_scrollIndex+14); }
    private void BeginDragInv16() { DragFromInventory(m_scrollIndex+15); }
    private void BeginDragInv17() { DragFromInventory(m_scrollIndex+16); }
    private void BeginDragInv18() { DragFromInventory(m_scrollIndex+17); }
    private void BeginDragInv19() { DragFromInventory(m_scrollIndex+18); }
    private void BeginDragInv20() { DragFromInventory(m_scrollIndex+19); }
    private void BeginDragInv21() { DragFromInventory(m_scrollIndex+20); }

    /// <summary>
    /// Index of the twentieth visible slot, logged on every read.
    /// </summary>
    private int LastSlotIdx { get { Debug.Log("LastSlotIdx = " + (m_scrollIndex+19)); return m_scrollIndex+19; } }

    public void StartItemToInventory(int count, string itemName, string invItemName, Inventory_Items_t invId, string itemProxyName)
    {
	// Objects are looked up by name. The proxy is optional, and a missing pickup or inventory
	// object is only logged.
	GameObject item = GameObject.Find(itemName);
	GameObject itemProxy = null;
	if( itemProxyName != null ) {
	    itemProxy = GameObject.Find(itemProxyName);
	}
	if( item != null ) {
	    GameObject itemInv = GameObject.Find(invItemName);
	    if( itemInv != null ) {
		StartItemToInventory(count, item, itemInv, invId, itemProxy, true);
	    } else {
		Debug.Log( "StartItemToInventory: can't find Inventory Item " + invItemName);
	    }
	} else {
	    Debug.Log( "StartItemToInventory: can't find Inventory Item " + itemName);
	}
    }

    // obj - the object to drag to the inventory
    // invAnim - the object in the inventory that contains the drag animation (flies out at the end of the drag)
    // invId - the ID of the object being added
    // objProxy - if obj is offscreen, set this value to a spot that is not offscreen, the drag will start at this spot
    public void StartItemToInventory(int count, GameObject obj, GameObject invAnim, Inventory_Items_t invId, GameObject objProxy, bool bFadeOutObj)
    {
	if( obj == null ) {
	    Debug.Log("StartItemToInventory missing game object to drag from");
	    return;
	}
	if( invAnim == null ) {
	    Debug.Log("StartItemToInventory missing inventory object for drag operation");
	    return;
	}

	// set the position of the pickup item
	// if the proxy, we are going to mov the object from this proxy posn to the screen we see
	Vector3 itemGamePosn = objProxy != null ? objProxy.transform.position : obj.transform.position;
	// The world position is forced to z -60, then projected through the main camera to screen
	// space and through the first UI camera into UI world space.
	itemGamePosn.z = -60;
	// convert to a location on the ui screen
	Vector3 itemUIPosn = UIManager.instance.uiCameras[0].camera.ScreenToWorldPoint(Camera.main.WorldToScreenPoint(itemGamePosn));
	// Computed before the item is added, so for a new item it is the slot just past the current
	// end, where AddToInventory then places it.
	Vector3 invPosn = GetOpenSlotPosition(invId);

	if( obj.renderer != null ) {
	    obj.renderer.enabled = false;
	}
	invAnim.transform.position = itemUIPosn;
	invAnim.renderer.enabled = true;
	
	// invAnim serves as the template copied into the slot; for an item already held, only the
	// count changes.
	AddToInventory(invAnim, invId, RequiredItems(invId), count);
	int inv = -1;
	for( int i = 0; i < m_inventory.Count; i++ ) {
	    if( m_inventory[i].ID == invId ) {
		inv = i;
	    }
	}
	// The last entry with this ID is animated. Its swatch moves from the slot to the pickup's UI
	// position to start the flight.
	m_inventory[inv].Swatch.renderer.enabled = true;
	m_inventory[inv].Swatch.transform.position = itemUIPosn;

	// animate the image being sucked into the inventory bar
	Vector3[] path1 = {  
		UIManager.instance.uiCameras[0].camera.ScreenToWorldPoint(Camera.main.WorldToScreenPoint(itemGamePosn + Vector3.right * (Screen.width/4f - itemGamePosn.x) + 
			Vector3.down * (itemGamePosn.y - invPosn.y) * 0.5f)),
		invPosn}; 
	// The particle rides on the swatch, 3 units forward, and is destroyed after 2 seconds.
	GameObject particle = (GameObject) Instantiate(inventoryParticle);
	particle.transform.parent = m_inventory[inv].Swatch.transform;
	particle.transform.localPosition = Vector3.forward * 3.0f;
	Destroy( particle, 2.0f );
	// The original invAnim fades out over one second while its copy flies.
	iTween.FadeTo(invAnim, 0.0f, 1.0f);
	// The path's first waypoint moves the pickup's x to a quarter of the screen width and its y
	// halfway toward the slot before projecting into UI space, and the path ends at the slot. With
	// defaults the flight starts after 0.5 s and lasts 1.5 s, ending at 2 s, when the coroutine
	// switches the swatch renderer on.
	iTween.MoveTo(m_inventory[inv].Swatch, iTween.Hash( "path", path1, "delay", InvPickDelay, "time", 1.5f, "easeType", "easeOutCubic"));
	// we wait until here so we dont see the inv swatch until after the drag from item in game
	StartCoroutine(ItemToInventoryComplete(m_inventory[inv].Swatch, InvPickDelay+1.5f));
    }

    // complete the item to inventory, making it visible again
    IEnumerator ItemToInventoryComplete(GameObject swatch, float delay)
    {
	yield return new WaitForSeconds(delay);
	// The swatch may have been destroyed during the wait, and Unity's null check covers that.
	if( swatch != null ) {
	    swatch.renderer.enabled = true;
	}
    }

    public void InventoryAnimationDone(AnimateToInventory _anim, GameObject obj, Inventory_Items_t invItem, int retToSlot)
    {
	// retToSlot -1 means the animation carried a new item, which is added with the animation's
	// count while the animated object is hidden. Otherwise the object is rescaled for the slot and
	// snapped back into it.
	if( retToSlot == -1 ) {
	    Debug.Log( "AddToInventory" + _anim.InventoryItemCount );
	    AddToInventory(obj, invItem, RequiredItems(invItem), _anim.InventoryItemCount);
	    obj.renderer.enabled = false;
	}
	else {
	    ApplyInventoryItemScale(obj, invItem, true);
	    obj.transform.position = GetSlotPosition(retToSlot);
	}
    }

    public void HideInventory() {
	if( m_bInventoryVisible ) {
	    ShowHideInventory();
	}
    }

    public void QuickHideInventory() {
	if( m_bInventoryVisible ) {
	    // Makes the next toggle jump to the closed position without a slide.
	    bQuickHide = true;
	    ShowHideInventory();
	}
    }

    public void ShowHideInventory() {
	// The inventory toggle drives the objectives panel, and m_bInventoryVisible tracks that panel.
	ShowHideObjectives();
    }

    public void ShowHideObjectives() {
	Debug.Log("ShowHideObjectives");
	// Toggles are ignored while a slide is running; a pending quick hide then stays flagged for
	// the next toggle.
	if( m_animShowHideInv == null ) {
	    if( bQuickHide ) {
		m_ObjectivesObject.transform.position = m_ObjectivesClosedPos;
		m_bInventoryVisible = false;
		bQuickHide = false;
	    } else
	    if( !m_bInventoryVisible ) {
		// slide the inventory up so it's visible
		m_animShowHideInv = new AnimateFromTo( 
		    m_ObjectivesObject, m_ObjectivesClosedPos, m_ObjectivesClosedPos + ObjectivesDelta, 0.0f, 0.25f, 0.0f ); 
		// Slides from the closed position to the closed position plus ObjectivesDelta over 0.25 s;
		// Update advances the slide and clears it when done.
		m_bInventoryVisible = true;
		m_animShowHideInv.Animate();
		
	    } else {
		// hide it...
		m_animShowHideInv = new AnimateFromTo( 
		    m_ObjectivesObject, m_ObjectivesObject.transform.position, m_ObjectivesClosedPos, 0.0f, 0.25f, 0.0f ); 
		// Hiding starts from wherever the panel is now.
		m_animShowHideInv.Animate();
		m_bInventoryVisible = false;
	    }
	}
    }

    public void ShowInventory()
    {
	// Shows the inventory bar and hides the text bar, each only when needed.
	if( !InventoryBar.Visible ) {
	    InventoryBar.Show(false, true);
	}
	if( TextBar.Visible ) {
	    TextBar.Hide(false, true);
	}
    }

    public void ShowHOText()
    {
	if( InventoryBar.Visible ) {
	    InventoryBar.Hide(false, true);
	}
	if( !TextBar.Visible ) {
	    TextBar.Show(true, true);
	}
    }

    public void ShowObjectives()
    {
	// Hides both bars and closes the objectives panel if it is open.
	InventoryBar.Hide(false, true);
	TextBar.Hide(false, true);
	if( m_bInventoryVisible ) {
	    ShowHideInventory();
	}
    }

    public void LoadTitleScreen()
    {
	// Loads the scene named Main_Menu.
	Application.LoadLevel("Main_Menu");
    }

    // drag and drop support
    public DragFromInventory m_dragger;
    private GameObject m_InventoryObject;
    public GameObject m_ObjectivesObject;
    /// <summary>
    /// Saved when a drag starts, so release restores only a camera that was on.
    /// </summary>
    private bool CameraControlsWereEnabled = false;
    private CameraControls CameraControlsScript;
    /// <summary>
    /// True while the objectives panel is open or sliding open.
    /// </summary>
    public bool m_bInventoryVisible;
    /// <summary>
    /// Filled in Start from the collider box of slot 0.
    /// </summary>
    private Rect m_InvItemBox = new Rect();
    /// <summary>
    /// Set by QuickHideInventory and cleared when the instant hide runs.
    /// </summary>
    private bool bQuickHide = false;

    // render management
    public GameObject ShowHiddenObjects = null;
    public GameObject ShowHotSpots = null;
    public CheatBox m_CheatControls;
    public string LevelToTest;

    // inventory
    public UIScrollList InventorySlider;
    /// <summary>
    /// Slot objects in order. GetSlotPosition reads indices 0 to 20, and slot 0 also sizes scaled
    /// items.
    /// </summary>
    public GameObject[] InventoryPositions;
    /// <summary>
    /// Cleared on every drag release.
    /// </summary>
    public bool bCombiner = false;		// if we should be dragging to combiner as well as inventory

    // help controls
    public ShowHide PuzzleHint;
    public ShowHide TraverserHint;
    public TexturedButton BackButton;
    public GameObject ItemLabel;			// this text field (in text mesh) that appears when the user drags the inventory item around
    /// <summary>
    /// The live name label during a drag, created in DragFromInventory and destroyed on release.
    /// </summary>
    private GameObject textClone;
    public ShowHide MagnifyingGlass;
    public ShowHide taskBlink;
    public GameObject cameraTopFade;
    public GameObject cameraBottomFade;
    public Inventory_Items_t[] ExistingInventory;	// for testing, when loading a specific level, inventory exists.  this is the list
}
