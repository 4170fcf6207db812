using UnityEngine;

/// <summary>
/// Journal camera viewer: CameraImages[i] shows the hint for HintStates[i], so both arrays must
/// line up by index.
/// </summary>
public class CameraHints : MonoBehaviour
{
	public States_t[] HintStates;
	public ShowHide JournalButton;
	public ShowHide[] CameraImages;
    public States_t[] StartingStates;
	public ActionOnHelper CameraAction;

	public void moveCamera()
	{
		// Hard mode turns off the camera action, the starting states and the image paging in
		// startCamera.
		if (GameSave.GamePlayMode == GameMode.HardMode)
			return;
		
		CameraAction.RunAction(gameObject, null);
	}

    public void Start()
    {
        if (GameSave.GamePlayMode == GameMode.HardMode)
            return;
        if (StartingStates.Length != 0)
        {
            for (int i = 0; i < StartingStates.Length; ++i)
            {
                if (ChapterData.instance.HasState(StartingStates[i]) == false)
                {
                    ChapterData.instance.AddState(StartingStates[i]);
                }
            }
        }
    }

	public void showCurrentPage()
	{
		// Reads the most recently added state; with no state yet there is no page to show.
		int stateCount = ChapterData.instance.m_states.Count;
		if (stateCount == 0)
			return;
		States_t latestState = ChapterData.instance.m_states[stateCount - 1];
		for (int i = 0; i < HintStates.Length; i++)
		{
			if (HintStates[i] == latestState)
			{
				startCamera();
				// Hides every page, so also the one startCamera opened, and then shows the page that
				// matches the latest state.
				for (int j = 0; j < CameraImages.Length; j++)
					CameraImages[j].Hide(false, true);
				CameraImages[i].Show(false, true);
			}
		}
		Debug.Log(latestState);
		
	}
	public void startCamera()
	{
		for (int i = 0; i < HintStates.Length; i++)
		{
			if (ChapterData.instance.HasState(HintStates[i]))
			{
				gameObject.GetComponent<ShowHide>().Show(true, true);
				break;
			}
		}
		InventoryController.instance.HideInventory();
        if (GameSave.GamePlayMode == GameMode.HardMode)
            return;
		// Hides the page currently showing, then shows the first page whose state is unlocked.
		int j = 0;
		int showingImage = -1;
		for (j = 0; j < CameraImages.Length; j++)
		{
			if (CameraImages[j].Visible)
			{
				showingImage = j;
				break;
			}
		}
		if (showingImage != -1)
		{
			CameraImages[showingImage].Hide(true, true);
		}

		showingImage = -1;

		for (int i = 0; i < HintStates.Length; i++)
		{
			if (ChapterData.instance.HasState(HintStates[i]))
			{
				CameraImages[i].Show(true, true);
				return;
			}
			CameraImages[i].Hide(true, true);
		}
		
	}

	public void nextImage()
	{
		int j = 0;
		int showingImage = -1;
		for (j = 0; j < CameraImages.Length; j++)
		{
			if (CameraImages[j].Visible)
			{
				showingImage = j;
				break;
			}
		}
		if (showingImage != -1)
		{
			CameraImages[showingImage].Hide(true, true);
		}

		// Searches forward from the current page; if nothing is found, the second loop wraps
		// around to the start.
		for (int i = showingImage + 1; i < HintStates.Length; i++)
		{
			if (ChapterData.instance.HasState(HintStates[i]))
			{
				CameraImages[i].Show(true, true);
				return;
			}
		}

		//we haven't returned so far, we need to wrap around to see if there is an image to show
		showingImage = -1;

		for (int i = showingImage + 1; i < HintStates.Length; i++)
		{
			if (ChapterData.instance.HasState(HintStates[i]))
			{
				CameraImages[i].Show(true, true);
				return;
			}
		}

		//end if somehow there are no images to show
	}
	public void goToImage(int ImageIndex)
	{
		int j = 0;
		int showingImage = -1;
		if (CameraImages[ImageIndex].Visible)
		{
			showingImage = ImageIndex;
		}
	}

	public void prevImage()
	{
		int j = 0;
		int showingImage = -1;
		for (j = 0; j < CameraImages.Length; j++)
		{
			if (CameraImages[j].Visible)
			{
				showingImage = j;
				break;
			}
		}
		if (showingImage != -1)
		{
			CameraImages[showingImage].Hide(true, true);
		}

		// Searches backward from the current page and then wraps around from the last page.
		for (int i = showingImage -1; i >=0; --i)
		{
			if (ChapterData.instance.HasState(HintStates[i]))
			{
				CameraImages[i].Show(true, true);
				return;
			}
		}

		//we haven't returned so far, we need to wrap around to see if there is an image to show
		showingImage = -1;

		for (int i = HintStates.Length - 1; i >= 0; --i)
		{
			if (ChapterData.instance.HasState(HintStates[i]))
			{
				CameraImages[i].Show(true, true);
				return;
			}
		}

		//end if somehow there are no images to show
	}
}
