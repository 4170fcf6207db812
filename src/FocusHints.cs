/*
 * Shows one focus hint among this object's child Hint components. ShowHint walks HintItemOrder as
 * a priority list. For the first item whose matching child hint reports itself active, it plays a
 * copy of the inventory's hint particle at that hint, shows the hint's text and stops. If no item
 * matches, it only logs.
 */
using UnityEngine;

public class FocusHints : MonoBehaviour
{
	public Scene_Items_t[] HintItemOrder;
	public ParticleSystem particle;
	public ParticleSystem pClone;

	void Start()
	{
		particle=InventoryController.instance.HintParticle;
	}

	void Update()
	{
	}

	public bool IsShowing()
	{
		return gameObject.GetComponent<ShowHide>().Visible;
	}

	public void ShowHint(LevelHints level)
	{
		Debug.Log("FocusHint Show Hints "+gameObject.name);
		Hint[] hints=GetComponentsInChildren<Hint>();
		foreach (Scene_Items_t item in HintItemOrder)
		{
			// An item of NONE is treated as an empty slot and skipped.
			if (item!=Scene_Items_t.NONE)
			{
				foreach (Hint hint in hints)
				{
					if (hint.scene_item==item && hint.IsHintActive())
					{
						if (particle!=null)
						{
							pClone=Instantiate(particle) as ParticleSystem;
						}
						Vector3 hintPos=hint.gameObject.transform.position;
						hintPos.z=hintPos.z - 30f;
						pClone.transform.position=hintPos;
						Debug.Log(hint.gameObject.transform.localPosition);
						pClone.Play();
						Debug.Log("FocusHint "+hint.name+" "+item);
						hint.ShowHintText();
						return;
					}
				}
			}
		}
		Debug.Log("FocusHint Show Global String");
	}
}
