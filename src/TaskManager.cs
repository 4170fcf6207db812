/*
 * Slides a task panel between two fixed positions with iTween and serves as a cached singleton.
 * MoveTask toggles between the lower and upper spots and ignores calls for half a second after
 * each move. Moving up also hides the inventory's task blink.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

[ExecuteInEditMode]
public class TaskManager : MonoBehaviour {
	
	
	public string levelTasks;
	private bool isUp;
	private bool canMove;
	
	public SpriteText textObject;
	
	private Vector3[] movePos;
	
	public TexturedButton taskButton;
	   

    // Create our Singleton
    private static TaskManager t_Instance = null;
    public static TaskManager instance {
    get {
        if (t_Instance == null) {
            t_Instance = FindObjectOfType(typeof(TaskManager)) as TaskManager;
            
            if (t_Instance == null  && Application.isEditor)
                Debug.LogError("Could not locate a Chapter Data object. You have to have exactly" +
                               " one Chapter Data in the scene.");
        }
        
        return t_Instance;
		}
    }

	void Start () {
		movePos = new Vector3[2];
		// movePos[0] is the lowered spot and movePos[1] the raised one; they differ only in y
		// (-350 versus -141).
		movePos[0] = new Vector3( -2259f, -350f, -55);
		movePos[1] = new Vector3( -2259f, -141f, -55);
		
		this.gameObject.transform.position = movePos[0];

		canMove = true;
		
		isUp = false;
		
	}
	
	private IEnumerator DelayInput (float d){
		yield return new WaitForSeconds(d);
		canMove = true;	
	}
	
	public void StartDownUp(){
		StartCoroutine(DownUpSwap(2.0f));		
	}
	
	/// <summary>
	/// Only when the panel is up does this move it down and back up, two seconds apart; otherwise
	/// it does nothing.
	/// </summary>
	public IEnumerator DownUpSwap( float d ) {
		if(isUp){
			MoveTask();
			yield return new WaitForSeconds(d);
			MoveTask();
			yield return new WaitForSeconds(d);
		}
	}	
	
	
	private void MoveTask() {
		if(canMove){
			canMove = false;	
			
			if(isUp){
				MoveDown();
				isUp = false;
				StartCoroutine(DelayInput(0.5f));
			} else {
				MoveUp();
				isUp = true;
				StartCoroutine(DelayInput(0.5f));
			}		
		}
	}
	
	
	private void MoveDown(){
		iTween.MoveTo(this.gameObject, movePos[0], 2);
	}
	
	private void MoveUp(){
		iTween.MoveTo(this.gameObject, movePos[1], 2);
		InventoryController.instance.taskBlink.Hide(true,true);
	}
	
}
