/*
 * Shows or hides an object either by moving it between ShowPos and HidePos or, with Positional
 * off, through Utils.HideObjectsWithColliders, keeping a memento for
 * Utils.ShowObjectsWithColliders to restore. Show and Hide can wait Delay seconds, fade through a
 * GroupFader, run action lists and notify an installed mini-game. Visibility and a shown-once flag
 * are saved through GameSave under objGUID and read back in Awake.
 */
using UnityEngine;
using System.Collections;
using System;

public class ShowHide : MonoBehaviour {
    /// <summary>
    /// Key for all of this object's saved state; it has to stay the same between runs for saved
    /// visibility to load back.
    /// </summary>
    public string objGUID = Guid.NewGuid().ToString();
    public bool Visible = false;
    public bool Persist = true;
    public bool Positional = true;
    public bool MiniGameAware = true;
    private ArrayList showMemento = null;
    public Vector3 ShowPos;
    public Vector3 HidePos;
    public float CutSceneDelay = 0;
    public float Delay = 0;
    public ActionOnHelper ActionsOnHide;
    public ActionOnHelper ActionsOnShow;
    private bool bPendingShow = false;
    private bool bPendingHide = false;
    private float pendingTime;
    private bool bPendingFade;
    private bool bPendingRunActions;
    public bool ShownOnce = false;
    private MiniGame theMiniGame = null;
    public Modular_Bubbles bubbleText;

    GroupFader m_gf = null;

    void Start()
    {
        if(GetComponent<Modular_Bubbles>() != null)
        {
            bubbleText = GetComponent<Modular_Bubbles>();
            // The show sound's length goes to the bubble text and is added to CutSceneDelay; this
            // runs in Start, after Awake has already applied the initial state.
            if(ActionsOnShow.playSound != null)
            {
                bubbleText.audioDuration = ActionsOnShow.playSound.length;
            }
        }
        
        if(ActionsOnShow.playSound != null)
        {
            CutSceneDelay = CutSceneDelay + ActionsOnShow.playSound.length;
        }
    }

	void Awake () 
    {
        m_gf = GetComponent<GroupFader>();

        if (m_gf != null)
        {
            // The fader gets the parameterless completion methods by name, and those always pass
            // true, so after a fade the actions run whatever bRunActions was.
            m_gf.AddFadeOutCallback("FadeOutCompletion");
            m_gf.AddFadeInCallback("FadeInCompletion");
        }

        bool bVisible;
        // The saved state overrides the inspector value of Visible only when Persist is set and a
        // saved entry exists.
        if (Persist && GameSave.instance != null && 
            GameSave.instance.ReadShowHideState(objGUID, out bVisible))
            Visible = bVisible;

        if(GameSave.instance != null)
            ShownOnce = (GameSave.GetChapterInt(objGUID + "ShownOnce", 0) != 0);

        if (! Visible)
            HideInternal(false, false);
        else
        {
            // ShowInternal returns at once because Visible is already true, so the position is set
            // here; a zero ShowPos leaves the scene position unchanged.
            if (ShowPos != Vector3.zero)
                gameObject.transform.localPosition = ShowPos;
            ShowInternal(false);
        }
	}

    void Update()
    {
        if (bPendingShow || bPendingHide)
        {
            // Pending work fires on the first frame after pendingTime, measured with Time.time, so
            // it waits while Time.timeScale is 0.
            if (pendingTime < Time.time)
            {
                if (bPendingShow)
                    ShowInternal(bPendingFade, bPendingRunActions);
                else
                    if(bPendingHide)
                        HideInternal(bPendingFade, bPendingRunActions);
                bPendingShow = false;
                bPendingHide = false;
                bPendingFade = false;
                bPendingRunActions = false;
            }
        }
    }

    public void Show(bool bFade = false, bool bRunActions = true)
    {
        if(bubbleText != null)
        {
            bubbleText.currentChar = 0;
        }
        if (Delay <= 0.0f)
            ShowInternal(bFade, bRunActions);
        else
        {
            // A later Show or Hide replaces any pending one, so only the last request within the
            // delay window takes effect.
            bPendingShow = true;
            bPendingHide = false;
            pendingTime = Time.time + Delay;
            bPendingFade = bFade;
            bPendingRunActions = bRunActions;
        }

        // ShownOnce and the mini-game notice take effect at call time, even while the show itself
        // is still pending.
        if (! ShownOnce)
        {
            ShownOnce = true;
            if(GameSave.instance != null)
                GameSave.SetChapterInt(objGUID + "ShownOnce", 1);
        }

        if (theMiniGame != null)
            theMiniGame.ShowMiniGame();
    }

    public void Hide(bool bFade = false, bool bRunActions = true)
    {
        if (Delay <= 0.0f)
            HideInternal(bFade, bRunActions);
        else
        {
            bPendingShow = false;
            bPendingHide = true;
            pendingTime = Time.time + Delay;
            bPendingFade = bFade;
            bPendingRunActions = bRunActions;
        }

        if (theMiniGame != null)
            theMiniGame.HideMiniGame();
    }

    /// <summary>
    /// Ignores Delay and always fades and runs actions; unlike Hide it does not notify the
    /// mini-game.
    /// </summary>
    public void HideWithDelay(float delay)
    {
        bPendingShow = false;
        bPendingHide = true;
        pendingTime = Time.time + delay;
        bPendingFade = true;
        bPendingRunActions = true;

    }

    private void ShowInternal(bool bFade, bool bRunActions = true)
    {
        // A repeated Show on a visible object does nothing, so its actions are not run twice.
        if (Visible)
            return;
        if (Positional)
        {
            gameObject.transform.localPosition = ShowPos;
        }

        if (showMemento != null)
        {
            Utils.ShowObjectsWithColliders(showMemento);
            showMemento = null;
        }

        if (bFade && m_gf != null && m_gf.Duration != 0)
            m_gf.FadeIn();
        else
            FadeInCompletion(bRunActions);

        Visible = true;
        // Visibility is saved here only when actions run, while HideInternal always saves.
        if (bRunActions && GameSave.instance != null)
            GameSave.instance.WriteShowHideState(objGUID, Visible);
    }

    private void HideInternal(bool bFade, bool bRunActions = true)
    {
        if (bFade && m_gf != null && m_gf.Duration != 0)
            m_gf.FadeOut();
        else
            FadeOutCompletion(bRunActions);

        Visible = false;
        if (GameSave.instance != null)
            GameSave.instance.WriteShowHideState(objGUID, Visible);
    }

    private void FadeInCompletion()
    {
        FadeInCompletion(true);
    }

    private void FadeInCompletion(bool bRunActions)
    {
        if (bRunActions && ActionsOnShow != null)
            ActionsOnShow.RunAction(this.gameObject, null);
    }

    private void FadeOutCompletion()
    {
        FadeOutCompletion(true);
    }

    private void FadeOutCompletion(bool bRunActions)
    {
        if (Positional)
        {
            gameObject.transform.localPosition = HidePos;
        }
        else
        {
            // The memento is filled once; a second hide while hidden keeps the first record, which
            // ShowInternal uses to restore those objects.
            if (showMemento == null)
            {
                showMemento = new ArrayList();
                Utils.HideObjectsWithColliders(gameObject, showMemento, 0);
            }
        }

        if (bRunActions && ActionsOnHide != null)
            ActionsOnHide.RunAction(this.gameObject, null);
    }

    public void InstallMiniGame(MiniGame mg)
    {
        theMiniGame = mg;
        if (Visible)
            theMiniGame.ShowMiniGame();
    }
}
