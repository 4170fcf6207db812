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
}
