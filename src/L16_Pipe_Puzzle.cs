using UnityEngine;
using System.Collections;

/// <summary>
/// Nine pipes, indices 0..8. Every array must hold at least nine entries because CheckWin and
/// FixedUpdate index them directly.
/// </summary>
public class L16_Pipe_Puzzle : MiniGame {
	
	public float[] steamDelays;
	/// <summary>
	/// True while a stop/restart cycle is running for that pipe.
	/// </summary>
	public bool[] steamIsOff;
	/// <summary>
	/// True once the valve is hit. It is never cleared here.
	/// </summary>
	public bool[] steamIsReallyOff;
	public bool[] steamIsSputter;
	public ParticleSystem[] steamParticles;
	public ShowHide[] itsHot;
	public ShowHide[] valveHotSpots;
	public AnimScript[] valveAnims;
	public AnimScript[] needleAnims;
	
	//The lift button almost forgotten
	public ShowHide liftButton;
	
	//Very important, need this for the second parkour puzzle, gotta hurry.
	public L16_Elevator elevatorPuzzle;
	
	//Action on win, a simple string method will do on labs, change to HotSpot if you want something more robust.
	public ActionOnHelper ActionsOnWin;
	
	public int touchingHotThings;
	
	//There is no time! It's time to skip!
	public void Skip() {
		for( int i = 0; i < steamIsOff.Length; ++i ){
			steamIsOff[i] = true;
			steamIsReallyOff[i] = true;
		}
		for( int i = 0; i < steamParticles.Length; ++i ){
            // The same index is passed for steam, needle, hotspot and delay, so all these arrays
            // line up per pipe. Since steamIsReallyOff is already set, each cycle fades out and
            // stays stopped.
            StartCoroutine( StopForASec( i, i, i, i ) );
		}

		GameSave.SetChapterInt( "pipesDone", 1 );
		liftButton.Show( true, true );
  		ActionsOnWin.RunAction( this.gameObject, null);  
		MiniGame_Win();
    }
	
	//NO TIME! NO WIN!
	public void Win(){
		ActionsOnWin.RunAction( this.gameObject, null);  
		MiniGame_Win();
	} 

	//A little delay for the game to start.
    IEnumerator HoldOn( float d ) {
        yield return new WaitForSeconds( d );
        MiniGame_Initialize( this.gameObject );
    }

    void Start() {
        // -1 is returned when the key was never saved, so the game starts only if the pipes aren't
        // done.
        if( GameSave.GetChapterInt( "pipesDone", -1 ) == -1 ) {
            StartCoroutine( HoldOn( 0.15f ) );
        }
		
		//Set the parkour puzzle to start at round 0
		elevatorPuzzle.round = 0;
    }

	//Sputter is a yield, wait maybe?
	IEnumerator Sputter( float delay ){
		yield return new WaitForSeconds(delay);
	}
	
	//Stop steam sputtering coroutine
	IEnumerator StopForASec( int delay, int steam, int needle, int hotSpot ){
		
		//Lerp for the particles, that's also a yield by the way.
		float dx = 0.0f;
        // dx grows by deltaTime / 2, so the fade from 15 to 0 takes about two seconds.
        while (dx < 1.0f) {
            dx += Time.deltaTime/2f;
            steamParticles[steam].emissionRate = Mathf.Lerp(15, 0, dx);
            yield return new WaitForSeconds(0);
        }
		
		steamParticles[steam].Stop();
		needleAnims[needle].Pause();
		// The valve can only be hit during this quiet window of steamDelays[delay] seconds.
		valveHotSpots[hotSpot].Show( true, true );
		yield return new WaitForSeconds(steamDelays[delay]);
		valveHotSpots[hotSpot].Hide( true, true );
		
		//Until this thing is hit, this steam pipe stays off.
		if(!steamIsReallyOff[steam]){
							
			//Reverse Lerp
			dx = 0.0f;
			needleAnims[needle].Play();
			while (dx < 1.0f) {
            	dx += Time.deltaTime/2f;
            	steamParticles[steam].emissionRate = Mathf.Lerp(0, 15, dx);
            	yield return new WaitForSeconds(0);
       		}
			
			steamParticles[steam].Play();
			// The steam runs for three times the quiet delay. Only then is steamIsOff cleared, so
			// FixedUpdate starts the next cycle. A delay of 2 gives 6 seconds.
			yield return new WaitForSeconds(steamDelays[delay]*3);
			
			//I'm gunning for less problems!
			steamIsOff[steam] = false;
				
		}
		else{
			steamParticles[steam].Stop();
			needleAnims[needle].Pause();
		}
	}
	
	IEnumerator RemoveItsHot( int h ) {
        yield return new WaitForSeconds( 4.1f );
        itsHot[h].Hide( true, true );
    }
	
	public void ValveHit(int s){
		// Closing is permanent, so any running cycle takes the else branch and stays stopped.
		steamIsReallyOff[s] = true;
		valveAnims[s].Play();
		steamParticles[s].Stop();
        StartCoroutine( RemoveItsHot( s ) );
		CheckWin();
	}

	void CheckWin(){
		if(steamIsReallyOff[0] && 
		steamIsReallyOff[1] &&
		steamIsReallyOff[2] &&
		steamIsReallyOff[3] &&
		steamIsReallyOff[4] &&
		steamIsReallyOff[5] &&
		steamIsReallyOff[6] &&
		steamIsReallyOff[7] &&
		steamIsReallyOff[8]){
			Debug.Log("Yup, you're a winner.");
			Win();
			
			GameSave.SetChapterInt( "pipesDone", 1 );
			liftButton.Show( true, true );
			
		}
	}
	
	//Awww, that hurts. Add another time you've done that.
	public void TouchHotThing(){
		++touchingHotThings;
		
		Debug.Log ("You burnt yourself!!" + touchingHotThings );
		
		// Once the count reaches 10, every further touch submits the achievement again.
		if( touchingHotThings >= 10 && AchievementManager.instance != null ) {
			AchievementManager.instance.SubmitAchievement( ( int )Achievements.Ouch );
		}
	}

    /// <summary>
    /// steamIsOff is set before the coroutines start, so each pipe has at most one cycle running.
    /// Closed pipes never start one.
    /// </summary>
    void FixedUpdate() {
		
		//Each steam pipe has a delay that's set in this public list. Celebrate the smallest things in life...
		if(!steamIsOff[0] && !steamIsReallyOff[0]){
			Debug.Log("steam pipe 1 turning off");
			steamIsOff[0] = true;
            StartCoroutine( RemoveItsHot( 0 ) );
			StartCoroutine(StopForASec(0, 0, 0, 0));
		}
		if(!steamIsOff[1] && !steamIsReallyOff[1]){
			Debug.Log("steam pipe 8 turning off");
			steamIsOff[1] = true;
            StartCoroutine( RemoveItsHot( 1 ) );
			StartCoroutine(StopForASec(1, 1, 1, 1));
		}
		if(!steamIsOff[2] && !steamIsReallyOff[2]){
      		Debug.Log("steam pipe 2 turning off");
      		steamIsOff[2] = true;
            StartCoroutine( RemoveItsHot( 2 ) );
			StartCoroutine(StopForASec(2, 2, 2, 2));
		}
		if(!steamIsOff[3] && !steamIsReallyOff[3]){
      		Debug.Log("steam pipe 3 turning off");
      		steamIsOff[3] = true;
            StartCoroutine( RemoveItsHot( 3 ) );
			StartCoroutine(StopForASec(3, 3, 3, 3));
		}
		if(!steamIsOff[4] && !steamIsReallyOff[4]){
      		Debug.Log("steam pipe 4 turning off");
      		steamIsOff[4] = true;
           	StartCoroutine( RemoveItsHot( 4 ) );
			StartCoroutine(StopForASec(4, 4, 4, 4));
		}
		if(!steamIsOff[5] && !steamIsReallyOff[5]){
      		Debug.Log("steam pipe 5 turning off");
      		steamIsOff[5] = true;
           	StartCoroutine( RemoveItsHot( 5 ) );
			StartCoroutine(StopForASec(5, 5, 5, 5));
		}
		if(!steamIsOff[6] && !steamIsReallyOff[6]){
      		Debug.Log("steam pipe 6 turning off");
      		steamIsOff[6] = true;
           	StartCoroutine( RemoveItsHot( 6 ) );
			StartCoroutine(StopForASec(6, 6, 6, 6));
		}
		if(!steamIsOff[7] && !steamIsReallyOff[7]){
      		Debug.Log("steam pipe 7 turning off");
      		steamIsOff[7] = true;
          	StartCoroutine( RemoveItsHot( 7 ) );
			StartCoroutine(StopForASec(7, 7, 7, 7));
		}
		if(!steamIsOff[8] && !steamIsReallyOff[8]){
			Debug.Log("steam pipe 9 turning off");
			steamIsOff[8] = true;
            StartCoroutine( RemoveItsHot( 8 ) );
			StartCoroutine(StopForASec(8, 8, 8, 8));
		}
  }
}
