using UnityEngine;

/// <summary>
/// One drag of an inventory swatch out of the bar. The swatch follows the pointer in the UI
/// camera's world at depth worldZ; the same screen point seen through the main camera is the drop
/// point, tested against the current level's hotspots.
/// </summary>
public class DragFromInventory
{
	private InvItem m_item;
	private int m_slotIndex;
	private Vector3 m_startVector;
	private float m_xOffset;
	private float m_worldZ;
	private Camera m_mainCam;
	private Camera m_uiCam;
	private HotSpot[] m_hotSpots;
	private FadeOutIn m_pulse = null;
	private bool m_bMoved = false;
	private Vector3 m_dropPos;

	public DragFromInventory(InvItem item, int slotIndex, float xOffset, float worldZ, Camera mainCam, Camera uiCam)
	{
		m_item = item;
		m_slotIndex = slotIndex;
		m_xOffset = xOffset;
		m_worldZ = worldZ;
		m_mainCam = mainCam;
		m_uiCam = uiCam;
		m_startVector = item.DraggerObj.transform.position;
		// Collected once, as Dragger does, from the level being played.
		GameObject level = SceneController.instance != null ? SceneController.instance.GetCurrentLevel() : null;
		m_hotSpots = level != null ? level.GetComponentsInChildren<HotSpot>() : new HotSpot[0];
	}

	public InvItem Item
	{
		get { return m_item; }
	}

	public Vector3 StartVector
	{
		get { return m_startVector; }
	}

	public int InventorySlotIndex
	{
		get { return m_slotIndex; }
	}

	/// <summary>
	/// Moves the swatch to the pointer, lifted xOffset pixels as Dragger does so the finger does
	/// not hide it, and pulses it while it is over a hotspot that wants it.
	/// </summary>
	public void Update(ref POINTER_INFO ptr)
	{
		Vector3 screen = ptr.devicePos;
		screen.y += m_xOffset;
		screen.z = m_worldZ;
		m_item.DraggerObj.transform.position = m_uiCam.ScreenToWorldPoint(screen);
		m_dropPos = m_mainCam.ScreenToWorldPoint(screen);
		m_bMoved = true;

		HotSpot over = HitTest();
		if (over != null && over.HitTestWantsInventory(m_item.ID))
		{
			if (m_pulse == null)
			{
				m_pulse = new FadeOutIn(m_item.DraggerObj, 0.6f, 0.6f, 0.5f);
			}
			m_pulse.SetLoop(true);
		}
		else if (m_pulse != null)
		{
			m_pulse.SetLoop(false);
		}
	}

	public void Update()
	{
		if (m_pulse != null && m_pulse.Update())
		{
			m_pulse = null;
		}
	}

	/// <summary>
	/// Drops on the hotspot under the drop point and returns how many units it used; 0 when the
	/// swatch never moved, hit nothing, or the hotspot refused it.
	/// </summary>
	public int MouseUp()
	{
		if (m_pulse != null)
		{
			m_pulse.KillFade();
			m_pulse = null;
		}
		HotSpot target = HitTest();
		if (target == null)
		{
			return 0;
		}
		return target.OnDropInventoryItem(m_item.ID);
	}

	// A hotspot that wants the item wins, else the nearest one hit (InventoryItem.HitTest).
	HotSpot HitTest()
	{
		if (!m_bMoved)
		{
			return null;
		}
		return m_item.InventoryItem.HitTest(ref m_dropPos, m_hotSpots);
	}
}
