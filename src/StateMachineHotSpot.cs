/*
 * Hotspot driven by an ordered list of states, each finished either by dropping an inventory item
 * or by a click once a chapter state is reached. StateIndex points at the current state, while
 * states flagged Any may be finished out of order. ExecuteDone marks a state done, saves that per
 * state under objGUID, moves StateIndex past finished states and runs the state's Postcondition.
 * Awake reloads StateIndex and the done flags from the chapter save. With an empty States array,
 * every override falls back to HotSpot.
 */
using System;
using UnityEngine;

[Serializable]
public class EZSimpleState
{
    /// <summary>
    /// NONE means the state takes no item, so WantsInventory is false for every item.
    /// </summary>
    public Inventory_Items_t   Inventory;
    /// <summary>
    /// How many of the item must be held. A value of 0 is allowed and is reported to the caller as
    /// 1.
    /// </summary>
    public int          InventoryCount;
    public States_t     State;
    /// <summary>
    /// Run on a click while SuccessState is still false.
    /// </summary>
    public ActionOnHelper Precondition;
    public ActionOnHelper Postcondition;
    /// <summary>
    /// Lets this state be finished while it is not the current one.
    /// </summary>
    public bool         Any;
    public bool	        Done;
    /// <summary>
    /// This state's position in the owning array, set in Awake. ExecuteDone is called with it.
    /// </summary>
    private int         index = 0;

    public int DefaultAnimation = -1; // packedsprite default

    public bool WantsInventory(Inventory_Items_t Inv)
    {
        bool bRetVal = false;
        if (Inventory != Inventory_Items_t.NONE
        && Inv == Inventory)
        {
            bRetVal = true;
        }

        return bRetVal;
    }

    public int StateIndex
    {
        get { return index; }
        set { index = value; }
    }

    public bool SuccessState
    {
        get
        {
            // With State NONE, a click never finishes this state; it only runs Precondition.
            if(State != States_t.NONE && ChapterData.instance.HasState(State) == true)
                return true;

            return false;
        }
    }
}

public class StateMachineHotSpot : HotSpot
{
    public EZSimpleState[]         States = new EZSimpleState[1];
    public int                     StateIndex = 0;
    public string objGUID = System.Guid.NewGuid().ToString();

    /// <summary>
    /// An empty States array clears objGUID, so nothing is read or written under it.
    /// </summary>
    void Awake()
    {
        if (States.Length == 0)
            objGUID = string.Empty;

        if (objGUID.Length != 0)
        {
            StateIndex = GameSave.GetChapterInt(objGUID, 0);
            for (int i = 0; i < States.Length; ++i)
            {
                States[i].StateIndex = i;
                States[i].Done = ReadStateDone(i);
            }

            // A saved StateIndex equal to States.Length means every state is done, so no default
            // animation is applied.
            if (StateIndex >= 0 && StateIndex < States.Length)
            {
                if (States[StateIndex].DefaultAnimation != -1 && (gameObject.GetComponent<PackedSprite>() != null))
                    gameObject.GetComponent<PackedSprite>().defaultAnim = States[StateIndex].DefaultAnimation;
            }
        }
    }

    /// <summary>
    /// One entry per state; for index 2 the key is objGUID + "state_done2".
    /// </summary>
    public void WriteStateDone(int i)
    {
        GameSave.SetChapterInt(objGUID + "state_done" + i, 1);
    }

    bool ReadStateDone(int i)
    {
        return GameSave.GetChapterInt(objGUID + "state_done" + i, 0) == 1;
    }

    /// <summary>
    /// Only the collider is toggled, and nothing happens at all without a BoxCollider.
    /// </summary>
    protected override void EnableDisable(bool bEnable)
    {
        if (States.Length == 0)
        {
            base.EnableDisable(bEnable);
            return;
        }

        Debug.Log("EZSimpleStateMachine::EnableDisable");
        BoxCollider col = gameObject.GetComponent<BoxCollider>();
        if (col != null && bEnable != true)  // turn off the collider
        {
            col.enabled = false;
            m_bEnabled = false;

            // Save Game
            GameSave.SetChapterInt(objGUID + "enabled", 0);
        }
        else if (col != null)
        {
            col.enabled = true;
            m_bEnabled = true;

            // Save Game
            GameSave.SetChapterInt(objGUID + "enabled", 1);
        }

    }

    /// <summary>
    /// Returns the current unfinished state if it wants the item, otherwise the first unfinished
    /// Any state that wants it, otherwise null. Example: with StateIndex 0 wanting item A and state
    /// 1 flagged Any wanting B, dropping B returns state 1.
    /// </summary>
    EZSimpleState GetActiveInventory(Inventory_Items_t item)
    {
        if (States.Length > StateIndex && States[StateIndex].Done == false)
        {
            if (States[StateIndex].WantsInventory(item) == true)
                return States[StateIndex];
        }

        // see if there is an "allow anything arriving order" state
        // ex: wood shed kindling then the x
        foreach (EZSimpleState state in States)
        {
            if(state.Done == false && state.Any == true)
            {
                if( state.WantsInventory( item ) == true )
                    return state;
            }
        }

        return null;
    }

    /// <summary>
    /// Used for clicks. The current unfinished state is returned whatever its condition. An Any
    /// state is used only when the current one is done or out of range, and only if its chapter
    /// State is already reached.
    /// </summary>
    EZSimpleState GetActiveState()
    {
        if (States.Length > StateIndex && States[StateIndex].Done == false)
        {
            return States[StateIndex];
        }

        // see if there is an any arriving order
        foreach (EZSimpleState state in States)
        {
            if (state.Done == false && state.Any == true)
            {
                if( state.SuccessState == true )
                    return state;
            }
        }
        return null;
    }

    public void ExecuteDone(int _stateIdx)
    {
        if (States.Length > _stateIdx)
        {
            States[_stateIdx].Done = true;
            WriteStateDone(_stateIdx);

            // StateIndex moves on only when the current state finishes; an Any state done out of
            // order leaves the sequence where it is until it gets there, and is then stepped over.
            if (_stateIdx == StateIndex)
            {
                // Example: with three states where state 1 was finished earlier as an Any state,
                // finishing state 0 moves StateIndex to 2. Finishing every state leaves it at
                // States.Length.
                while (StateIndex < States.Length && States[StateIndex].Done)
                    ++StateIndex;
                // Save Game
                GameSave.SetChapterInt(objGUID, StateIndex);
            }

            // Runs after the save, for every finished state, in order or not.
            States[_stateIdx].Postcondition.RunAction(gameObject, TextBox);
        }
    }

    /// <summary>
    /// Tests a drop in advance; it accepts exactly when OnDropInventoryItem would find a state,
    /// without checking the count.
    /// </summary>
    override public bool HitTestWantsInventory(Inventory_Items_t item)
    {
        if (States.Length == 0)
            return base.HitTestWantsInventory(item);

        Debug.Log("EZSimpleStateMachine: Hit Test Wants inventory");
        EZSimpleState state = GetActiveInventory(item);
        if (state != null)
            return true;

        return false;
    }

    override public int OnDropInventoryItem(Inventory_Items_t item)
    {
        if (States.Length == 0)
            return base.OnDropInventoryItem(item);

        Debug.Log("EZSimpleStateMachine.OnDropInventoryItem");
        EZSimpleState state = GetActiveInventory(item);
        if (state != null)
        {
            // check the inventory controller to see if we have the required count.
            int heldCount = InventoryController.instance.GetInventoryItemCount(item);
            // Example: with InventoryCount 2 and 1 held, the not-enough string shows and 0 is
            // returned. With 3 held, the state finishes and 2 is returned.
            if (state.InventoryCount <= heldCount)
            {
                int t = state.InventoryCount;
                ExecuteDone(state.StateIndex);

                if (t == 0) 
                    t = 1;

                return t;
            }
            else
            {
                ChapterData.instance.ShowNotEnoughInventoryString(TextBox, scene_item);
            }
        } 
        else
        {
            ChapterData.instance.ShowNegativeString(TextBox);
        }
        return 0;
    }

    public override void OnInput(POINTER_INFO ptr)
    {
        if (States.Length == 0)
        {
            base.OnInput(ptr);
            return;
        }

        // Delegates see every event, including NO_CHANGE, before the state logic runs.
        if (inputDelegates != null)
        {
            foreach (EZInputDelegate del in inputDelegates)
                del(ref ptr);
        }

        if (ptr.evt == POINTER_INFO.INPUT_EVENT.NO_CHANGE)
            return;

        // With Type DRAG, a tap also counts, so a drag hotspot can still be clicked.
        if (ptr.evt == Type
            || (Type == POINTER_INFO.INPUT_EVENT.DRAG && ptr.evt == POINTER_INFO.INPUT_EVENT.TAP)
           )
        {
            
            if (ptr.hitInfo.collider != null && ptr.hitInfo.collider.gameObject == gameObject)
            {
                EZSimpleState state = GetActiveState();
                Debug.Log("Click: State Index " + StateIndex);
                // Once every state in sequence is done, StateIndex equals States.Length, so this
                // check also blocks clicks that would finish a remaining Any state.
                if (state != null && StateIndex < States.Length)
                {
                    if (state.SuccessState == true)
                    {
                        ExecuteDone(state.StateIndex);
                        Debug.Log("ExecuteDone");
                    }
                    else 
                    {
                        Debug.Log("ClickState: Run Precondition");
                        state.Precondition.RunAction(gameObject, TextBox);
                    }
                }
            }
         }
     }
}
