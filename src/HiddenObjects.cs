/*
 * Marks a clickable hidden object and holds its selection settings. A click adds PointValue to the
 * chapter score, passes the object to the game's Click, grants any inventory item and, in
 * multiplayer, credits the player by camera.
 */
using UnityEngine;

public class HiddenObjects : HotSpot 
{
	public HiddenObjectGame theGame;
	public GameObject dragObj;
	public GameObject hintObj;
	public bool Multitouch;
	public bool Required;
	public bool Disabled;
	public int PointValue = 100;
	public string objGUID = System.Guid.NewGuid().ToString();
	public Inventory_Items_t InvItem;
	
	private int currentScore;

	public void Awake()
	{
		// In multiplayer, multitouch and required objects become disabled, so ConstructPrefab
		// never selects them.
		if(SceneController.instance.Multiplayer)
		{
			if(Multitouch)
			{
				Multitouch = false;
				Disabled = true;
			}
			if(Required)
			{
				Required = false;
				Disabled = true;
			}
		}
	}
	
	public void Start()
	{
		// Falls back to a GameObject named after this one plus "_U", e.g. "Lamp" finds "Lamp_U".
		if(dragObj == null)
		{
			dragObj = GameObject.Find(gameObject.name + "_U");
		}
	}
	
	protected  override bool ClickActionSubclass(ref POINTER_INFO ptr)
	{
		Debug.Log(ptr.camera);
		// The chapter score is shared; each player's score counts only that player's finds.
		if(GameSave.GetChapterInt("chapterScore") == 0)
		{
			GameSave.SetChapterInt("chapterScore", PointValue);
		}
		else
		{
			currentScore = GameSave.GetChapterInt("chapterScore");
			GameSave.SetChapterInt("chapterScore", currentScore + PointValue);
		}
		Debug.Log ("Current Score is " + GameSave.GetChapterInt("chapterScore"));
		theGame.Click(this, ref ptr);

		// NONE means the object gives no inventory item.
		if(InvItem != Inventory_Items_t.NONE)
		{
			InventoryController.instance.AddToInventory(InvItem, 1);
			InventoryController.instance.TextBar.Hide(true,true);
		}
		
		if(SceneController.instance.Multiplayer)
		{
			// The camera named "Main Camera02" credits player 1 and "Main Camera01" credits player
			// 2; clicks through any other camera score for no one.
			if(ptr.camera.name == "Main Camera02")
			{
				Debug.Log ("Adding to player 1");
				theGame.Player1Score += PointValue;
				InventoryController.instance.Score[0].Text = theGame.Player1Score.ToString();
			}
			else if(ptr.camera.name == "Main Camera01")
			{
				Debug.Log ("Adding to player 2");
				theGame.Player2Score += PointValue;
				InventoryController.instance.Score[1].Text = theGame.Player2Score.ToString();
			}
		}
		return true;
	}
}
