using System.Linq;
using UnityEngine;
using Xunit;

public class InventoryTests : InventoryTest
{
	const Inventory_Items_t Brush = Inventory_Items_t.Brush;

	[Fact]
	public void J22_PickUpFliesToBarThenDragOnHotspotUsesIt()
	{
		ScreenToInventory item = null;
		Engine.Build(() => { Chapter(Brush); item = Pickup(Brush, new Vector3(-2, 1, 0)); DropSpot(Brush, States_t.Comic_01, new Vector3(3, 0, 0)); });
		Engine.Step();
		Tap(item.gameObject);
		Assert.Equal(1, Inv.GetInventoryItemCount(Brush));
		Assert.Equal("Got the brush", Heads.Text);
		Engine.Run(2.5f);
		var swatch = Inv.Inventory[0].Swatch;
		Assert.Equal(Slots[0].transform.position, swatch.transform.position);
		Assert.True(swatch.renderer.enabled);
		Assert.True(item.transform.position.x > 1000);

		DragSlot(0, new Vector3(3, 0, 0));
		Assert.True(ChapterData.instance.HasState(States_t.Comic_01));
		Assert.Equal("Brush used", Heads.Text);
		Engine.Run(1f);
		Assert.Empty(Inv.Inventory);
		Assert.Equal("", PlayerPrefs.GetString("_DefaultCh11Inv"));
		Assert.Empty(Engine.Errors);
	}

	// With a strings CSV that has no look1 column, a drop on a hotspot still runs its action.
	[Fact]
	public void DropWithoutLook1TextStillRunsItsAction()
	{
		Engine.Build(() =>
		{
			Chapter(Brush); DropSpot(Brush, States_t.Comic_01, new Vector3(3, 0, 0));
			ChapterData.instance.ChapterStringsCSV = Csv("strings", "key,id,look", "a,5,It is a brush");
		});
		Engine.Step();
		Inv.AddToInventory(Brush, 1);
		DragSlot(0, new Vector3(3, 0, 0));
		Assert.True(ChapterData.instance.HasState(States_t.Comic_01));
		Assert.Empty(Engine.Errors);
	}

	// A state machine spot wants two of a stack of three: two are used, one stays in the slot and in the save; its Any
	// state, done first out of order, is stepped over; a second drop with one left is refused and the item flies back.
	[Fact]
	public void StackedItemPartlyUsedOnStateMachineSpot()
	{
		ScreenToInventory item = null; StateMachineHotSpot spot = null;
		Engine.Build(() =>
		{
			Chapter(Brush, Inventory_Items_t.FishFood); item = Pickup(Brush, new Vector3(-2, 1, 0)); item.NumberOfItems = 3;
			spot = Box("machine", new Vector3(3, 0, 0), 1f, typeof(StateMachineHotSpot)).GetComponent<StateMachineHotSpot>();
			spot.transform.parent = Level.transform;
			spot.States = new[] { new EZSimpleState { Inventory = Brush, InventoryCount = 2, Postcondition = new ActionOnHelper { AddState = new StatePrecondition { State = States_t.Comic_02 } } },
				new EZSimpleState { Inventory = Inventory_Items_t.FishFood, Any = true, Postcondition = new ActionOnHelper() },
				new EZSimpleState { Inventory = Brush, InventoryCount = 2 } };
		});
		Engine.Step();
		Tap(item.gameObject);
		Engine.Run(2.5f);
		Assert.Equal("3", Inv.Inventory[0].Swatch.transform.parent.GetComponentsInChildren<TextMesh>()[0].text);
		Inv.AddToInventory(Inventory_Items_t.FishFood, 1);
		DragSlot(1, new Vector3(3, 0, 0));
		Engine.Run(1f);
		Assert.Equal(0, spot.StateIndex);
		DragSlot(0, new Vector3(3, 0, 0));
		Assert.True(ChapterData.instance.HasState(States_t.Comic_02));
		Assert.Equal(2, spot.StateIndex);
		Assert.Equal(1, Inv.GetInventoryItemCount(Brush));
		Assert.Equal(new[] { 1 }, GameDataSaver.ReadIntArray("_DefaultCh11InvCount"));
		DragSlot(0, new Vector3(3, 0, 0));
		Engine.Run(1f);
		Assert.Equal(1, Inv.GetInventoryItemCount(Brush));
		Assert.Equal(Slots[0].transform.position, Inv.Inventory[0].Swatch.transform.position);
		Assert.Empty(Engine.Errors);
	}

	// The saved stacks come back (a single-unit item held three times too), the chapter's starting items only on the
	// first visit, GiveInventory once per SaveID; RemoveInventory and L06_Remove_Inv take items away, and L06 gives back
	// those it took.
	[Fact]
	public void SavedInventoryStartingItemsGiveAndRemove()
	{
		const Inventory_Items_t Fish = Inventory_Items_t.FishFood, Lab = Inventory_Items_t.lab_obj_00, Pen = Inventory_Items_t.inv_pen;
		GameDataSaver.WriteIntArray("_DefaultCh11Inv", new[] { 1000, 999 });
		GameDataSaver.WriteIntArray("_DefaultCh11InvCount", new[] { 2, 3 });
		PlayerPrefs.SetInt("_DefaultCh11alreadySigned", 1);
		GameObject helper = null;
		Engine.Build(() =>
		{
			Chapter(Brush, Fish, Lab, Pen);
			GameObject.Find("Brush").GetComponent<InventoryItem>().count = 2;
			ChapterData.instance.ExistingInventory = new[] { Fish, Pen };
			helper = Make("helper", Vector3.zero, typeof(GiveInventory), typeof(RemoveInventory), typeof(L06_Remove_Inv));
			helper.GetComponent<GiveInventory>().itemGive = new[] { Lab };
			helper.GetComponent<GiveInventory>().GiveOnStart = true;
			helper.GetComponent<GiveInventory>().SaveID = "give1";
			helper.GetComponent<RemoveInventory>().itemTake = new[] { Lab };
			helper.GetComponent<L06_Remove_Inv>().itemsToRemove = new[] { Fish, Pen };
		});
		Engine.Step();
		Assert.Equal(new[] { Brush, Fish, Pen, Lab }, Inv.Inventory.Select(i => i.ID));
		Assert.Equal(2, Inv.GetInventoryItemCount(Brush));
		Assert.Equal(3, Inv.GetInventoryItemCount(Fish));
		Assert.Equal("3", Slots[1].GetComponentInChildren<TextMesh>().text);
		Assert.Equal(Slots[3].transform.position, Inv.Inventory[3].Swatch.transform.position);
		Assert.Equal(1, GameSave.GetChapterInt("levelled_played"));
		helper.GetComponent<GiveInventory>().Start();
		Assert.Equal(4, Inv.Inventory.Count);

		helper.SendMessage("processRemove");
		helper.SendMessage("RemoveItems");
		Assert.Equal(new[] { Brush }, Inv.Inventory.Select(i => i.ID));
		helper.SendMessage("AddItems");
		Assert.Equal(new[] { Brush, Fish }, Inv.Inventory.Select(i => i.ID));
		Assert.Equal(new[] { 1000, 999 }, GameDataSaver.ReadIntArray("_DefaultCh11Inv"));
		Assert.Empty(Engine.Errors);
	}
}
