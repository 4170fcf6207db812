using UnityEngine;

public class PrincessPuzzleHandles : MonoBehaviour 
{
	// To be used for referencing
	public PrincessPuzzle GameController;
	
	// Handles or "Triggers" for the Rotators
	public Rotator[] Pictures;
	
	// The trigger to activate rotation of the pictures
	public HotSpot RotateTrigger;
	
	// Which step we are at
	public int ItemStep;	
	
	// Desired rotation step to achieve
	public int ButtonSteps;	
	
	public AudioClip TriggerSound;
	
	// Is one of the rotators rotating
	private bool bRotating;
	
	// Current rotator that is rotating
	private int CurrentRotator;
	
	// Use this for initialization
	void Start () 
	{
		
	}
	
	// Update is called once per frame
	void Update () 
	{
		// If the a rotator is rotating, check to see when it's done. If done, set the bool to false.		
		if (bRotating)
		{
			// Only the rotator named by CurrentRotator is watched; the others rotating in the same
			// step are assumed to finish together.
			if (Pictures[CurrentRotator].IsRotating())
			{
				return;
			}
			else
			{				
				// Re-enables the trigger with a unit-size collider, not its authored size.
				RotateTrigger.GetComponent<BoxCollider>().size = new Vector3(1, 1, 1);
				
				// Turns the handle back to rotation 0 over a quarter second.
				gameObject.GetComponent<Rotator>().RotateToTime(0, .25f, true);				
				
				bRotating = false;
				CurrentRotator = 0;
				// Checked after every rotation, once its motion ends.
				GameController.CheckWin();
			}
		}
	}
	
	private void HandleRotation()
	{		
		// If the current step is one more than the max step
		// Set the step back to something manageable
		if (ItemStep >= ButtonSteps)
		{
			ItemStep = 0;
		}
		
		// Each trigger has a set of rotators, passed in the Pictures array.
		//
		// Increment the step as you go to pass each of the relevant states			
		ItemStep++;
		// Step 1 leaves CurrentRotator unchanged and relies on it having been reset to 0 after the
		// previous rotation.
		if (ItemStep == 1)
		{
			Debug.Log ("In ItemStep 1");
			HideCollider();
			// Each step turns a different pair of the three pictures, so Pictures needs at least
			// three entries.
			Pictures[0].Rotate(true);
			Pictures[1].Rotate(true);
		}
		else if (ItemStep == 2)
		{
			Debug.Log ("In ItemStep 2");
			HideCollider();
			Pictures[1].Rotate(true);
			Pictures[2].Rotate(true);
			CurrentRotator = 1;
		}
		else if (ItemStep == 3)
		{
			Debug.Log ("In ItemStep 3");
			HideCollider();
			Pictures[2].Rotate(true);
			Pictures[0].Rotate(true);
			CurrentRotator = 2;
		}
		
		return;
	}
	
	// Call whenever the item is going to be rotated.
	// Hide the collider temporarily, so that the script
	// can get through everything.
	private void HideCollider()
	{
		SceneController.instance.sfxAudioSource.PlayOneShot(TriggerSound);
		// A zero-size collider blocks further clicks until Update sees the rotation end.
		RotateTrigger.GetComponent<BoxCollider>().size = new Vector3(0, 0, 0);
		
		bRotating = true;
		gameObject.GetComponent<Rotator>().Rotate(true);
	}
}
