using UnityEngine;

public class LevelHints : MonoBehaviour {
	public Scene_Items_t[] HintItemOrder;

	private ParticleSystem particle;
	public ParticleSystem pClone;
	private ShowParticleHelper m_particle;

	public Hint[] DefaultHints;

	private GameObject hintButton;
	
	// Use this for initialization
	void Start () {
		particle = InventoryController.instance.HintParticle;
		hintButton = GameObject.Find ("HintButton");
	}
	
	// Update is called once per frame
	void Update () {
		if(m_particle != null)
		{
			if(m_particle.Update ())
				m_particle = null;
		}
		// The clone is destroyed once its particles finish, and only then is the hint button
		// clickable again, so a second hint cannot start while one is playing.
		if(pClone != null && !pClone.IsAlive())
		{
			DestroyImmediate(pClone.gameObject);
			if(hintButton != null)
			{
				hintButton.GetComponent<BoxCollider> ().enabled = true;
			}

		}
	}

	public int lastGlint = -1;
	System.Random rnd = new System.Random();

	public void ShowGlint()
	{
	}

	public void ShowHint()
	{
		InventoryController.instance.HideInventory ();
		
		// Hard mode shows no hints at all; the call only hides the inventory.
		if(GameSave.GamePlayMode != GameMode.HardMode)
		{
			Debug.Log("Showing Hints for Level " + gameObject.name);
			
			//Check if this level has a custom HoverToShow Hint
			FocusHints[] focusHints = gameObject.GetComponentsInChildren<FocusHints> ();
			// A showing focus hint takes priority over every 3D hint and ends the call.
			foreach (FocusHints f in focusHints)
			{
				if(f.IsShowing ())
				{
					f.ShowHint(this);
					return;
				}
			}
			
			// Check if this Level has a custom 3D Hint in this level
			Hint[] customHints = gameObject.GetComponentsInChildren<Hint> ();
			Debug.Log (customHints.Length);
			if(customHints.Length > 0)
				Debug.Log (customHints[0]);
			
			// Remove Hints that are a child of a FocusHint
			for(int i = 0; i < customHints.Length; i++)
			{
				foreach (FocusHints f2 in focusHints)
				{
					if(customHints[i] != null && Utils.IsParent(f2.gameObject, customHints[i].gameObject))
					{
						customHints[i] = null;
					}
				}
			}
			
			// Look Thru this levels custom Hints in order of hint controller
			foreach(Scene_Items_t item in HintItemOrder)
			{
				if(item == Scene_Items_t.NONE)
					continue;
				
				foreach(Hint h in customHints)
				{
					if(h != null && h.scene_item == item && h.IsHintActive())
					{
						// Display an effect at the hint spot and remove hint button
						if(particle != null)
						{
							pClone = GameObject.Instantiate(particle) as ParticleSystem;
						
							// 3D
							Vector3 particlePos = new Vector3(h.gameObject.transform.position.x, h.gameObject.transform.position.y, h.gameObject.transform.position.z-100);
							pClone.transform.position = particlePos;
							pClone.Play ();
						}
						if(hintButton != null)
						{
							hintButton.GetComponent<BoxCollider> ().enabled = false;
						}
						HintButton.instance.RemoveHint();
						Camera.main.GetComponent<CameraControls>().ResetToPos( h.transform.position );
						AchievementManager.instance.UpdateHints();
						// Returning here means one call shows at most one hint.
						return;
					}
				}
			}
		}
	}
}

public class showGlow : MonoBehaviour
{
	public void ShowGlow()
	{
		HintButton.instance.glow.Show(true, true);
	}
	public void HideGlow()
	{
		HintButton.instance.glow.Hide(true, true);
	}
}

public class InputBlocker : MonoBehaviour
{
	public void BlockAllInput()
	{
		UIManager.instance.blockInput = true;
	}
	public void AllowAllInput()
	{
		UIManager.instance.blockInput = false;
	}
}
