/*
 * Time-based movement for inventory items. AnimateFromTo moves an object linearly between two
 * points after a delay and reports completion through repeated Animate calls, one per frame.
 * AnimateToInventory builds on it: it can fade another object and hold a particle object at the
 * start point, and it ticks all of these from OnUpdate. When the move finishes it notifies the
 * inventory controller once. If a particle object exists, it destroys that object ten seconds
 * later and returns true.
 */
using UnityEngine;

public class AnimateFromTo
{
	protected  Vector3            m_from;
	protected  Vector3            m_to;
	public     GameObject         m_obj;
	private    float              m_timeStart = 0f;
	private    float              m_duration  = 0f;
	private    bool               m_bAnimatedFinalPosition = false;
	
	
	/// <summary>
	/// The start time is absolute game time, so motion begins delay seconds after construction;
	/// xOffset shifts only the start point left along x.
	/// </summary>
	public AnimateFromTo( GameObject obj, Vector3 from, Vector3 to, float delay, float duration, float xOffset )
	{
		m_from           = from;
		m_from.x        -= xOffset;
		m_obj            = obj;
		m_to             = to;
		m_timeStart      = Time.time + delay;
		m_duration       = duration;
	}
	
	public GameObject gameObject
	{
		get{ return m_obj; }	
	}
	
	public bool Animate()
	{
		float fPercent = 0f;
		bool  bDone    = false;
		bool  bStarted = false;
		
		if ( Time.time >= m_timeStart )
		{
			// With a start of 2, a duration of 0.5 and a time of 2.25, this gives 0.5, the halfway
			// point.
			fPercent     = (Time.time - m_timeStart) / m_duration;
			bStarted     = true;
		}
		
		// The first frame past the end is clamped to exactly 1, so the object lands on the target
		// before completion is reported.
		if ( fPercent >= 1f && m_bAnimatedFinalPosition == false )
		{
			fPercent = 1f;
		}
		
		if ( bStarted == false )
		{
			return bDone;
		}
		
		if ( fPercent <= 1f )
		{
			Vector3 thePos;
			thePos = new Vector3();
			thePos.x = m_from.x + fPercent * ( m_to.x - m_from.x );
			thePos.y = m_from.y + fPercent * ( m_to.y - m_from.y );
			thePos.z = m_from.z + fPercent * ( m_to.z - m_from.z );
			
			m_obj.transform.position = thePos;
			
			if ( fPercent == 1f )
			{
				// The next call, with fPercent above 1, then reports done, one frame after the
				// final position is set.
				m_bAnimatedFinalPosition = true;
			}
		}
		else if ( m_bAnimatedFinalPosition == true )
		{
			bDone = true;
		}
		
		return bDone;
	}
}

public class AnimateToInventory : AnimateFromTo
{
	InventoryController  m_cntrl;
	FadeOut              m_itemToInventoryFader = null;
	AnimateFromTo        m_particleAnim         = null;
	Inventory_Items_t    m_invItem;
	InvItem              m_item;
	public int           m_count;
	bool                 m_bTurningOff        = false;
	float                m_doneTime           = 0f;
	private int          m_retSlot            = -1;

	public AnimateToInventory( InventoryController cntrl, InvItem theItem, GameObject obj, GameObject fadeObj, GameObject particleObj, Inventory_Items_t invItem, Vector3 from, Vector3 to,
		                       float delay, float duration, int returnToSlot, bool bFadeOutObj, float xOffset, int count ) : base( obj, from, to, delay, duration, xOffset )
	{
		m_count           = count;
		m_item            = theItem;
		m_retSlot         = returnToSlot;
		m_cntrl           = cntrl;
		m_invItem         = invItem;
		// Shifts the local copy the same way the base shifted its own, so the particle starts at
		// the offset start point.
		from.x           -= xOffset;
		
		if ( bFadeOutObj && fadeObj != null && fadeObj.renderer != null )
		{
			m_itemToInventoryFader = new FadeOut( fadeObj, delay, true, false, null, -1 );	
		}
		
		if ( particleObj != null )
		{
			particleObj.transform.position = from;
			// The target equals the start, so the particle animation holds the object in place
			// rather than moving it.
			to = from;
			
			m_particleAnim = new AnimateFromTo( particleObj, from, to, delay, duration, 0f );
		}
	}
	
	public int InventoryItemCount
	{
		get{ return m_count; }
	}
	
	public InvItem InventoryItem
	{
		get{ return m_item; }
	}
	
	public bool OnUpdate()
	{
		// After completion, calls return false until m_doneTime passes; then the particle object
		// is destroyed and true is returned.
		if ( m_bTurningOff )
		{
			if ( Time.time > m_doneTime && m_particleAnim != null )
			{
				GameObject.Destroy( m_particleAnim.m_obj );
				m_particleAnim = null;
				
				return true;
			}
			return false;
		}
		
		if ( m_itemToInventoryFader != null )
		{
			if ( m_itemToInventoryFader.Update() )
			{
				m_itemToInventoryFader = null;
			}
		}
		
		if ( m_particleAnim != null )
		{
			m_particleAnim.Animate();
		}
		 
		if ( Animate() )
		{
			// The controller is told only once, because m_bTurningOff sends later calls to the
			// branch above.
			m_cntrl.InventoryAnimationDone( this, m_obj, m_invItem, m_retSlot );
			m_bTurningOff = true;
			// Ten-second wait before the particle object is destroyed.
			m_doneTime    = Time.time + 10f;
		}
		
		return false;
	}
	
	public void loadTitle()
	{
		Application.LoadLevel( "Title" );
	}
}
