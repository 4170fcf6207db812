using UnityEngine;

/// <summary>
/// Every numeral pair must be matched by all hands at once, one pair at a time.
/// </summary>
public class L17_Bomb_Clock : MiniGame {
	
	//0 - 11 are numbers from 12 to 1 o'clock respectively.
	//0 - 11 are roman numerals from I to XII respectively; I to XII.
	public GameObject[] numerals;
	public GameObject[] romanNumerals;
	
	public GameObject glow;
	
	//Hands
	public GameObject[] hands;
	
	//The action that happens when this puzzle is completed
	public ActionOnHelper winCondition;
	
	//If you figure out the right order of the things that need to be done, this dumb counter goes to zero.
	private int numeralCount;
	
	void BeginGame() {
		// Each completed pair lowers this count. Reaching zero wins.
		numeralCount = numerals.Length;
		MiniGame_Initialize( this.gameObject );
	}
	
	public void Skip() {
		MiniGame_Win();
		
		//Init an action on this minigame win
		winCondition.RunAction(this.gameObject, null);
	}
	
	void CheckHands() {
		
		// A hand touching no numeral keeps -1.
		int[] handIs = new int[ hands.Length ];
		
		// These flags are shared across all hands: some hand touched a numeral, some hand a roman
		// numeral. Each hand records the first hit of each set it touches.
		bool numeralTouched = false;
		bool romanTouched = false;
		
		//What hands are colliding and find out which place they're indicating
		for( int h = 0; h < hands.Length; h++ ) {
			
			handIs[ h ] = -1;
			bool handOnNumeral = false;
			bool handOnRoman = false;
			
			//For normal numbers
			for( int n = 0; n < numerals.Length; n++ ) {
				
				if( numerals[ n ] != null) {
					if( numerals[ n ].collider.bounds.Intersects( hands[ h ].collider.bounds ) && !handOnNumeral ) {
						handIs[ h ] = n;
						numeralTouched = handOnNumeral = true;
					}
				}
			}
			
			//For roman numerals
			for( int n = 0; n < romanNumerals.Length; n++ ) {
				
				if( romanNumerals[ n ] != null) {
					if( romanNumerals[ n ].collider.bounds.Intersects( hands[ h ].collider.bounds ) && !handOnRoman ) {
						handIs[ h ] = n;
						romanTouched = handOnRoman = true;
					}
				}
			}
		}
		
		//Break if something doesn't match
		if( !numeralTouched || !romanTouched ) {
			return;
		}
		
		//See if all the colliding things match
		int valueCheck = handIs[ 0 ];
		
		if( valueCheck == -1 ) {
			return;
		}
		
		for( int h = 0; h < handIs.Length; h++ ) {
			if( handIs[ h ] != valueCheck ) {
				return;
			}
		}
		
		// Colliders are disabled and glows spawn 10 units back on z at both numerals.
		numerals[ valueCheck ].collider.enabled = false;
		GameObject glowIns = Instantiate( glow, numerals[ valueCheck ].transform.position - Vector3.forward * 10, Quaternion.identity ) as GameObject;
		glowIns.transform.parent = glow.transform.parent;
		glowIns.transform.localScale = glow.transform.localScale;

		romanNumerals[ valueCheck ].collider.enabled = false;
		glowIns = Instantiate( glow, romanNumerals[ valueCheck ].transform.position - Vector3.forward * 10, Quaternion.identity ) as GameObject;
		glowIns.transform.parent = glow.transform.parent;
		glowIns.transform.localScale = glow.transform.localScale;

		numeralCount--;
			
		if( numeralCount == 0 ) {
			MiniGame_Win();
			
			//Init an action on this minigame win
			winCondition.RunAction(this.gameObject, null);
			
		}else {
			// A matched pair is destroyed except on the final match. Destroyed slots then compare
			// equal to null and are skipped above.
			DestroyImmediate( romanNumerals[ valueCheck ].gameObject );
			DestroyImmediate( numerals[ valueCheck ].gameObject );
			DestroyImmediate( romanNumerals[ valueCheck ] );
			DestroyImmediate( numerals[ valueCheck ] );
		}
	}
}
