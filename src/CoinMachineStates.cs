/*
 * Shows one of two minigames: Minigames[1] when the chapter already holds SecondGameState,
 * otherwise Minigames[0], so the array needs at least two entries.
 */
using UnityEngine;

public class CoinMachineStates : MonoBehaviour
{

    public States_t SecondGameState;
    public ShowHide[] Minigames;

    public void CheckCondition()
    {
        if (ChapterData.instance.HasState(SecondGameState))
        {
            // show game 2
            Minigames[1].Show(true, true);

        }
        else
        {

            // show game 1
            Minigames[0].Show(true, true);
        }


    }

}
