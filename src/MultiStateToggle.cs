/*
 * Shows one image of theImageList at a time by moving it to this object's x and y, keeping its own
 * depth, and puts the previous one back at its stored local position. ImageIndex0Based holds the
 * shown index, and -1 means none is shown. With Persist, the index and a disabled flag are saved
 * under objGUID and the index is restored in Start. Start replaces each list entry with a copy
 * under the same parent and records the copies' local positions. Toggle, ToggleNext and
 * DisableToggle depend on those recorded positions, so they need Start to have run.
 */
using UnityEngine;

public class MultiStateToggle : MonoBehaviour
{
	public	bool	Persist;
	public	string	objGUID = System.Guid.NewGuid().ToString();
	public	int		ImageIndex0Based = -1;
	public	GameObject[]	theImageList;
	public	ActionOnHelper  ActionOnToggle;
	Vector3[]		localPositions;
	int				bDestroyed;
	
	public int TogglePosition
	{
		get { return ImageIndex0Based; }
	}
	
	void Start()
	{
		if (Persist)
		{
			ImageIndex0Based = GameSave.GetChapterInt(objGUID, ImageIndex0Based);
			bDestroyed = GameSave.GetChapterInt(objGUID + "destroyed", 0);
		}
		//clone the images
		for (int i = 0; i < theImageList.Length; i++)
		{
			GameObject theImage = theImageList[i];
			// After this the list holds the copies, and only the copies are moved.
			theImageList[i] = (GameObject)Object.Instantiate(theImage);
			theImageList[i].transform.parent = theImage.transform.parent;
			theImageList[i].transform.localPosition = theImage.transform.localPosition;
		}
		//allocate local positions array
		localPositions = new Vector3[theImageList.Length];
		//get local positions
		for (int i = 0; i < theImageList.Length; i++)
		{
			localPositions[i] = theImageList[i].transform.localPosition;
		}
	
		if (ImageIndex0Based != -1)
		{
			// A restored index is shown at start, but ActionOnToggle does not run for it.
			ShowIt();
		}
	}
	
	public void DisableToggle()
	{
		if (ImageIndex0Based != -1)
		{
			// The shown image goes back to its own place, as Toggle does.
			theImageList[ImageIndex0Based].transform.localPosition = localPositions[ImageIndex0Based];
		}
		ImageIndex0Based = -1;
		bDestroyed = 1;
		if (Persist)
		{
			GameSave.SetChapterInt(objGUID, ImageIndex0Based);
			GameSave.SetChapterInt(objGUID + "destroyed", bDestroyed);
		}
	}
		
	public void Toggle(int imageIndex)
	{
		if (theImageList == null)
			return;
		
		// Selecting the index already shown does nothing, and selecting -1 hides the current image
		// without running the action.
		if (imageIndex != ImageIndex0Based)
		{
			if(ImageIndex0Based != -1)
			{
				theImageList[ImageIndex0Based].transform.localPosition = localPositions[ImageIndex0Based];
			}
			ImageIndex0Based = imageIndex;
			if (Persist)
			{
				GameSave.SetChapterInt(objGUID, imageIndex);
			}
			if (ImageIndex0Based != -1)
			{
				ShowIt();					
				if (ActionOnToggle != null)
				{
					ActionOnToggle.RunAction(gameObject, null);
				}
			}
		}
	}
	
	public void ToggleNext()
	{
		int nextIndex = ImageIndex0Based;
		// Wraps from the last index to 0, and from -1 it moves to 0; with three images, index 2
		// goes to 0.
		if (ImageIndex0Based + 1 == theImageList.Length)
		{
			nextIndex = 0;
		}
		else 
		{
			nextIndex++;
		}
		Toggle(nextIndex);
	}
	
	private void ShowIt()
	{	
		GameObject imageObject = theImageList[ImageIndex0Based];
		
		Vector3 thatZ = gameObject.transform.position;
		// Only x and y come from this object, so the image keeps its own depth.
		thatZ.z = imageObject.transform.position.z;
		imageObject.transform.position = thatZ;
	}
}
