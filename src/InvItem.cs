/*
 * Wraps an inventory entry's on-screen swatch and an optional found/needed counter object,
 * together with its item id, a held count and the number needed. The Count setter is the one place
 * the counter's TextMesh text is refreshed, so the shown and stored counts change together.
 * SetPosition and DestroyObjs act on both objects in step and skip either one when it is null.
 */
using UnityEngine;

public class InvItem 
{
	private GameObject m_guiSwatch;
	private GameObject m_foundNeededCounter;
	private Inventory_Items_t m_id;
	private int m_count;
	private int m_needed;
	
	public InvItem(GameObject swatch, GameObject foundNeededCounter, Inventory_Items_t id, int numNeeded)
	{
		m_foundNeededCounter = foundNeededCounter;
		m_guiSwatch = swatch;
		m_id = id;
		m_needed = numNeeded;
		// Set through the property after the counter is stored, so the change from the default
		// zero to one writes "1" into the counter text.
		Count = 1;
	}
	
	public void SetPosition( Vector3 newPos, GameObject scrollPosition )
	{
		if ( m_guiSwatch != null )
		{
			m_guiSwatch.transform.position = newPos;
			m_guiSwatch.transform.parent   = scrollPosition.transform;
		}

		if ( m_foundNeededCounter != null )
		{
			Vector3 newCounterPos = newPos;
			// Keeps the counter's own depth, so only x and y follow the swatch.
			newCounterPos.z = m_foundNeededCounter.transform.position.z;
			m_foundNeededCounter.transform.position = newCounterPos;
			m_foundNeededCounter.transform.parent   = scrollPosition.transform;
		}
	}
	
	public void DestroyObjs()
	{
		if ( m_guiSwatch != null )
		{
			GameObject.Destroy( m_guiSwatch );
		}
		
		if ( m_foundNeededCounter != null )
		{
			GameObject.Destroy( m_foundNeededCounter );
		}
		
		// Nulled so that later SetPosition or DestroyObjs calls skip the destroyed objects.
		m_guiSwatch           = null;
		m_foundNeededCounter  = null;
	}
	
	public void RenderEnable( bool bRender )
	{
		m_guiSwatch.renderer.enabled = bRender;
		
		if ( m_foundNeededCounter != null )
		{
			m_foundNeededCounter.renderer.enabled = bRender;	
		}
	}
	
	public GameObject Swatch
	{
		get{ return m_guiSwatch; }
	}
	
	public InventoryItem InventoryItem
	{
		get{ return m_guiSwatch.GetComponent<InventoryItem>(); }
	}
	
	public GameObject DraggerObj
	{
		get{ return m_guiSwatch; }
	}
	
	public Inventory_Items_t ID
	{
		get{ return m_id; }
	}
	
	public int Count
	{
		get { return m_count; }
		set
		{
			// Text is rewritten only on a real change; assigning the current count does nothing.
			if ( value != m_count )
			{
				m_count = value;
				
				if ( m_foundNeededCounter )
				{
					TextMesh mesh = m_foundNeededCounter.GetComponentInChildren<TextMesh>();
					mesh.text = string.Format("{0}", m_count );
				}	
			}
		}			
	}
	
	public int NumNeeded
	{
		get { return m_needed; }	
	}
}
