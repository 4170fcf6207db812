/*
 * Gates a sequence behind a purchase on free builds. Start points the purchase button at the
 * method named MakePurchase on a MonoBehaviour of VersionManager. Then, if the SequencePickup on
 * this object reports the game won, CheckPurchase either shows the paywall or starts the sequence.
 */
using UnityEngine;

public class FreemiumCheck : MonoBehaviour 
{
	public ShowHide PayWall;
	public HotSpot PurchaseButton;
	public HotSpot ActivatePreviousButton;
	public Talk_Bubble_Sequences theSequence;
	
	// Use this for initialization
	void Start () 
	{
        PurchaseButton.ActionsOnClick.reflectTo = VersionManager.instance.GetComponent<MonoBehaviour>();
        PurchaseButton.ActionsOnClick.methodName = "MakePurchase";
        if( GetComponent<SequencePickup>().GameWon)
        {
            CheckPurchase();
        }
	}
	
	public void CheckPurchase() 
	{
        if(VersionManager.instance.CurrentPlatform == Platform_t.Amazon_Free ||
	      VersionManager.instance.CurrentPlatform == Platform_t.Google_Free || 
		  VersionManager.instance.CurrentPlatform == Platform_t.iPad_Free || 
		  VersionManager.instance.CurrentPlatform == Platform_t.iPhone_Free || 
		  VersionManager.instance.CurrentPlatform == Platform_t.Nook_Free)
        {
            // An unlock value of 0, which is also the default when the key was never saved, means
            // the game has not been bought.
            if( PlayerPrefs.GetInt("GAMEUNLOCKED", 0) == 0)
            {
                PayWall.Show(true, true);
            }
            else
            {
                theSequence.letItBegin();
            }
        }
        else
        {
            theSequence.letItBegin();
        }
	}
}
