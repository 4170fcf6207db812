/*
 * Wires a movie texture to the hotspot and ShowHide on the same object. Awake points their action
 * hooks, by method name, at OnMovieClicked, OnShow and OnHide. Playback starts in Start or, after
 * StartDelay seconds, when Update shows the object. A click stops a playing movie or starts a
 * stopped one. The end of playback runs ActionsAfterPlay.
 */
using UnityEngine;
/// <summary>
/// Adds a MobileMovieTexture to a hotspot GameObject. This component invokes the OnMovieClicked function when
/// the hotspot is clicked, invokes OnHide if the hotspot is hidden and OnShow if it is shown.
/// </summary>
[RequireComponent(typeof(HotSpot))]
[RequireComponent(typeof(BoxCollider))]
[RequireComponent(typeof(MeshFilter))]
[RequireComponent(typeof(MeshRenderer))]
[RequireComponent(typeof(ShowHide))]
[RequireComponent(typeof(MobileMovieTexture))]
public class MovieHelper : MonoBehaviour
{
    
    private MobileMovieTexture mmt;
    private HotSpot hs;
    private ShowHide sh;
    private float ftimer;
    /// <summary>
    /// Play when the level starts, unless PlayAtStartDelay is set.
    /// </summary>
    public bool PlatAtLevelStart;
    public bool PlayAtStartDelay;
    public float StartDelay;

    public ActionOnHelper ActionsAfterPlay;
    public ActionOnHelper ActionsForStartDelay;

    public ActionOnHelper ActionsWhileMoviePlaying;
    public ActionOnHelper ActionsWhenMovieNotPlaying;
   


    void Start()
    {
        if (PlayAtStartDelay)
        {
            // A start delay overrides immediate playback.
            PlatAtLevelStart = false;
        }

        if (PlatAtLevelStart)
        {
            mmt.Play();
        }
    }

    void Update()
    {

        if (PlayAtStartDelay)
        {
            // Example: with StartDelay 2, this fires on the first frame where the seconds added up
            // reach 2, and then never again, because the flag is cleared.
            ftimer += Time.deltaTime;

            if (ftimer >= StartDelay)
            {
                PlayAtStartDelay = false;
                ftimer = 0.0f;
                // Showing goes through ShowHide, whose show hook Awake points at OnShow.
                sh.Show(true, true);
                ActionsForStartDelay.RunAction(gameObject);
                Debug.Log("ActionsForStartDelay: Do stuff");
            }
        }

       
        
    }

    void Awake()
    {
        mmt = GetComponent<MobileMovieTexture>();
        hs = GetComponent<HotSpot>();
        sh = GetComponent<ShowHide>();

        // Sets the reflected method names, so the hotspot and ShowHide call into this component.
        hs.ActionsOnClick.methodName = "OnMovieClicked";
        hs.ActionsOnClick.reflectTo = this;

        sh.ActionsOnHide.methodName = "OnHide";
        sh.ActionsOnHide.reflectTo = this;
        sh.ActionsOnShow.methodName = "OnShow";
        sh.ActionsOnShow.reflectTo = this;

        // Subscribes for the end of playback; Awake runs before Start, so mmt is set before Start
        // can call Play.
        mmt.onFinished += OnFinished;
    }

    void OnFinished(MobileMovieTexture sender)
    {
        ActionsAfterPlay.RunAction(gameObject);
        Debug.Log("ActionsAfterPlay: Do stuff");
    }

    void OnMovieClicked()
    {
        // Each branch runs its actions before changing the playback state.
        if (mmt.isPlaying)
        {
            ActionsWhileMoviePlaying.RunAction(gameObject);
            mmt.Stop();
            Debug.Log("ActionsWhileMoviePlaying: Do stuff");
        }
        else
        {
            ActionsWhenMovieNotPlaying.RunAction(gameObject);
            mmt.Play();
            Debug.Log("ActionsWhenMovieNotPlaying: Do stuff");
        }

    }

    void OnShow()
    {
        mmt.Play();
    }

    void OnHide()
    {
        mmt.Stop();
    }
}
