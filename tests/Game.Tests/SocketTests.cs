using UnityEngine;
using Xunit;

public class SocketTests : InventoryTest
{
	const Inventory_Items_t Brush = Inventory_Items_t.Brush;

	SceneInventoryHotSpot Socket(string name, Vector3 pos, SceneInventoryHotSpot.TYPE type = SceneInventoryHotSpot.TYPE.Dragger)
	{
		var s = Box(name, pos, 1f, typeof(SceneInventoryHotSpot)).GetComponent<SceneInventoryHotSpot>();
		s.transform.parent = Level.transform;
		s.Type = POINTER_INFO.INPUT_EVENT.DRAG; s.siType = type; s.objGUID = name;
		s.Inventory = new[] { new AcceptInventoryData { Item = Brush } };
		return s;
	}

	// Finger from one world point to where the dragged item (drawn the x-offset above the finger) lies over `to`.
	void DragItem(Vector3 from, Vector3 to)
	{
		Vector3 a = Cam.WorldToScreenPoint(from), b = Cam.WorldToScreenPoint(to) - new Vector3(0, Inv.GetXOffset(), 0);
		Input.SetPointer(0, a, true); Engine.Step();
		for (int i = 1; i <= 4; i++) { Input.SetPointer(0, Vector3.Lerp(a, b, i / 4f), true); Engine.Step(); }
		Input.SetPointer(0, b, false); Engine.Step();
	}

	// A placed item moves to another socket that wants it; dropped on a socket that refuses it, or on nothing, it
	// flies back and stays saved.
	[Fact]
	public void J23_ItemPlacedOnSocketMovesToAnotherAndBackOnMiss()
	{
		SceneInventoryHotSpot a = null, b = null, c = null;
		Engine.Build(() =>
		{
			Chapter(Brush); a = Socket("sockA", new Vector3(-3, 0, 0)); b = Socket("sockB", new Vector3(3, 0, 0));
			c = Socket("sockC", new Vector3(0, -3, 0)); c.Inventory[0].Item = Inventory_Items_t.FishFood;
		});
		Engine.Step();
		Inv.AddToInventory(Brush, 1);
		DragSlot(0, a.transform.position);
		Engine.Run(1f);
		Assert.Empty(Inv.Inventory);
		Assert.Equal(Brush, a.CurrentItem);
		Assert.Equal(1000, GameSave.GetChapterInt("sockA"));

		DragItem(a.transform.position, b.transform.position);
		Assert.Equal(Inventory_Items_t.NONE, a.CurrentItem);
		Assert.Equal(Brush, b.CurrentItem);
		Assert.Equal(0, GameSave.GetChapterInt("sockA"));
		Assert.Equal(1000, GameSave.GetChapterInt("sockB"));

		foreach (var to in new[] { c.transform.position, new Vector3(0, 3, 0) })
		{
			DragItem(b.transform.position, to);
			Engine.Run(1f);
			Assert.Equal(new Vector3(3, 0, -1), b.cloneObj.transform.position);
			Assert.True(b.ShowingInventory);
		}
		Assert.Equal(Inventory_Items_t.NONE, c.CurrentItem);
		Assert.Equal(1000, GameSave.GetChapterInt("sockB"));
		Assert.Empty(Engine.Errors);
	}

	// A saved socket shows its item again on load; a tap-back socket sends it to the bar on a tap, unless disabled.
	[Fact]
	public void SavedSocketRestoresAndTapSendsItemBack()
	{
		PlayerPrefs.SetInt("_DefaultCh11sockA", 1000);
		PlayerPrefs.SetInt("_DefaultCh11sockB", 1000);
		PlayerPrefs.SetInt("_DefaultCh11sockBdisabled", 1);
		SceneInventoryHotSpot a = null, b = null;
		var tap = SceneInventoryHotSpot.TYPE.TapBackToInventory;
		Engine.Build(() => { Chapter(Brush); a = Socket("sockA", new Vector3(-3, 0, 0), tap); b = Socket("sockB", new Vector3(3, 0, 0), tap); });
		Engine.Step();
		Assert.Equal(new Vector3(-3, 0, -1), a.cloneObj.transform.position);
		Tap(b.gameObject);
		Assert.Empty(Inv.Inventory);
		Tap(a.gameObject);
		Engine.Run(2.5f);
		Assert.Null(a.cloneObj);
		Assert.Equal(0, GameSave.GetChapterInt("sockA"));
		Assert.Equal(Slots[0].transform.position, Inv.Inventory[0].Swatch.transform.position);
		Assert.Empty(Engine.Errors);
	}
}
