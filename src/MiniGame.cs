/*
 * A mini-game tied to its nearest ShowHide owner that is aware of mini-games. MiniGame_Initialize
 * must run first, since it finds the owner and the skip button and loads the saved won flag. Show,
 * Hide and Update then manage the skip button, ChapterData's current mini-game and the magnifying
 * glass, and a win is saved as a chapter int.
 */
using System;
using UnityEngine;
[Serializable]
public class MiniGame : MonoBehaviour
{
    /// <summary>
    /// The saved win is keyed by this value, so it must stay the same across sessions for a win to
    /// be found again.
    /// </summary>
    public string objGUID = System.Guid.NewGuid().ToString();
    private GameObject m_go;
    public ShowHide GameOwner;
    private SkipButton skipButton;
    public bool bWon = false;

    public void MiniGame_Initialize(GameObject go)
    {
        NoHint.instance.NoHintsAllowed(1);
        // A stored 1 restores the win saved earlier for this chapter.
        if (GameSave.GetChapterInt(objGUID + "won", 0) == 1)
            bWon = true;
        m_go = go;
        if (GameOwner == null)
        {
            Transform parentTransform = m_go.transform;
            // Walks up from go's transform and accepts only a ShowHide with MiniGameAware set; at
            // the root the loop stops, and GameOwner may still be null.
            while (GameOwner == null)
            {
                GameOwner = parentTransform.gameObject.GetComponent<ShowHide>();
                if (GameOwner != null && GameOwner.MiniGameAware == false)
                    GameOwner = null;
                if (GameOwner == null)
                {
                    parentTransform = parentTransform.transform.parent;
                    if (parentTransform == null)
                        break;
                }
            }
        }
        skipButton = GameObject.Find("GlobalSkipButton").GetComponent<SkipButton>();
        GameOwner.InstallMiniGame(this);
        Camera.main.GetComponent<CameraControls>().DisableMagnifyingGlass();
    }

    public bool WinGame_HasWon
    {
        get
        {
            return bWon;
        }
    }
    public void ShowMiniGame()
    {
        Debug.Log ("Show Mini Game " + GameOwner.name);
		Precondition pre = null;
		SkipRequiredAction sra = GameOwner.GetComponent<SkipRequiredAction>();

        if (bWon == false)
        {
            // The skip button appears only before a win, and only when the owner has no
            // SkipRequiredAction or its conditions pass.
            if(sra == null || sra.SkipAction.CheckConditions(ref pre))
			{
				if(skipButton != null)
				{
            		skipButton.ShowSkipButton();
				}
			}

        }
        skipButton.SetGame(m_go);

        ChapterData.instance.SetCurrentMiniGame(this);
        Camera.main.GetComponent<CameraControls>().DisableMagnifyingGlass();
    }

    public void HideMiniGame()
    {
        // Only the mini-game registered as current may clear itself and reset the skip button.
        if (ChapterData.instance.m_CurrentMiniGame == this)
        {
            ChapterData.instance.SetCurrentMiniGame(null);
            Debug.Log("Hide Mini Game " + GameOwner.name);

            skipButton.gameObject.GetComponent<Rotator>().RotateTo(0);

            Camera.main.GetComponent<CameraControls>().EnableMagnifyingGlass();
        }
    }

    private void OnDisable()
    {
        if (Camera.main != null)
            Camera.main.GetComponent<CameraControls>().EnableMagnifyingGlass();
        // Hides only when the owner also has a Level component.
        if (GameOwner != null && GameOwner.GetComponent<Level>())
        {
            HideMiniGame();
        }

    }

    public void MiniGame_Win()
    {
        bWon = true;
		//Save this for the future
        GameSave.SetChapterInt(objGUID + "won", 1);
        NoHint.instance.NoHintsAllowed(0);
        Camera.main.GetComponent<CameraControls>().EnableMagnifyingGlass();

        VersionManager.instance.SubmitFlurryEvent("MINIGAME WON : " + GameOwner);
    }

    public void UpdateMiniGame()
    {
        // sync up the skip button
        // for when we bring up the items and something happens
        // that want a skip
        if (bWon == false && skipButton != null)
        {
			Precondition pre = null;
			SkipRequiredAction sra = GameOwner.GetComponent<SkipRequiredAction>();

			// Same condition as ShowMiniGame; rotating to 1 brings the skip button up.
			if(sra == null || sra.SkipAction.CheckConditions(ref pre))
			{
            Debug.Log("UpdateMiniGame: Show");
            skipButton.gameObject.GetComponent<Rotator>().RotateTo(1);
			}	
        }
    }

  	
}
