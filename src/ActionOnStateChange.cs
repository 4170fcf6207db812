using UnityEngine;

public class ActionOnStateChange : MonoBehaviour
{
    public float Delay = 0.0f;          // the delay before the action is actually run.
    public ConditionHelper Conds;       // conditions that must be met for the
                                        // action to be allowed to run
    // executed as a state change-triggered action on the specified GameObject
    private float runTime = 0.0f;
    public ActionOnHelper theAction;

    // Use this for initialization
    void Start()
    {
        // Registered for the object's lifetime. OnDestroy removes it so state changes stop
        // reaching a destroyed object.
        ChapterData.instance.RegisterStateListener(this);
    }
    void OnDestroy()
    {
        if (ChapterData.instance != null)
            ChapterData.instance.UnregisterStateListener(this);
    }

    // a hack to let the yield/co-routine happen
    void Update()
    {
        // A runTime of zero means nothing is pending. A newer RunAction call replaces any earlier
        // pending time.
        if ((runTime != 0.0f) && (runTime <= Time.time))
        {
            RunActionNow();
        }
    }

    // if we're supposed to do something based on this state, run
    // the specified action, first checks on possibly pending conditions
    public void StateChanged(States_t state)
    {
        // Only states listed in Conds trigger a check, and the returned precond is ignored.
        if (Conds.CaresAbout(state))
        {
            Precondition precond = null;
            if (Conds.CheckConditions(ref precond))
            {
                RunAction();
            }
        }
    }

    public void InventoryChanged(Inventory_Items_t inventory)
    {
        if (Conds.CaresAbout(inventory))
        {
            Precondition precond = null;
            if (Conds.CheckConditions(ref precond))
            {
                RunAction();
            }
        }
    }

    public void RunAction()
    {
        // A zero Delay runs inside the calling event. Otherwise Update fires it on the first frame
        // at or after the due time.
        if (Delay == 0.0f)
        {
            RunActionNow();
        }
        else
        {
            runTime = Time.time + Delay;
        }
    }

    public void RunActionNow()
    {
        // Cleared first so Update does not run the action again.
        runTime = 0.0f;
        if (theAction != null)
        {
            theAction.RunAction(gameObject);
        }
    }
}
