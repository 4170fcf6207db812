/*
 * Toggles a cheat mode that tints the answer objects. Turning it on colours hidden-object targets
 * red, SequencePickup ordered items magenta and ScreenToInventory objects green. Turning it off
 * sets all three groups to grey. The state lives in CheatsEnabled, the SpriteText label and the
 * "cheats_enabled" PlayerPrefs key, which Start reads back. The instance property finds the
 * scene's CheatBox and caches it.
 */
using UnityEngine;

public class CheatBox : MonoBehaviour 
{
	public string CheatsOn;
	public string CheatsOff;
	
	public bool CheatsEnabled;
	
	private static CheatBox cheat_Instance = null;
    public static CheatBox instance
    {
        get
        {
            // The scene is searched only while nothing is cached. If no CheatBox exists, the
            // property returns null and logs a warning in the editor.
            if (null == cheat_Instance)
            {
                cheat_Instance = GameObject.FindObjectOfType(typeof(CheatBox)) as CheatBox;
				if (null == cheat_Instance)
				{
					if (Application.isEditor)
					{
						Debug.LogWarning("Could not locate a CheatBox object. You have to have exactly one UIManager in the scene.");
					}
				}   
            }
            return cheat_Instance;
        }
    }
	
	// Use this for initialization
	void Start () 
	{
		// The saved flag sets the label and CheatsEnabled, so Level.Start tints the new level again.
		if (PlayerPrefs.GetInt("cheats_enabled", 0) == 1)
		{
			CheatsEnabled = true;
			GetComponent<SpriteText>().Text = CheatsOn;
		}
		else
		{
			// When the saved flag is unset or 0, CheatsEnabled keeps its inspector value and only
			// the label changes to CheatsOff.
			GetComponent<SpriteText>().Text = CheatsOff;
		}
	}
	
	//showing on colliders glitched a bit, so instead we are just showing them on cheater mode. Cheater mode will tell you the answers.
	public void ShowColliders () 
	{
		// Each call flips the mode, using CheatsEnabled to choose between tinting and greying.
		if (!CheatsEnabled)
		{	
			ScreenToInventory[] items = (GameObject.FindObjectsOfType(typeof(ScreenToInventory)) as ScreenToInventory[]);
			SequencePickup[] sequences = (GameObject.FindObjectsOfType(typeof(SequencePickup)) as SequencePickup[]);
			
			GameObject levelObj = SceneController.instance.GetCurrentLevel();
			// A level without a HiddenObjectGame skips this block, so only sequence and inventory
			// items are tinted.
			if (levelObj.GetComponent<HiddenObjectGame>() != null)
			{
				HiddenObjectGame currentHog = levelObj.GetComponent<HiddenObjectGame>();
				for (int q = 0; q < currentHog.m_hiddenObjs.Count; q++)
				{
					// Targets whose BoxCollider has a zero size are left uncoloured.
					if (currentHog.m_hiddenObjs[q].SceneObj.GetComponent<BoxCollider>().size != Vector3.zero)
					{
						currentHog.m_hiddenObjs[q].SceneObj.renderer.material.color = Color.red;
					}
				}

			}
			
			if (sequences.Length > 0)
			{
				for (int j = 0; j < sequences.Length; j++)
				{
					for (int p = 0; p < sequences[j].OrderedItems.Length; p++)
					{
						sequences[j].OrderedItems[p].renderer.material.color = Color.magenta;
					}
				}
			}
			
			for (int k = 0; k < items.Length; k++)
	        {
				items[k].renderer.material.color = Color.green;
	        }
			
			CheatsEnabled = true;
			GetComponent<SpriteText>().Text = CheatsOn;
			// Saving the flag lets Start restore the label and state after a reload.
			PlayerPrefs.SetInt("cheats_enabled", 1);
		}
		else
		{
			ScreenToInventory[] items = (GameObject.FindObjectsOfType(typeof(ScreenToInventory)) as ScreenToInventory[]);
			SequencePickup[] sequences = (GameObject.FindObjectsOfType(typeof(SequencePickup)) as SequencePickup[]);
			
			GameObject levelObj = SceneController.instance.GetCurrentLevel();
			if (levelObj.GetComponent<HiddenObjectGame>() != null)
			{
				HiddenObjectGame currentHog = levelObj.GetComponent<HiddenObjectGame>();
				for (int q = 0; q < currentHog.m_hiddenObjs.Count; q++)
				{
					if (currentHog.m_hiddenObjs[q].SceneObj.GetComponent<BoxCollider>().size != Vector3.zero)
					{
						// Turning cheats off sets grey rather than restoring each material's
						// earlier colour.
						currentHog.m_hiddenObjs[q].SceneObj.renderer.material.color = Color.gray;
					}
				}
			}
			
			if (sequences.Length > 0)
			{
				for (int j = 0; j < sequences.Length; j++)
				{
					for (int p = 0; p < sequences[j].OrderedItems.Length; p++)
					{
						sequences[j].OrderedItems[p].renderer.material.color = Color.gray;
					}
				}
			}
			
			for (int k = 0; k < items.Length; k++)
	        {
				items[k].renderer.material.color = Color.gray;
	        }	
			
			
	        CheatsEnabled = false;
			GetComponent<SpriteText>().Text = CheatsOff;
			PlayerPrefs.SetInt("cheats_enabled", 0);
		}
	        
	}
}
