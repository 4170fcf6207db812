/*
 * Runs a four-stage lab machine mini-game: a needle-timing gauge, three dials that must show a set
 * pattern, a switch memory game, and a valve that fills a bottle. thePuzzleState picks the
 * per-frame handler Update calls (0 gauge, 1 dials, 2 memory), and each stage raises it and slides
 * machineBack with iTween to the next entry of puzzlePositions. Chapter save flags (L03machine,
 * L03skipped, puzzleActuallyComplete, switchesActuallyDone) let Start and Ugh resume a begun or
 * skipped game, and a per-player PlayerPrefs flag records any memory failure. NeedleHit,
 * NeedleMiss and CheckSwitch change stage state from outside, while coroutines supply the short
 * input locks, blinks and sequence playback. FillingBottleAnim ends the game, calls MiniGame_Win
 * and submits achievements.
 */
using System;
using System.Collections;
using UnityEngine;

public class L03_Lab_Puzzle : MiniGame
{
    /// <summary>
    /// Remaining table items. Start loads it from the chapter save with a default of 8, and
    /// TableItems counts it down and writes it back.
    /// </summary>
    private int tableItemCount;

    /// <summary>
    /// Short lock set by NeedleHit and NeedleMiss and cleared by DelayInput 0.1 s or 0.05 s later,
    /// so one press is not handled twice.
    /// </summary>
    private bool ignoreInput;

    public GameObject machineBack;

    /// <summary>
    /// Start replaces any inspector value with four local positions: 0 entry, 1 after the gauge, 2
    /// after the dials, 3 the valve stage.
    /// </summary>
    public Vector3[] puzzlePositions;

    /// <summary>
    /// 0 gauge, 1 dials, 2 memory, 3 valve. Update has no case for 3, so that stage has no
    /// per-frame work.
    /// </summary>
    public int thePuzzleState;

    public Talk_Bubble_Sequences talkBlockers;

    /// <summary>
    /// False while a red miss blink runs; BlinkingRedDelay sets it back after its wait, so misses
    /// during a blink do not start another.
    /// </summary>
    private bool canBlink;

    private int needlePos;

    public Transform gaugeArrow;

    /// <summary>
    /// Degrees per second added to arrowTime; NeedlePuzzle sets it from gaugePuzzleStep.
    /// </summary>
    private float arrowSpeed;

    /// <summary>
    /// Grows every frame in Update in every state; Mathf.PingPong folds it into 0..310 degrees for
    /// the arrow.
    /// </summary>
    private float arrowTime;

    /// <summary>
    /// True while TesterProofingGauge waits 0.25 s; NeedleHit ignores every call during that time.
    /// </summary>
    private bool holdOnBuddy;

    /// <summary>
    /// Starts at 1. Each accepted hit adds 1 and a counted miss resets it to 1; at 4 NeedlePuzzle
    /// moves on to the dial stage.
    /// </summary>
    private int gaugePuzzleStep;

    /// <summary>
    /// Index 0..6 of the highlighted tick, chosen by RandomTick and matched against the arrow's
    /// sector in NeedlePuzzle.
    /// </summary>
    public int currentGreenTick;

    private int previousGreenTick;

    /// <summary>
    /// Needs seven entries, because currentGreenTick runs 0..6.
    /// </summary>
    public ShowHide[] greenTicks;

    /// <summary>
    /// Index 0 is the red miss light; 1..3 show gauge progress.
    /// </summary>
    public ShowHide[] gaugePuzzleLights;

    public GameObject gaugeRedLight;

    /// <summary>
    /// Entry 1 is shown while the arrow is over the green tick's sector, entry 0 otherwise.
    /// </summary>
    public ShowHide[] gaugePuzzleButton;

    /// <summary>
    /// Latch set once the dials match, so the win blink and beep run only once.
    /// </summary>
    private bool screenPuzzleDone;

    /// <summary>
    /// Three dials; only currentStep values 1..4 light anything, and the winning setting is 3, 2,
    /// 4.
    /// </summary>
    public Rotator[] rotatorSwitches;

    public ShowHide[] switchHotSpots;

    /// <summary>
    /// Light index by dial step, the same for all three dials: step 4 → 0, 1 → 1, 2 → 2, 3 → 3.
    /// </summary>
    public ShowHide[] switchLights_01;

    public ShowHide[] switchLights_02;

    public ShowHide[] switchLights_03;

    /// <summary>
    /// Each dial drives its own screen group with its own step-to-index mapping, spelled out where
    /// Start draws them.
    /// </summary>
    public ShowHide[] screenGroup_01;

    public ShowHide[] screenGroup_02;

    public ShowHide[] screenGroup_03;

    /// <summary>
    /// PlaySequence writes the sequence it is about to play into this text.
    /// </summary>
    public SpriteText cheatBox;

    private bool playingSequence;

    /// <summary>
    /// Switch number of the last press, s / 2, compared with the sequence entries.
    /// </summary>
    private int actualSwitchHit;

    /// <summary>
    /// Index into the current sequence of the latest counted press. It is -1 before a round, so the
    /// first press compares with entry 0.
    /// </summary>
    private int howManySwitchesHit;

    /// <summary>
    /// 0, 1 or 2, picking the three-, four- or five-switch sequence.
    /// </summary>
    private int memoryStep;

    /// <summary>
    /// One-shot: WinBlink reveals the memory switches only while this is true.
    /// </summary>
    private bool memoryStart;

    /// <summary>
    /// Cleared on each counted press and set again by SwitchOnOff 0.35 s later; sequence playback
    /// also sets it through SwitchOnOff.
    /// </summary>
    private bool memoryCanTakeInput;

    public ShowHide[] memorySwitchHotSpots;

    /// <summary>
    /// Sprites in pairs: switch n uses 2n as its resting sprite and 2n + 1 as its pressed one.
    /// Sequence values reach 10, so 22 entries are needed.
    /// </summary>
    public ShowHide[] memorySwitches;

    /// <summary>
    /// Indices 1..3 are progress lights; memoryLightGlow entries 0..2 are their glows.
    /// </summary>
    public ShowHide[] memoryLights;

    public ShowHide[] memoryLightGlow;

    public ShowHide memoryLightFail;

    /// <summary>
    /// Base patterns set in Start; RandomSequences shifts all three arrays in place by one shared
    /// offset.
    /// </summary>
    private int[] threeSwitch;

    private int[] fourSwitch;

    private int[] fiveSwitch;

    public ShowHide ValveHotSpot;

    public ShowHide liquidDown;

    public AnimScript animValve;

    public GameObject liquidFill;

    public ShowHide showWoosh;

    public GameObject woosh;

    public ShowHide grabVial;

    public AudioClip machineNoise;

    public AudioClip memoryFailSound;

    public AudioClip memorySuccess;

    /// <summary>
    /// Writes puzzleActuallyComplete only when it is still unset (default -1), then stops the
    /// looping machine sound that BeginGame started.
    /// </summary>
    public void PuzzleDone()
    {
        if (GameSave.GetChapterInt("puzzleActuallyComplete", -1) == -1)
        {
            GameSave.SetChapterInt("puzzleActuallyComplete", 1);
        }

        SceneController.instance.envAudioSource.Stop();
    }

    /// <summary>
    /// Adds to gaugePuzzleStep before lighting, so step 2 lights gaugePuzzleLights[1] and step 4
    /// lights [3]. It then releases holdOnBuddy after d seconds.
    /// </summary>
    private IEnumerator TesterProofingGauge(float d)
    {
        gaugePuzzleStep++;
        if (gaugePuzzleStep > 1)
        {
            gaugePuzzleLights[gaugePuzzleStep - 1].Show();
        }

        yield return new WaitForSeconds(d);
        holdOnBuddy = false;
    }

    /// <summary>
    /// Hides the first three dial hotspots for d seconds, so turns cannot be made during that time.
    /// </summary>
    private IEnumerator TesterProofingScreen(float d)
    {
        switchHotSpots[0].Hide();
        switchHotSpots[1].Hide();
        switchHotSpots[2].Hide();
        yield return new WaitForSeconds(d);
        switchHotSpots[0].Show();
        switchHotSpots[1].Show();
        switchHotSpots[2].Show();
    }

    private IEnumerator DelayInput(float d)
    {
        yield return new WaitForSeconds(d);
        ignoreInput = false;
    }

    /// <summary>
    /// Example: a saved 8 becomes 7, 6, … and the eighth call writes 0, which is below 1 and starts
    /// talkBlockers. Later calls go negative and start it again.
    /// </summary>
    private void TableItems()
    {
        tableItemCount--;
        GameSave.SetChapterInt(objGUID + "TableItems", tableItemCount);
        if (tableItemCount < 1)
        {
            talkBlockers.letItBegin();
        }
    }

    /// <summary>
    /// Skipping marks the game won at once. It then slides the machine to its last position,
    /// puzzlePositions[3], after a 1 s delay, and goes to the valve stage as a skipped reload does.
    /// </summary>
    public void Skip()
    {
        MiniGame_Win();
        // Ugh and Start read this flag on a later load to jump straight to the valve stage, and
        // FillingBottleAnim withholds achievement 6 when it is set.
        if (GameSave.GetChapterInt("L03skipped", -1) == -1)
        {
            GameSave.SetChapterInt("L03skipped", 1);
        }

        iTween.MoveTo(machineBack, iTween.Hash(new object[]
        {
            "delay", 
            1f, 
            "position", 
            puzzlePositions[3], 
            "time", 
            2f, 
            "islocal", 
            true
        }));
        StartCoroutine(WaitToStartBottle(2f));
        thePuzzleState = 3;
    }

    /// <summary>
    /// Setting L03machine means a later Start skips the entry slide, and Ugh calls this again on
    /// reload. The machine noise plays as a loop on the shared environment source.
    /// </summary>
    private void BeginGame()
    {
        MiniGame_Initialize(gameObject);
        if (GameSave.GetChapterInt("L03machine", -1) == -1)
        {
            GameSave.SetChapterInt("L03machine", 1);
        }

        SceneController.instance.envAudioSource.audio.clip = machineNoise;
        SceneController.instance.envAudioSource.loop = true;
        SceneController.instance.envAudioSource.Play();
    }

    /// <summary>
    /// Runs d seconds after Start. A missing L03machine counts as 0, not started. If started, not
    /// skipped and not complete, the game restarts with BeginGame. If started and skipped but
    /// puzzleActuallyComplete is still unset, NoHintsAllowed(1) is called.
    /// </summary>
    private IEnumerator Ugh(float d)
    {
        yield return new WaitForSeconds(d);
        if (GameSave.GetChapterInt("L03machine", 0) == 1
            && GameSave.GetChapterInt("L03skipped", 0) != 1 
            && GameSave.GetChapterInt("puzzleActuallyComplete", -1) != 1)
        {
            BeginGame();
        }

        if (GameSave.GetChapterInt("L03machine", 0) == 1 
            && GameSave.GetChapterInt("L03skipped", 0) == 1 
            && GameSave.GetChapterInt("puzzleActuallyComplete", -1) == -1)
        {
            NoHint.instance.NoHintsAllowed(1);
        }
    }

    private void Start()
    {
        StartCoroutine(Ugh(0.25f));
        previousGreenTick = 3;
        // Any inspector value is replaced here, so positions must be changed in this code.
        puzzlePositions = new Vector3[4];
        puzzlePositions[0] = new Vector3(99.09f, -261.33f, 0f);
        puzzlePositions[1] = new Vector3(88.55f, -55.08f, 0f);
        puzzlePositions[2] = new Vector3(103.46f, 164.72f, 0f);
        puzzlePositions[3] = new Vector3(-176.41f, 292.68f, 0f);
        // Progress lights start dark; index 0, the red miss light, is left as is.
        gaugePuzzleLights[1].Hide();
        gaugePuzzleLights[2].Hide();
        gaugePuzzleLights[3].Hide();
        tableItemCount = GameSave.GetChapterInt(objGUID + "TableItems", 8);
        screenPuzzleDone = false;
        canBlink = true;
        holdOnBuddy = false;
        gaugePuzzleStep = 1;
        ignoreInput = false;
        arrowTime = 0f;
        // currentGreenTick is still 0 here, so the first tick is 1..4.
        RandomTick();
        thePuzzleState = 0;

        // The entry slide plays only on a first visit, before BeginGame has stored L03machine.
        if (GameSave.GetChapterInt("L03machine", -1) == -1)
        {
            iTween.MoveTo(machineBack, iTween.Hash(new object[]
            {
                "position", 
                puzzlePositions[0], 
                "time", 
                2f, 
                "islocal", 
                true
            }));
        }

        // A skipped game reloads straight into the valve stage: hints are turned off, and the
        // machine slides to the last position while the valve hotspot appears after 2 s.
        if (GameSave.GetChapterInt("L03skipped", 0) == 1)
        {
            NoHint.instance.NoHintsAllowed(0);
            StartCoroutine(WaitToStartBottle(2f));
            iTween.MoveTo(machineBack, iTween.Hash(new object[]
            {
                "delay", 
                1f, 
                "position", 
                puzzlePositions[3], 
                "time", 
                2f, 
                "islocal", 
                true
            }));
            thePuzzleState = 3;
        }

        // Draws the current dial steps. Dial 0's screen group uses step 4 → 0, 1 → 2, 2 → 1, 3 →
        // 3, and a step outside 1..4 hides all four lights and screens.
        if (rotatorSwitches[0].currentStep == 4)
        {
            switchLights_01[0].Show();
        }
        else
        {
            switchLights_01[0].Hide();
        }

        if (rotatorSwitches[0].currentStep == 1)
        {
            switchLights_01[1].Show();
        }
        else
        {
            switchLights_01[1].Hide();
        }

        if (rotatorSwitches[0].currentStep == 2)
        {
            switchLights_01[2].Show();
        }
        else
        {
            switchLights_01[2].Hide();
        }

        if (rotatorSwitches[0].currentStep == 3)
        {
            switchLights_01[3].Show();
        }
        else
        {
            switchLights_01[3].Hide();
        }

        if (rotatorSwitches[0].currentStep == 4)
        {
            screenGroup_01[0].Show();
        }
        else
        {
            screenGroup_01[0].Hide();
        }

        if (rotatorSwitches[0].currentStep == 1)
        {
            screenGroup_01[2].Show();
        }
        else
        {
            screenGroup_01[2].Hide();
        }

        if (rotatorSwitches[0].currentStep == 2)
        {
            screenGroup_01[1].Show();
        }
        else
        {
            screenGroup_01[1].Hide();
        }

        if (rotatorSwitches[0].currentStep == 3)
        {
            screenGroup_01[3].Show();
        }
        else
        {
            screenGroup_01[3].Hide();
        }

        // Dial 1's screen group uses step 4 → 0, 1 → 2, 2 → 3, 3 → 1.
        if (rotatorSwitches[1].currentStep == 4)
        {
            switchLights_02[0].Show();
        }
        else
        {
            switchLights_02[0].Hide();
        }

        if (rotatorSwitches[1].currentStep == 1)
        {
            switchLights_02[1].Show();
        }
        else
        {
            switchLights_02[1].Hide();
        }

        if (rotatorSwitches[1].currentStep == 2)
        {
            switchLights_02[2].Show();
        }
        else
        {
            switchLights_02[2].Hide();
        }

        if (rotatorSwitches[1].currentStep == 3)
        {
            switchLights_02[3].Show();
        }
        else
        {
            switchLights_02[3].Hide();
        }

        if (rotatorSwitches[1].currentStep == 4)
        {
            screenGroup_02[0].Show();
        }
        else
        {
            screenGroup_02[0].Hide();
        }

        if (rotatorSwitches[1].currentStep == 1)
        {
            screenGroup_02[2].Show();
        }
        else
        {
            screenGroup_02[2].Hide();
        }

        if (rotatorSwitches[1].currentStep == 2)
        {
            screenGroup_02[3].Show();
        }
        else
        {
            screenGroup_02[3].Hide();
        }

        if (rotatorSwitches[1].currentStep == 3)
        {
            screenGroup_02[1].Show();
        }
        else
        {
            screenGroup_02[1].Hide();
        }

        // Dial 2's screen group uses step 4 → 3, 1 → 2, 2 → 1, 3 → 0.
        if (rotatorSwitches[2].currentStep == 4)
        {
            switchLights_03[0].Show();
        }
        else
        {
            switchLights_03[0].Hide();
        }

        if (rotatorSwitches[2].currentStep == 1)
        {
            switchLights_03[1].Show();
        }
        else
        {
            switchLights_03[1].Hide();
        }

        if (rotatorSwitches[2].currentStep == 2)
        {
            switchLights_03[2].Show();
        }
        else
        {
            switchLights_03[2].Hide();
        }

        if (rotatorSwitches[2].currentStep == 3)
        {
            switchLights_03[3].Show();
        }
        else
        {
            switchLights_03[3].Hide();
        }

        if (rotatorSwitches[2].currentStep == 4)
        {
            screenGroup_03[3].Show();
        }
        else
        {
            screenGroup_03[3].Hide();
        }

        if (rotatorSwitches[2].currentStep == 1)
        {
            screenGroup_03[2].Show();
        }
        else
        {
            screenGroup_03[2].Hide();
        }

        if (rotatorSwitches[2].currentStep == 2)
        {
            screenGroup_03[1].Show();
        }
        else
        {
            screenGroup_03[1].Hide();
        }

        if (rotatorSwitches[2].currentStep == 3)
        {
            screenGroup_03[0].Show();
        }
        else
        {
            screenGroup_03[0].Hide();
        }

        // Values lie in 0..10 and are distinct within each array. A shared offset mod 11 keeps
        // them distinct, which CheckSwitch relies on to spot the last entry by value.
        threeSwitch = new int[3] { 0, 3, 5 };
        fourSwitch = new int[4] { 0, 3, 5, 10 };
        fiveSwitch = new int[5] { 2, 5, 7, 9, 10 };
        memoryStep = 0;
        howManySwitchesHit = -1;
        // Makes MemoryGame start the intro once, on the first frame of state 2.
        playingSequence = true;
        memoryCanTakeInput = true;
        memoryStart = true;
        // The memory switches stay hidden through the earlier stages; WinBlink shows the hotspots
        // and resting sprites.
        for (int i = 0; i < memorySwitchHotSpots.Length; i++)
        {
            memorySwitchHotSpots[i].Hide();
        }

        for (int j = 0; j < memorySwitches.Length; j += 2)
        {
            memorySwitches[j].Hide();
        }

        for (int k = 1; k < memoryLights.Length; k += 2)
        {
            memoryLights[k].Hide();
        }

        memoryLightFail.Hide();
    }

    /// <summary>
    /// arrowTime is advanced before the switch, so it keeps growing outside the gauge stage too.
    /// </summary>
    private void Update()
    {
        arrowTime += Time.deltaTime * arrowSpeed;
        switch (thePuzzleState)
        {
        case 0:
            NeedlePuzzle();
            break;
        case 1:
            ScreenPuzzle();
            break;
        case 2:
            MemoryGame();
            break;
        }
    }

    /// <summary>
    /// Seeds from the clock, then moves the tick on by 1..4 mod 7, so it never lands on the tick it
    /// left. Example: tick 5 plus 3 gives 8, which wraps to 1.
    /// </summary>
    private void RandomTick()
    {
        UnityEngine.Random.seed = (int)DateTime.UtcNow.Ticks;
        currentGreenTick = (int)Mathf.Repeat(currentGreenTick + UnityEngine.Random.Range(1, 5), 7f);
        foreach (ShowHide showHide in greenTicks)
        {
            showHide.Hide();
        }

        greenTicks[currentGreenTick].Show();
    }

    /// <summary>
    /// Fades the red light out over 0.75 s. After d it hides the miss light and snaps alpha back to
    /// 1, so the next blink starts fully visible.
    /// </summary>
    private IEnumerator BlinkingRedDelay(float d)
    {
        iTween.FadeTo(gaugeRedLight, 0f, 0.75f);
        yield return new WaitForSeconds(d);
        gaugePuzzleLights[0].Hide();
        iTween.FadeTo(gaugeRedLight, 1f, 0f);
        canBlink = true;
    }

    /// <summary>
    /// Counts only after some progress (step above 1) and outside the input lock; a miss at step 1
    /// does nothing.
    /// </summary>
    public void NeedleMiss()
    {
        if (gaugePuzzleStep > 1 && !ignoreInput)
        {
            Debug.Log("missed...");
            ignoreInput = true;
            StartCoroutine(DelayInput(0.05f));
            gaugePuzzleStep = 1;
            gaugePuzzleLights[1].Hide();
            gaugePuzzleLights[2].Hide();
            gaugePuzzleLights[3].Hide();
            // Only one red blink runs at a time; progress is still reset during a blink.
            if (canBlink)
            {
                canBlink = false;
                gaugePuzzleLights[0].Show();
                StartCoroutine(BlinkingRedDelay(2f));
            }

            RandomTick();
        }
    }

    /// <summary>
    /// The hit itself does not read the arrow angle. Every call outside the 0.25 s hold starts
    /// TesterProofingGauge, while a new tick is picked only outside the shorter ignoreInput lock.
    /// </summary>
    public void NeedleHit()
    {
        if (!holdOnBuddy)
        {
            holdOnBuddy = true;
            StartCoroutine(TesterProofingGauge(0.25f));
            if (gaugePuzzleStep < 5 && !ignoreInput)
            {
                ignoreInput = true;
                StartCoroutine(DelayInput(0.1f));
                RandomTick();
            }
        }
    }

    /// <summary>
    /// Speeds are 150, 300 and 450 degrees per second for steps 1..3. At step 4, thePuzzleState++
    /// makes Update stop calling this, so the slide and hotspot reveal run once.
    /// </summary>
    private void NeedlePuzzle()
    {
        if (gaugePuzzleStep == 1)
        {
            arrowSpeed = 150f;
        }
        else if (gaugePuzzleStep == 2)
        {
            arrowSpeed = 300f;
        }
        else if (gaugePuzzleStep == 3)
        {
            arrowSpeed = 450f;
        }
        else if (gaugePuzzleStep == 4)
        {
            iTween.MoveTo(machineBack, iTween.Hash(new object[]
            {
                "position", 
                puzzlePositions[1], 
                "time", 
                2f, 
                "islocal", 
                true
            }));
            for (int i = 0; i < switchHotSpots.Length; i++)
            {
                switchHotSpots[i].Show();
            }
            thePuzzleState++;
        }

        // Read before the new rotation is set, so the sector test uses the previous frame's angle.
        float arrowAngle = gaugeArrow.transform.localEulerAngles.z;
        gaugeArrow.transform.rotation = Quaternion.AngleAxis(Mathf.PingPong(arrowTime, 310f), gaugeArrow.transform.forward);

        // 310 degrees split into seven sectors of 44.29; sector i covers i·44.29 to (i+1)·44.29.
        // Example: 100° lies in 88.58..132.87, sector 2, so the green button shows only when
        // currentGreenTick is 2. An angle exactly on a border changes neither button that frame.
        if (arrowAngle > 0f && arrowAngle < 44.29f)
        {
            if (currentGreenTick == 0)
            {
                gaugePuzzleButton[1].Show();
                gaugePuzzleButton[0].Hide();
            }
            else
            {
                gaugePuzzleButton[1].Hide();
                gaugePuzzleButton[0].Show();
            }
        }

        if (arrowAngle > 44.29f && arrowAngle < 88.58f)
        {
            if (currentGreenTick == 1)
            {
                gaugePuzzleButton[1].Show();
                gaugePuzzleButton[0].Hide();
            }
            else
            {
                gaugePuzzleButton[1].Hide();
                gaugePuzzleButton[0].Show();
            }
        }

        if (arrowAngle > 88.58f && arrowAngle < 132.87f)
        {
            if (currentGreenTick == 2)
            {
                gaugePuzzleButton[1].Show();
                gaugePuzzleButton[0].Hide();
            }
            else
            {
                gaugePuzzleButton[1].Hide();
                gaugePuzzleButton[0].Show();
            }
        }

        if (arrowAngle > 132.87f && arrowAngle < 177.16f)
        {
            if (currentGreenTick == 3)
            {
                gaugePuzzleButton[1].Show();
                gaugePuzzleButton[0].Hide();
            }
            else
            {
                gaugePuzzleButton[1].Hide();
                gaugePuzzleButton[0].Show();
            }
        }

        if (arrowAngle > 177.16f && arrowAngle < 221.45f)
        {
            if (currentGreenTick == 4)
            {
                gaugePuzzleButton[1].Show();
                gaugePuzzleButton[0].Hide();
            }
            else
            {
                gaugePuzzleButton[1].Hide();
                gaugePuzzleButton[0].Show();
            }
        }

        if (arrowAngle > 221.45f && arrowAngle < 265.74f)
        {
            if (currentGreenTick == 5)
            {
                gaugePuzzleButton[1].Show();
                gaugePuzzleButton[0].Hide();
            }
            else
            {
                gaugePuzzleButton[1].Hide();
                gaugePuzzleButton[0].Show();
            }
        }

        if (arrowAngle > 265.74f && arrowAngle < 310f)
        {
            if (currentGreenTick == 6)
            {
                gaugePuzzleButton[1].Show();
                gaugePuzzleButton[0].Hide();
            }
            else
            {
                gaugePuzzleButton[1].Hide();
                gaugePuzzleButton[0].Show();
            }
        }

        // Redraws the tick every frame, so only the tick at currentGreenTick is shown.
        foreach (ShowHide showHide in greenTicks)
        {
            showHide.Hide();
        }

        greenTicks[currentGreenTick].Show();
    }

    private void ScreenPuzzle()
    {
    }

    /// <summary>
    /// Blinks screen index 3 of all three groups: four on and three off, seven waits of d. With
    /// 0.35 s that is 2.45 s before the slide to the memory stage.
    /// </summary>
    private IEnumerator WinBlink(float d)
    {
        screenGroup_01[3].Show();
        screenGroup_02[3].Show();
        screenGroup_03[3].Show();
        yield return new WaitForSeconds(d);
        screenGroup_01[3].Hide();
        screenGroup_02[3].Hide();
        screenGroup_03[3].Hide();
        yield return new WaitForSeconds(d);
        screenGroup_01[3].Show();
        screenGroup_02[3].Show();
        screenGroup_03[3].Show();
        yield return new WaitForSeconds(d);
        screenGroup_01[3].Hide();
        screenGroup_02[3].Hide();
        screenGroup_03[3].Hide();
        yield return new WaitForSeconds(d);
        screenGroup_01[3].Show();
        screenGroup_02[3].Show();
        screenGroup_03[3].Show();
        yield return new WaitForSeconds(d);
        screenGroup_01[3].Hide();
        screenGroup_02[3].Hide();
        screenGroup_03[3].Hide();
        yield return new WaitForSeconds(d);
        screenGroup_01[3].Show();
        screenGroup_02[3].Show();
        screenGroup_03[3].Show();
        yield return new WaitForSeconds(d);
        iTween.MoveTo(machineBack, iTween.Hash(new object[]
        {
            "position", 
            puzzlePositions[2], 
            "time", 
            2f, 
            "islocal", 
            true
        }));
        thePuzzleState = 2;
        // The memory switches are revealed only once, guarded by memoryStart.
        if (memoryStart)
        {
            memoryStart = false;
            for (int i = 0; i < memorySwitchHotSpots.Length; i++)
            {
                memorySwitchHotSpots[i].Show();
            }

            for (int j = 0; j < memorySwitches.Length; j += 2)
            {
                memorySwitches[j].Show();
            }

            for (int k = 1; k < memoryLights.Length; k += 2)
            {
                memoryLights[k].Hide();
            }
        }
    }

    /// <summary>
    /// Matches only dial steps 3, 2, 4 in that order. It hides the dial hotspots, blinks the
    /// screens and plays the success sound after 1 s.
    /// </summary>
    private void CheckScreenPuzzleWin()
    {
        if (!screenPuzzleDone && rotatorSwitches[0].currentStep == 3 && rotatorSwitches[1].currentStep == 2 && rotatorSwitches[2].currentStep == 4)
        {
            screenPuzzleDone = true;
            for (int i = 0; i < switchHotSpots.Length; i++)
            {
                switchHotSpots[i].Hide();
            }
            StartCoroutine(WinBlink(0.35f));
            StartCoroutine(rightSwitchBeep(1f));
        }
    }

    /// <summary>
    /// Called after a dial turns. The win is checked before the lock so a solved puzzle does not
    /// re-lock its hotspots. It is checked again after the redraw, where a solved puzzle is not
    /// won a second time.
    /// </summary>
    private void UpdateLights()
    {
        // The lock below reshows the dial hotspots after 0.35 s, so it must be skipped once the
        // puzzle is solved.
        CheckScreenPuzzleWin();
        if (!screenPuzzleDone)
        {
            StartCoroutine(TesterProofingScreen(0.35f));
        }

        if (rotatorSwitches[0].currentStep == 4)
        {
            switchLights_01[0].Show();
        }
        else
        {
            switchLights_01[0].Hide();
        }

        if (rotatorSwitches[0].currentStep == 1)
        {
            switchLights_01[1].Show();
        }
        else
        {
            switchLights_01[1].Hide();
        }

        if (rotatorSwitches[0].currentStep == 2)
        {
            switchLights_01[2].Show();
        }
        else
        {
            switchLights_01[2].Hide();
        }

        if (rotatorSwitches[0].currentStep == 3)
        {
            switchLights_01[3].Show();
        }
        else
        {
            switchLights_01[3].Hide();
        }

        if (rotatorSwitches[0].currentStep == 4)
        {
            screenGroup_01[0].Show();
        }
        else
        {
            screenGroup_01[0].Hide();
        }

        if (rotatorSwitches[0].currentStep == 1)
        {
            screenGroup_01[2].Show();
        }
        else
        {
            screenGroup_01[2].Hide();
        }

        if (rotatorSwitches[0].currentStep == 2)
        {
            screenGroup_01[1].Show();
        }
        else
        {
            screenGroup_01[1].Hide();
        }

        if (rotatorSwitches[0].currentStep == 3)
        {
            screenGroup_01[3].Show();
        }
        else
        {
            screenGroup_01[3].Hide();
        }

        if (rotatorSwitches[1].currentStep == 4)
        {
            switchLights_02[0].Show();
        }
        else
        {
            switchLights_02[0].Hide();
        }

        if (rotatorSwitches[1].currentStep == 1)
        {
            switchLights_02[1].Show();
        }
        else
        {
            switchLights_02[1].Hide();
        }

        if (rotatorSwitches[1].currentStep == 2)
        {
            switchLights_02[2].Show();
        }
        else
        {
            switchLights_02[2].Hide();
        }

        if (rotatorSwitches[1].currentStep == 3)
        {
            switchLights_02[3].Show();
        }
        else
        {
            switchLights_02[3].Hide();
        }

        if (rotatorSwitches[1].currentStep == 4)
        {
            screenGroup_02[0].Show();
        }
        else
        {
            screenGroup_02[0].Hide();
        }

        if (rotatorSwitches[1].currentStep == 1)
        {
            screenGroup_02[2].Show();
        }
        else
        {
            screenGroup_02[2].Hide();
        }

        if (rotatorSwitches[1].currentStep == 2)
        {
            screenGroup_02[3].Show();
        }
        else
        {
            screenGroup_02[3].Hide();
        }

        if (rotatorSwitches[1].currentStep == 3)
        {
            screenGroup_02[1].Show();
        }
        else
        {
            screenGroup_02[1].Hide();
        }

        if (rotatorSwitches[2].currentStep == 4)
        {
            switchLights_03[0].Show();
        }
        else
        {
            switchLights_03[0].Hide();
        }

        if (rotatorSwitches[2].currentStep == 1)
        {
            switchLights_03[1].Show();
        }
        else
        {
            switchLights_03[1].Hide();
        }

        if (rotatorSwitches[2].currentStep == 2)
        {
            switchLights_03[2].Show();
        }
        else
        {
            switchLights_03[2].Hide();
        }

        if (rotatorSwitches[2].currentStep == 3)
        {
            switchLights_03[3].Show();
        }
        else
        {
            switchLights_03[3].Hide();
        }

        if (rotatorSwitches[2].currentStep == 4)
        {
            screenGroup_03[3].Show();
        }
        else
        {
            screenGroup_03[3].Hide();
        }

        if (rotatorSwitches[2].currentStep == 1)
        {
            screenGroup_03[2].Show();
        }
        else
        {
            screenGroup_03[2].Hide();
        }

        if (rotatorSwitches[2].currentStep == 2)
        {
            screenGroup_03[1].Show();
        }
        else
        {
            screenGroup_03[1].Hide();
        }

        if (rotatorSwitches[2].currentStep == 3)
        {
            screenGroup_03[0].Show();
        }
        else
        {
            screenGroup_03[0].Hide();
        }

        CheckScreenPuzzleWin();
    }

    /// <summary>
    /// s must be an even sprite index. It shows the pressed sprite for 0.35 s and hides every
    /// hotspot, then reopens input, for both playback and player presses.
    /// </summary>
    private IEnumerator SwitchOnOff(int s)
    {
        memorySwitches[s].Hide();
        memorySwitches[s + 1].Show();
        for (int i = 0; i < memorySwitchHotSpots.Length; i++)
        {
            memorySwitchHotSpots[i].Hide();
        }

        yield return new WaitForSeconds(0.35f);
        memorySwitches[s].Show();
        memorySwitches[s + 1].Hide();
        memoryCanTakeInput = true;
    }

    /// <summary>
    /// Waits 3d, then flashes light 1, lights 1–2 and lights 1–3 with matching glows (new int[1] is
    /// {0}). With d = 0.25 that takes 2 s, then new sequences are drawn.
    /// </summary>
    private IEnumerator YellowLightIntro(float d)
    {
        HideAllMemoryHS();
        yield return new WaitForSeconds(d * 3f);
        memoryLights[1].Show();
        StartCoroutine(YellowLightGlow(0.25f, new int[1]));
        yield return new WaitForSeconds(d);
        memoryLights[1].Hide();
        yield return new WaitForSeconds(d);
        memoryLights[1].Show();
        memoryLights[2].Show();
        StartCoroutine(YellowLightGlow(0.25f, new int[2] { 0, 1 }));
        yield return new WaitForSeconds(d);
        memoryLights[1].Hide();
        memoryLights[2].Hide();
        yield return new WaitForSeconds(d);
        memoryLights[1].Show();
        memoryLights[2].Show();
        memoryLights[3].Show();
        StartCoroutine(YellowLightGlow(0.25f, new int[3] { 0, 1, 2 }));
        yield return new WaitForSeconds(d);
        memoryLights[1].Hide();
        memoryLights[2].Hide();
        memoryLights[3].Hide();
        RandomSequences();
    }

    /// <summary>
    /// Each entry of g is a memoryLightGlow index; they are shown together and hidden after d.
    /// </summary>
    private IEnumerator YellowLightGlow(float d, int[] g)
    {
        for (int i = 0; i < g.Length; i++)
        {
            memoryLightGlow[g[i]].Show();
        }

        yield return new WaitForSeconds(d);
        for (int j = 0; j < g.Length; j++)
        {
            memoryLightGlow[g[j]].Hide();
        }
    }

    /// <summary>
    /// Shows the fail light for d, then restarts the intro, which redraws sequences. The
    /// PlayerPrefs flag set here blocks achievement 7 later.
    /// </summary>
    private IEnumerator RedLightFail(float d)
    {
        HideAllMemoryHS();
        memoryLightFail.Show();
        yield return new WaitForSeconds(d);
        memoryLightFail.Hide();
        StartCoroutine(YellowLightIntro(0.35f));
        SceneController.instance.sfxAudioSource.PlayOneShot(memoryFailSound);
        PlayerPrefs.SetInt(GameSave.instance.CurrentPlayerGUID + "_memoryfail", 1);
    }

    /// <summary>
    /// Range(0, 10) gives 0..9, added to every entry mod 11. Example: offset 7 turns {0,3,5} into
    /// {7,10,1}. Shifts stack, because the arrays are changed in place.
    /// </summary>
    private void RandomSequences()
    {
        UnityEngine.Random.seed = (int)DateTime.UtcNow.Ticks;
        int offset = UnityEngine.Random.Range(0, 10);
        for (int i = 0; i < threeSwitch.Length; i++)
        {
            threeSwitch[i] = (int)Mathf.Repeat(threeSwitch[i] + offset, 11f);
        }

        for (int j = 0; j < fourSwitch.Length; j++)
        {
            fourSwitch[j] = (int)Mathf.Repeat(fourSwitch[j] + offset, 11f);
        }

        for (int k = 0; k < fiveSwitch.Length; k++)
        {
            fiveSwitch[k] = (int)Mathf.Repeat(fiveSwitch[k] + offset, 11f);
        }

        Debug.Log("3 switch sequence is: " + threeSwitch[0] + " " + threeSwitch[1] + " " + threeSwitch[2]);
        Debug.Log("4 switch sequence is: " + fourSwitch[0] + " " + fourSwitch[1] + " " + fourSwitch[2] + " " + fourSwitch[3]);
        Debug.Log("5 switch sequence is: " + fiveSwitch[0] + " " + fiveSwitch[1] + " " + fiveSwitch[2] + " " + fiveSwitch[3] + " " + fiveSwitch[4]);
        // Playback starts here only at stage 0, the state after the first intro and after any
        // failure.
        if (memoryStep == 0)
        {
            StartCoroutine(PlaySequence(1f));
        }
    }

    /// <summary>
    /// Plays the sequence for memoryStep: hide hotspots, wait 2d, then press one switch every d
    /// (entry × 2 is its resting sprite), then show the hotspots.
    /// </summary>
    private IEnumerator PlaySequence(float d)
    {
        if (memoryStep == 0)
        {
            cheatBox.Text = "3 switch sequence is: " + threeSwitch[0] + " " + threeSwitch[1] + " " + threeSwitch[2];
            HideAllMemoryHS();
            yield return new WaitForSeconds(d * 2f);
            StartCoroutine(SwitchOnOff(threeSwitch[0] * 2));
            yield return new WaitForSeconds(d);
            StartCoroutine(SwitchOnOff(threeSwitch[1] * 2));
            yield return new WaitForSeconds(d);
            StartCoroutine(SwitchOnOff(threeSwitch[2] * 2));
            yield return new WaitForSeconds(d);
            ShowAllMemoryHS();
        }

        if (memoryStep == 1)
        {
            cheatBox.Text = "4 switch sequence is: " + fourSwitch[0] + " " + fourSwitch[1] + " " + fourSwitch[2] + " " + fourSwitch[3];
            HideAllMemoryHS();
            yield return new WaitForSeconds(d * 2f);
            StartCoroutine(SwitchOnOff(fourSwitch[0] * 2));
            yield return new WaitForSeconds(d);
            StartCoroutine(SwitchOnOff(fourSwitch[1] * 2));
            yield return new WaitForSeconds(d);
            StartCoroutine(SwitchOnOff(fourSwitch[2] * 2));
            yield return new WaitForSeconds(d);
            StartCoroutine(SwitchOnOff(fourSwitch[3] * 2));
            yield return new WaitForSeconds(d);
            ShowAllMemoryHS();
        }

        if (memoryStep == 2)
        {
            cheatBox.Text = "5 switch sequence is: " + fiveSwitch[0] + " " + fiveSwitch[1] + " " + fiveSwitch[2] + " " + fiveSwitch[3] + " " + fiveSwitch[4];
            HideAllMemoryHS();
            yield return new WaitForSeconds(d * 2f);
            StartCoroutine(SwitchOnOff(fiveSwitch[0] * 2));
            yield return new WaitForSeconds(d);
            StartCoroutine(SwitchOnOff(fiveSwitch[1] * 2));
            yield return new WaitForSeconds(d);
            StartCoroutine(SwitchOnOff(fiveSwitch[2] * 2));
            yield return new WaitForSeconds(d);
            StartCoroutine(SwitchOnOff(fiveSwitch[3] * 2));
            yield return new WaitForSeconds(d);
            StartCoroutine(SwitchOnOff(fiveSwitch[4] * 2));
            yield return new WaitForSeconds(d);
            ShowAllMemoryHS();
        }
    }

    private IEnumerator rightSwitchBeep(float d)
    {
        yield return new WaitForSeconds(d);
        SceneController.instance.sfxAudioSource.PlayOneShot(memorySuccess);
    }

    /// <summary>
    /// s is a sprite index (even), so s / 2 gives the switch number compared with the sequences.
    /// A press counts only while input is open; one made while it is closed is ignored. Each stage
    /// ends in a return so that a stage that changes memoryStep does not fall through into the
    /// next stage's check.
    /// </summary>
    public void CheckSwitch(int s)
    {
        // Set even for a press that the input lock then ignores.
        actualSwitchHit = s / 2;
        Debug.Log("switchYouHit is " + actualSwitchHit);
        if (memoryCanTakeInput)
        {
            memoryCanTakeInput = false;
            howManySwitchesHit++;
            StartCoroutine(SwitchOnOff(s));
        }
        else
        {
            return;
        }

        if (memoryStep == 0)
        {
            Debug.Log(howManySwitchesHit + "switches hit");
            // Compares the press with the entry at its position in the round.
            if (actualSwitchHit == threeSwitch[howManySwitchesHit])
            {
                // Entries are distinct, so matching the last value can only happen at the last
                // position.
                if (actualSwitchHit == threeSwitch[2])
                {
                    HideAllMemoryHS();
                    howManySwitchesHit = -1;
                    // Stage 0 done: glow 0 and light 1 stay on, the count resets, and the
                    // four-switch sequence plays.
                    StartCoroutine(YellowLightGlow(0.5f, new int[1]));
                    memoryLights[1].Show();
                    memoryStep = 1;
                    StartCoroutine(rightSwitchBeep(1f));
                    StartCoroutine(PlaySequence(1f));
                    return;
                }
                else
                {
                    Debug.Log("well you hit the right one.");
                    // SwitchOnOff has just hidden the hotspots; they are shown again at once, but
                    // input stays closed until its 0.35 s wait ends.
                    ShowAllMemoryHS();
                }
            }
            else
            {
                Debug.Log("wrong switch. good job.");
                // Any wrong press drops back to stage 0; RedLightFail replays the intro and
                // reshuffles.
                howManySwitchesHit = -1;
                memoryStep = 0;
                StartCoroutine(RedLightFail(0.5f));
                HideAllMemoryHS();
            }
        }

        if (memoryStep == 1)
        {
            Debug.Log(howManySwitchesHit + "switches hit");
            if (actualSwitchHit == fourSwitch[howManySwitchesHit])
            {
                if (actualSwitchHit == fourSwitch[3])
                {
                    HideAllMemoryHS();
                    howManySwitchesHit = -1;
                    StartCoroutine(YellowLightGlow(0.5f, new int[1] { 1 }));
                    // Stage 1 done: light 2 joins light 1.
                    memoryLights[2].Show();
                    memoryStep = 2;
                    StartCoroutine(rightSwitchBeep(0.1f));
                    StartCoroutine(PlaySequence(1f));
                    return;
                }
                else
                {
                    Debug.Log("well you hit the right one idiot");
                    ShowAllMemoryHS();
                }
            }
            else
            {
                Debug.Log("wrong switch. good job.");
                howManySwitchesHit = -1;
                memoryStep = 0;
                StartCoroutine(RedLightFail(0.5f));
                // A failure clears the progress lights earned so far.
                memoryLights[1].Hide();
                HideAllMemoryHS();
            }
        }

        if (memoryStep == 2)
        {
            if (actualSwitchHit == fiveSwitch[howManySwitchesHit])
            {
                if (actualSwitchHit == fiveSwitch[4])
                {
                    HideAllMemoryHS();
                    StartCoroutine(YellowLightGlow(0.5f, new int[1] { 2 }));
                    memoryLights[3].Show();
                    // Marks the switches solved for achievement 7, then moves to the valve stage
                    // as Skip does.
                    GameSave.SetChapterInt("switchesActuallyDone", 1);
                    StartCoroutine(WaitToStartBottle(2f));
                    iTween.MoveTo(machineBack, iTween.Hash(new object[]
                    {
                        "delay", 
                        1f, 
                        "position", 
                        puzzlePositions[3], 
                        "time", 
                        2f, 
                        "islocal", 
                        true
                    }));
                    StartCoroutine(rightSwitchBeep(0.1f));
                    thePuzzleState = 3;
                    return;
                }
                else
                {
                    ShowAllMemoryHS();
                }
            }
            else
            {
                howManySwitchesHit = -1;
                memoryStep = 0;
                StartCoroutine(RedLightFail(0.5f));
                memoryLights[1].Hide();
                memoryLights[2].Hide();
                HideAllMemoryHS();
            }
        }
    }

    private void HideAllMemoryHS()
    {
        for (int i = 0; i < memorySwitchHotSpots.Length; i++)
        {
            memorySwitchHotSpots[i].Hide();
        }
    }

    private void ShowAllMemoryHS()
    {
        for (int i = 0; i < memorySwitchHotSpots.Length; i++)
        {
            memorySwitchHotSpots[i].Show();
        }
    }

    /// <summary>
    /// Runs the intro once when state 2 begins; later rounds restart from RedLightFail.
    /// </summary>
    private void MemoryGame()
    {
        if (playingSequence)
        {
            playingSequence = false;
            HideAllMemoryHS();
            StartCoroutine(YellowLightIntro(0.25f));
        }
    }

    /// <summary>
    /// Hides the valve hotspot so the valve cannot be started twice, then plays the pour. The
    /// liquid moves linearly for 3 s, while the woosh grows and drifts 35 units over 3.5 s and
    /// fades from 1 s. After about 3.1 s the vial is shown and the game is won.
    /// </summary>
    private IEnumerator FillingBottleAnim(float d)
    {
        ValveHotSpot.Hide();
        animValve.Play();
        liquidDown.Show();
        yield return new WaitForSeconds(0.1f);
        iTween.MoveTo(liquidFill, iTween.Hash(new object[]
        {
            "position", 
            new Vector3(-1154.956f, -116.194f, -8f), 
            "time", 
            3f, 
            "islocal", 
            true, 
            "easetype", 
            "linear"
        }));
        showWoosh.Show();
        iTween.ScaleTo(woosh, new Vector3(265.7f, 496.9f, 1.7f), 3.5f);
        iTween.MoveAdd(woosh, new Vector3(35f, 0f, 0f), 3.5f);
        yield return new WaitForSeconds(1f);
        iTween.FadeTo(woosh, 0f, 2.5f);
        yield return new WaitForSeconds(2f);
        animValve.Stop();
        liquidDown.Hide();
        grabVial.Show();
        MiniGame_Win();
        // Achievement 6 is given only when the game was never skipped.
        if (GameSave.GetChapterInt("L03skipped", -1) == -1)
        {
            AchievementManager.instance.SubmitAchievement(6);
        }

        // Achievement 7 needs the switch stage finished in play, with no memory failure recorded
        // for this player.
        if (PlayerPrefs.GetInt(GameSave.instance.CurrentPlayerGUID + "_memoryfail", 0) != 1 && GameSave.GetChapterInt("switchesActuallyDone", 0) == 1)
        {
            Debug.Log("you actually finished the switch puzzle perfectly and here's your cookie :P");
            AchievementManager.instance.SubmitAchievement(7);
        }
    }

    /// <summary>
    /// Shows the valve hotspot after d seconds, opening the last stage.
    /// </summary>
    private IEnumerator WaitToStartBottle(float d)
    {
        yield return new WaitForSeconds(d);
        ValveHotSpot.Show();
    }

    private void FillBottle()
    {
        StartCoroutine(FillingBottleAnim(1f));
    }
}
