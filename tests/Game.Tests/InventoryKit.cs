using System;
using UnityEngine;

// A chapter scene as the inventory, hidden-object and hint jobs need it: save, chapter data, scene controller with its
// level root, the main and UI cameras, EZ GUI, the heads-up text and the inventory bar with its item definitions.
public abstract class InventoryTest : GameTest
{
	protected const string LevelName = "L01_Test";
	protected Camera Cam, UICam;
	protected GameObject Level;
	protected InventoryController Inv;
	protected SpriteText Heads;
	protected GameObject[] Slots;

	// Inside Engine.Build. The strings CSV gives scene item 5 a look, pickup and look1 text; 21 slots in the UI world.
	protected void Chapter(params Inventory_Items_t[] items)
	{
		Engine.RegisterScene("InventoryControllerAndroid", () => { });
		Engine.RegisterScene(LevelName, () => { });
		Make("GameSave", Vector3.zero, typeof(GameSave)).GetComponent<GameSave>().ChapterName = "Ch1";
		Make("ChapterData", Vector3.zero, typeof(ChapterData)).GetComponent<ChapterData>().ChapterStringsCSV =
			Csv("strings", "key,id,look,pickup,look1,hint", "a,5,It is a brush,Got the brush,Brush used,Look closer");
		var sc = Make("_SceneController", Vector3.zero, typeof(AudioSource), typeof(GroupFader), typeof(ShowHide), typeof(SceneController)).GetComponent<SceneController>();
		sc.currentLevel = LevelName;
		LoadingPicture(sc);
		sc.sfxAudioSource = sc.audio;
		Level = Make(LevelName, Vector3.zero);
		Cam = MainCamera();
		UICam = Make("UICamera", new Vector3(100, 0, -10), typeof(Camera)).GetComponent<Camera>();
		UI(UICam).uiCameras = new[] { new EZCameraSettings { camera = UICam }, new EZCameraSettings { camera = Cam } };
		Make("HeadsUpText", Vector3.zero).AddComponent<HeadsUpText>();
		Heads = Make("Text", Vector3.zero, typeof(MeshRenderer), typeof(SpriteText)).GetComponent<SpriteText>();
		Heads.transform.parent = GameObject.Find("HeadsUpText").transform;

		var bar = Make("Inventory", new Vector3(100, -4, 0));
		Make("ItemCountText", Vector3.zero, typeof(MeshRenderer), typeof(TextMesh)).transform.parent = bar.transform;
		Slots = new GameObject[21];
		for (int i = 0; i < 21; i++) { Slots[i] = Box("Slot" + i, new Vector3(94 + i * 1.2f, -4, 0)); Slots[i].transform.parent = bar.transform; }
		var defs = Make("InventoryItems", new Vector3(100, 20, 0));
		foreach (var it in items)
		{
			var d = Make(it.ToString(), defs.transform.position, typeof(MeshRenderer), typeof(BoxCollider), typeof(InventoryItem)).GetComponent<InventoryItem>();
			d.Item = it; d.Name = new ItemName { Name = it.ToString() };
			d.transform.parent = defs.transform;
		}
		Inv = Make("InventoryController", Vector3.zero, typeof(InventoryController)).GetComponent<InventoryController>();
		Inv.InventoryBar = Make("InvBar", Vector3.zero, typeof(ShowHide)).GetComponent<ShowHide>();
		Inv.TextBar = Make("TextBar", Vector3.zero, typeof(ShowHide)).GetComponent<ShowHide>();
		Inv.InventoryParent = bar;
		Inv.InventoryPositions = Slots;
		Inv.InventorySlider = Make("Slider", Vector3.zero, typeof(UIScrollList)).GetComponent<UIScrollList>();
		Inv.ItemLabel = Engine.CreatePrefab("Label", typeof(MeshRenderer), typeof(SpriteText));
		Inv.inventoryParticle = Engine.CreatePrefab("Sparkle", typeof(MeshRenderer));
		Inv.MagnifyingGlass = Make("Magnifier", Vector3.zero, typeof(ShowHide)).GetComponent<ShowHide>();
		Inv.cameraTopFade = Make("TopFade", Vector3.zero, typeof(MeshRenderer));
		Inv.cameraBottomFade = Make("BottomFade", Vector3.zero, typeof(MeshRenderer));
		sc.GameCamera = Cam;
	}

	// A scene item that flies into the bar when tapped (a HotSpot carries the pointer to ScreenToInventory).
	protected ScreenToInventory Pickup(Inventory_Items_t item, Vector3 pos)
	{
		var go = Box("pick_" + item, pos, 1f, typeof(HotSpot), typeof(ScreenToInventory));
		go.transform.parent = Level.transform;
		var s = go.GetComponent<ScreenToInventory>();
		s.Inventory = item; s.SceneItem = (Scene_Items_t)5;
		return s;
	}

	// A drop hotspot in the level that accepts item and adds state on the drop.
	protected HotSpotInvDrop DropSpot(Inventory_Items_t item, States_t state, Vector3 pos, int count = 0)
	{
		var go = Box("drop_" + item, pos, 1f, typeof(HotSpotInvDrop));
		go.transform.parent = Level.transform;
		var h = go.GetComponent<HotSpotInvDrop>();
		h.scene_item = (Scene_Items_t)5;
		var pre = new Precondition { Inventory = new InventoryPrecondition { Inventory = count > 0 ? item : Inventory_Items_t.NONE, InventoryCount = count } };
		h.Inventory = new[] { new AcceptInventoryData { Item = item, WantsInventoryWhen = new ConditionHelper { Preconditions = new[] { pre } },
			InvDropAction = new ActionOnHelper { AddState = new StatePrecondition { State = state } } } };
		return h;
	}

	// The player presses slot `slot`, its button starts the drag by name, the finger moves so the item (drawn the
	// controller's x-offset above the finger) lies over `world`, and lifts.
	protected void DragSlot(int slot, Vector3 world)
	{
		var from = UICam.WorldToScreenPoint(Slots[slot].transform.position);
		var to = Cam.WorldToScreenPoint(world) - new Vector3(0, Inv.GetXOffset(), 0);
		Input.SetPointer(0, from, true); Engine.Step();
		Inv.SendMessage("BeginDragInv" + (slot + 1));
		for (int i = 1; i <= 4; i++) { Input.SetPointer(0, Vector3.Lerp(from, to, i / 4f), true); Engine.Step(); }
		Input.SetPointer(0, to, false); Engine.Step();
	}
}
