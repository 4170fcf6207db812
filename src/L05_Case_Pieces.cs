/*
 * A draggable case piece. Start stores its starting position as the Dragger's return point, and a
 * drag event starts dragging unless one is already under way; the click handler always returns
 * false.
 */
using UnityEngine;

[AddComponentMenu("Scripts/Chap01/Level05/L05_Case_Pieces")]
public class L05_Case_Pieces : HotSpot
{
	public L05_Case_Puzzle GameManager;

	public bool bIsPlaced = false;

    public float absoluteX = 0.0f;
	
	public ActionOnHelper ActionAfterTap;
	
	void Start () {
		gameObject.GetComponent<Dragger>().ReturningLocation = transform.position;
	}
	
  protected override bool ClickActionSubclass(ref POINTER_INFO ptr)
  {
    Dragger gDragger = GetComponent<Dragger>();
    if( ptr.evt == POINTER_INFO.INPUT_EVENT.DRAG && !gDragger.IsDragging() )
    { // start dragging
      gDragger.StartDrag();
      return false;
    }

    return false;
  }
}
