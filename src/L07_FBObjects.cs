using UnityEngine;

public class L07_FBObjects : HotSpot
{
	public L07_Flashback theGame;
		
	// Use this for initialization
	void Start () 
	{
		
	}
	
	// Update is called once per frame
	void Update () 
	{
	
	}

	protected override bool ClickActionSubclass(ref POINTER_INFO ptr) 
    {    
        // Drags are passed on unhandled; any other event is consumed even when the enabled
        // conditions fail.
        if(ptr.evt != POINTER_INFO.INPUT_EVENT.DRAG)
        {
			Precondition failed = null;
			if(EnabledWhen.CheckConditions(ref failed))
			{
				theGame.Click(this, ref ptr);	
			}
			
			return true;
		}
		
		return(false);
			
	}
}
