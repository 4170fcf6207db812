/*
 * Moves a found object's sprite from its scene spot to its label in the text list, optionally
 * fading out a second object and placing a particle effect. HiddenObjectGame creates one per
 * click, calls OnUpdate once at once and then every frame from its Update. When the fade ends, the
 * particle's emission is stopped. When the base Animate reports completion, OnUpdate calls the
 * game's InventoryAnimationDone and returns true so the caller drops it.
 */
using UnityEngine;

public class AnimateToHOInventory : AnimateFromTo
{
	private HiddenObjectGame m_cntrl;
	
	private FadeOut m_itemToInventoryFader = null;
	
	private HiddenObjectItem m_item;
	public GameObject particle;
	public bool Stopped = false;

	public AnimateToHOInventory(
		HiddenObjectGame cntrl,
		HiddenObjectItem theItem,
		GameObject obj, 
		GameObject fadeObj, 
		GameObject particleObj,
		Vector3 from, 
		Vector3 to, 
		Vector3 particlePosition,
		float delay, 
		float duration, 
		bool bFadeOutObj, 
		float xOffset ) : base(obj, from, to, delay, duration, xOffset)
	{
		m_item = theItem;
		m_cntrl = cntrl;
		from.x -= xOffset;
		
		Debug.Log("AnimateToInventory" + m_from + " To " + m_to);
		
		// A fader is built only when fading is asked for and fadeObj has a renderer; otherwise
		// OnUpdate goes straight to Animate and the particle keeps emitting until the game
		// destroys it.
		if(bFadeOutObj && (fadeObj != null && fadeObj.renderer != null))
		{
			m_itemToInventoryFader = new FadeOut(fadeObj, delay, true, false, null, -1 );
		}
		
		if(particleObj != null)
		{
			particle = particleObj;
			particleObj.transform.position = particlePosition;
		}
	}
	
	public HiddenObjectItem Item {	get { return m_item; }		}
	
	
	public bool OnUpdate()
	{
		if(m_itemToInventoryFader != null)
		{		
			if(m_itemToInventoryFader.Update())
			{
				// Cleared so a finished fader is not advanced again and the particle is stopped
				// once; handles both the legacy ParticleEmitter and ParticleSystem.
				m_itemToInventoryFader = null;
				if(particle != null)
				{
					if(particle.GetComponent<ParticleEmitter>())
					{
						particle.GetComponent<ParticleEmitter>().emit = false;
					}
					else if(particle.GetComponent<ParticleSystem>())
					{
						particle.GetComponent<ParticleSystem>().Stop();
					}
				}
			}
		}
		if(Animate())
		{
			m_cntrl.InventoryAnimationDone(this, m_item);
			return true;
		}
		return false;
	}

};
