using UnityEngine;
using System.Collections;

public class L12_Construction_Site : MonoBehaviour
{	
	//objects
	public GameObject puzzleManager; //Not much going on in here currently, just waits for a hotspot click to run a coroutine.
	//characters
	public Vector3[] nickPos = {}; //This is an array to hold the real position of nick, so it engages the collider properly.
	public GameObject nick;
	//environment
	public Transform[] bushes;//Array of bushes that nick is gonna race to.
	public int[] bushNum;//Array to hold which bush the dude is headed for, and which was is the previous bush.
	public int prevBush = 0;//For future.
	public GameObject[] spotLight;//The spotlight goes back and forth to check if anything is there. spOOOooooky.
	public Transform[] spotLightStartPos;//Start position of the spotlights, for randomness on restart.
	public Transform[] spotLightDestPos;//Destination position of the spotlights.
	//hotspots
	public ShowHide[] bushHotSpots;//Hotspots on each bush.
	public ShowHide[] bushFlash;//Flashing bushes for when you click a bush hotspot.
	public ShowHide[] sewerHatches;//Sewer hatches for the end of the level where nick swaps characters.
	public ShowHide scissorHotSpot;//Hides the scissors hotspot after swapping to Nick.
	public ShowHide giveScissors;//Gives the "give" scissors hotspot after swapping to Nick.
	public ShowHide loadSewer;//Dissolves to the sewer after falling down the Hole.
	public ShowHide sewerHole;//Hides the sewer hole after level completion.
	public ShowHide blackScreen;//Fades out to black after level completion.
	public ShowHide failScreen;//Fades out to black when nick is spotted.
	public CutScene objective;//The objective box pops up to set the stage.
	
	public AnimScript nickAnim;
	
	void Start()
	{
		// A saved value of 1 means the level was already finished, so Nick starts at bush 5
		// instead of bush 0. bushes needs at least six entries.
		if (GameSave.GetChapterInt("constructionSite", 0) == 1) //If the global variable says level is completed, skip objective, position nick where he was, and move camera.
		{
			objective.UpdateObjective(1);//hide objective
			nick.transform.position = bushes[5].position;//after completion move nick to the sewer
            // bushNum[0] is the bush Nick is leaving and bushNum[1] the one he is heading for.
            // Both start at the same bush.
            bushNum = new int[2];
            bushNum[0] = 5;
            bushNum[1] = 5;
            
		}
		else//Else position nick at start
		{
			objective.UpdateObjective(0);//show objective
			nick.transform.position = bushes[0].position;//reset nick position
            bushNum = new int[2];
            bushNum[0] = 0;
            bushNum[1] = 0;

		}
		
		//Spotlights move back and forth through the level so you can't just run across.
		iTween.MoveTo(spotLight[0], iTween.Hash(
			"easetype", "easeInOutQuad",
			"looptype", "pingPong",
			"position", spotLightDestPos[0],
			"time", 4.5f,
			"islocal", true));
		// Each light has a different period, so their sweeps drift apart over time instead of
		// repeating in step.
		iTween.MoveTo(spotLight[1], iTween.Hash(
			"easetype", "easeInOutQuad",
			"looptype", "pingPong",
			"position", spotLightDestPos[1],
			"time", 7f,
			"islocal", true));
		iTween.MoveTo(spotLight[2], iTween.Hash(
			"easetype", "easeInOutQuad",
			"looptype", "pingPong",
			"position", spotLightDestPos[2],
			"time", 8f,
			"islocal", true));
		iTween.MoveTo(spotLight[3], iTween.Hash(
			"easetype", "easeInOutQuad",
			"looptype", "pingPong",
			"position", spotLightDestPos[3],
			"time", 6.5f,
			"islocal", true));
		iTween.MoveTo(spotLight[4], iTween.Hash(
			"easetype", "easeInOutQuad",
			"looptype", "pingPong",
			"position", spotLightDestPos[4],
			"time", 6f,
			"islocal", true));

	}

	//Update() turns nick to face the way he is moving.

	Vector3 dudeLastPos = Vector3.zero; 
	Quaternion dudeTargetRot =  Quaternion.identity ; 
	void Update() 
	{ 	Vector3 dudeCurPos = nick.transform.position; 

		// When Nick has not moved the heading is zero, and the facing is left unchanged.
		Vector3 heading = (dudeCurPos - dudeLastPos).normalized; 

		if(heading == Vector3.up || heading == Vector3.down) //Super hacky solution to fix angle problems when headed straight up and down. Screws up a little though.
			heading = (heading + Vector3.right * 0.01f).normalized;

		if (heading != Vector3.zero) 
		{ 
			float angle = Vector3.Angle(heading, Vector3.up); 

			// The cross product gives a rotation axis, and its sign decides whether he turns
			// clockwise or anticlockwise.
			dudeTargetRot = Quaternion.AngleAxis(angle, -Vector3.Cross(heading, Vector3.up)); 
			
			//Just for removing the unnessesary axis of rotation 
			dudeTargetRot = Quaternion.Euler(new Vector3(0, 0, dudeTargetRot.eulerAngles.z)); 
			
			dudeLastPos = dudeCurPos; 

			nick.transform.rotation = dudeTargetRot; 
		} 
	}
	
	/// <summary>
	/// Called by iTween through oncomplete once the light reaches Nick. It only shows the fail
	/// screen and resets the bush indices. Nick and the lights are moved back in ResetNick.
	/// </summary>
	private void RestartLevel() //Shows the fail screen, restarts to last bush or resets back to the beginning.
	{
		if (GameSave.GetChapterInt("constructionSite", 0) == 1)
		{
			failScreen.Show(true, true);
            bushNum[0] = 5;
            bushNum[1] = 5;
		}
		else
		{
			failScreen.Show(true, true);
            bushNum[0] = 0;
            bushNum[1] = 0;
		}
	}
	
	private void ResetNick()//Puts nick back where he belongs, and restarts the spotlights.
	{
		if (GameSave.GetChapterInt("constructionSite", 0) == 1)
		{
			nick.transform.position = bushes[5].position;
		}
		else
		{
			nick.transform.position = bushes[0].position;
		}
		for (int i = 0; i < spotLight.Length; i++)
		{
			// Reset before the new tweens start so each sweep begins from its start point. The
			// trigger turned off in Spotted is turned back on here.
			spotLight[i].transform.position = spotLightStartPos[i].transform.position;
			spotLight[i].collider.enabled = true;
		}
		iTween.MoveTo(spotLight[0], iTween.Hash(
			"easetype", "easeInOutQuad",
			"looptype", "pingPong",
			"position", spotLightDestPos[0],
			"time", 4.5f,
			"islocal", true));
		iTween.MoveTo(spotLight[1], iTween.Hash(
			"easetype", "easeInOutQuad",
			"looptype", "pingPong",
			"position", spotLightDestPos[1],
			"time", 7f,
			"islocal", true));
		iTween.MoveTo(spotLight[2], iTween.Hash(
			"easetype", "easeInOutQuad",
			"looptype", "pingPong",
			"position", spotLightDestPos[2],
			"time", 8f,
			"islocal", true));
		iTween.MoveTo(spotLight[3], iTween.Hash(
			"easetype", "easeInOutQuad",
			"looptype", "pingPong",
			"position", spotLightDestPos[3],
			"time", 6.5f,
			"islocal", true));
		iTween.MoveTo(spotLight[4], iTween.Hash(
			"easetype", "easeInOutQuad",
			"looptype", "pingPong",
			"position", spotLightDestPos[4],
			"time", 6f,
			"islocal", true));
	}
	
	/// <summary>
	/// The length of the lockout is set by d, and every bush hotspot is hidden for that time.
	/// </summary>
	IEnumerator TesterProofing(float d)//Disables hotspots so player can't spam buttons. Just 1.5 seconds.
	{
		for(int i = 0; i < bushHotSpots.Length; i++)
		{
			bushHotSpots[i].Hide(true, true);
		}
		yield return new WaitForSeconds(d);
		for(int i = 0; i < bushHotSpots.Length; i++)
		{
			bushHotSpots[i].Show(true, true);
		}	
	}
	
	public void BushClick(int curBush)//Function to control what happens when you click on bush hotspots.
	{
		StartCoroutine(TesterProofing(1.5f));
		bushNum[1] = curBush;
		// Started by name so that StopCoroutine by name can stop an earlier AnimateNick, which
		// would otherwise stop the animation early.
		StopCoroutine("AnimateNick");
		StartCoroutine("AnimateNick", 1.4f);
		// bushNum[0] only changes when this move finishes, so a wall hit partway through sends
		// Nick back to the bush he left.
		iTween.MoveTo(nick, iTween.Hash(
			"easetype", "linear",
			"position", bushes[curBush],
			"speed", 180f,
			"islocal", true,
			"oncomplete", "UpdateBushNum",
			"oncompletetarget", puzzleManager));
	}
	
	void UpdateBushNum()//After moving, the current bush is set to the previous bush for future shenanigans.
	{
			bushNum[0] = bushNum[1];
	}
	
	IEnumerator AnimateNick(float d)
	{	
		nickAnim.Play();
		yield return new WaitForSeconds(d);
		nickAnim.StopAndReset();
	}
	
	//When the player gets spotted, the dude moves towards the spotlight and runs the Restart Level function.
	public void Spotted(int s, Collider c)
	{
		StartCoroutine(TesterProofing(1.5f));
		iTween.Stop(nick);
		// Only the light that spotted Nick stops. Its trigger is turned off so it cannot fire
		// again while it closes in.
		iTween.Stop(spotLight[s]);
		spotLight[s].collider.enabled = false;
		iTween.MoveTo(spotLight[s], iTween.Hash(
			"easetype", "easeInOutQuad",
			"position", c.transform.position,
			"time", 1f,
			"islocal", true,
			"oncomplete", "RestartLevel",
			"oncompletetarget", puzzleManager));
	}
	
	//Shoves nick back to his last position to mimic a chain event. It's a little jarring but I did my best with that derp.
	public void NickHitAWall()
	{
		Debug.Log(bushNum[0] + " is the old bush");
		Debug.Log(bushNum[1] + " is the newest bush");
		iTween.Stop(nick);
		StopCoroutine("AnimateNick");
		StartCoroutine("AnimateNick", 1.4f);
		// Moves at half the normal speed.
		iTween.MoveTo(nick, iTween.Hash(
			"easetype", "linear",
			"position", bushes[bushNum[0]],
			"speed", 90f,
			"islocal", true));
	}
	
	public void NickGotScissors()
	{
		giveScissors.Show(true,true);
		scissorHotSpot.Hide(true, true);
	}
	
	IEnumerator FadeToBlack(float d)//Does the funny little animation with nick.
	{
		// Saved first, so later restarts and scene loads place Nick at bush 5 even if the rest of
		// this sequence is cut short.
		GameSave.SetChapterInt("constructionSite", 1);//Sets the variable.
		blackScreen.Show(true, true);
		sewerHole.Hide(true, true);
		yield return new WaitForSeconds(0.12f);
		iTween.Stop(nick);
		iTween.FadeTo(nick, 0f, 0.4f);
		iTween.ScaleTo(nick, new Vector3(20f, 20f, 1f), 0.4f);
		yield return new WaitForSeconds(d);
		sewerHatches[0].Show(true, true);
		sewerHatches[1].Hide(true,true);
		iTween.FadeTo(nick, 1f, 0.1f);
		iTween.ScaleTo(nick, new Vector3(40f, 40f, 1f), 0.4f);
		loadSewer.Show(true, true);
	}
	
	//If Nick fell in the hole, makes him fall down. It's only a very slight "tween" but he's only an 8 pixel blob with feet or something.
	public void NickFellDown()	
	{
		StartCoroutine(FadeToBlack(2f));
	}
}
