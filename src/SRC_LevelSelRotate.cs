/*
 * Drives a wheel of five chapter buttons on the level selection screen. Swipes, chapter taps and
 * the saved progress set how many 45-degree steps it turns, and each step rotates all buttons
 * together with iTween. Rotate starts one step and lowers m_iRotNumber, and Update starts the next
 * step once imTurning drops. Each finished tween calls ChangeButtons, which takes the button near
 * 315 degrees as the current chapter and from it sets the static
 * SRC_LevelSectionLoadLevel.selectedChapter, the localized titles and, through CheckProgression,
 * which mission buttons accept clicks given rank and last unlocked level. Every frame the title
 * keys of two buttons and the visibility of two others are also switched on whether chapter 1 is
 * selected.
 */
using com.sellaria;
using UnityEngine;

/// <summary>
/// Start registers this as an IInputListener, so InputManager forwards gestures here; of the
/// gesture callbacks, only OnSwipe acts.
/// </summary>
public class SRC_LevelSelRotate : MonoSingleton<SRC_LevelSelRotate>, IInputListener
{
    /// <summary>
    /// DirectionDown gives a negative z turn and DirectionUp a positive one; the explicit 1 makes
    /// DirectionUp equal 2.
    /// </summary>
    public enum ERotDirection : int
    {
        DirectionDown = 1,
        DirectionUp,
    }

    /// <summary>
    /// The rotation loops index 0 to 4, so at least five buttons are needed. Each needs a UILabel
    /// whose text is its chapter number and an SRC_EnableChild that switches its look.
    /// </summary>
    public GameObject[] buttons;
    /// <summary>
    /// Seconds per 45-degree step, passed as iTween's time, so a turn of three steps takes three
    /// times this.
    /// </summary>
    public float turnTime;

    // Chapter Label
    public UILocalize levelTitle;
    public UILocalize levelBrief;

    // Missions Labels
    public UILocalize mission1;
    public UILocalize mission2;
    public UILocalize mission3;
    public UILocalize mission4;

    public UILocalize mission1_sel;
    public UILocalize mission2_sel;
    public UILocalize mission3_sel;
    public UILocalize mission4_sel;

    // Mission Buttons
    public GameObject mission1Button;
    public GameObject mission2Button;
    public GameObject mission3Button;
    public GameObject mission4Button;

    public GameObject mission1ButtonSel;
    public GameObject mission2ButtonSel;
    public GameObject mission3ButtonSel;
    public GameObject mission4ButtonSel;

    //Only certain area of the screen will capture drag movement
    public UIWidget SwipeArea;

    // Locked levels
    public UILocalize unlockLevel_Title;
    public UILocalize unlockLevel;
    public UILocalize unlockLevel_Boss;

    /// <summary>
    /// Set by Rotate and cleared by ChangeButtons. While set, swipes, chapter taps and Update
    /// cannot start another step.
    /// </summary>
    bool imTurning = false;
    /// <summary>
    /// Holds the direction of the last Rotate so Update can turn the remaining steps of a
    /// multi-step turn the same way.
    /// </summary>
    ERotDirection m_eRotDir = ERotDirection.DirectionDown;

    /// <summary>
    /// These keys are fields and live between calls. If SetLevelButtons gets a name it does not
    /// match, it reapplies the keys left from the last matched chapter.
    /// </summary>
    string locTitle;
    string locBrief;

    /// <summary>
    /// Steps still to turn. Rotate lowers it before tweening, so a count of 3 gives the caller's
    /// own first step plus two more started from Update.
    /// </summary>
    int m_iRotNumber = 0;

    /// <summary>
    /// Cached in Start because the per-frame check deactivates one of them, and GameObject.Find
    /// only returns active objects.
    /// </summary>
    GameObject btn1change;
    GameObject btn2change;

    void Start()
    {
        // The reset to 0 lets SetLastChapterUnlocked apply chapter 1's state on first show, when
        // the wheel needs no turn.
        SRC_LevelSectionLoadLevel.selectedChapter = 0;
        // After these three calls, swipes come in through OnSwipe, and only those inside the
        // SwipeArea widget count.
        InputManager.Instance.AddListener(this);
        InputManager.Instance.EnableAreaGesture(true);
        InputManager.Instance.AddAreaGestureWidget(SwipeArea);
        // Depending on saved progress, this either starts a turn toward the right chapter or, when
        // chapter 1 already shows, applies the button state at once.
        ShowLevels();
        StartCoroutine(SRC_MainMenu.Instance.ClickButtonDelayed());

        btn1change = GameObject.Find("01 Button Lvl");
        btn2change = GameObject.Find("05 Button Lvl");
    }

    void Update()
    {
        // Steps run one at a time. A pending count starts the next step only after ChangeButtons
        // has cleared imTurning, and it keeps the stored direction.
        if(m_iRotNumber > 0 && !imTurning)
        {
            Rotate(m_eRotDir);
        }

        // Runs every frame, so the keys below are reassigned and the labels relocalized each
        // frame, not only when the chapter changes.
        CheckforChangedButtonConditionFTUE();
    }

    /// <summary>
    /// Chapter 1 gets its own layout. When it is selected, 01 is hidden, 05 is shown, and the
    /// titles on 02 and 03 read mission 1 and 2. Otherwise the reverse applies and they read
    /// mission 2 and 3.
    /// </summary>
    public void CheckforChangedButtonConditionFTUE()
    {
        // GameObject.Find returns null when no object has that name, so these lines throw unless
        // "02 Button Lvl" and "03 Button Lvl" exist and are active.
        GameObject change02 = GameObject.Find("02 Button Lvl").transform.FindChild("Normal").gameObject;
        GameObject change03 = GameObject.Find("03 Button Lvl").transform.FindChild("Normal").gameObject;

        if(SRC_LevelSectionLoadLevel.selectedChapter == 1)
        {
            btn1change.SetActive(false);
            btn2change.SetActive(true);

            UILocalize[] uilNormal02 = GameObject.Find("02 Button Lvl").transform.FindChild("Normal").transform.FindChild("Font_Resize1").GetComponentsInChildren<UILocalize>();
            foreach(UILocalize ui in uilNormal02)
            {
                // Only UILocalize components on objects named Title take the key. Others under
                // Font_Resize1 keep theirs.
                if(ui.gameObject.name == "Title")
                {
                    ui.key = "LevelSelection_But_Mission1";
                    ui.Localize();
                }
            }

           // The Selected variant gets the same key as Normal, so both looks of the button show
           // the same title.
           UILocalize[] uilSelect02 = GameObject.Find("02 Button Lvl").transform.FindChild("Selected").transform.FindChild("Font_Resize1").GetComponentsInChildren<UILocalize>();
            foreach(UILocalize ui in uilSelect02)
            {
                if(ui.gameObject.name == "Title")
                {
                    ui.key = "LevelSelection_But_Mission1";
                    ui.Localize();
                }
            }
            
            UILocalize[] uilNormal03 = GameObject.Find("03 Button Lvl").transform.FindChild("Normal").transform.FindChild("Font_Resize1").GetComponentsInChildren<UILocalize>();
            foreach(UILocalize ui in uilNormal03)
            {
                if(ui.gameObject.name == "Title")
                {
                    ui.key = "LevelSelection_But_Mission2";
                    ui.Localize();
                }
            }

            UILocalize[] uilSelect03 = GameObject.Find("03 Button Lvl").transform.FindChild("Selected").transform.FindChild("Font_Resize1").GetComponentsInChildren<UILocalize>();
            foreach(UILocalize ui in uilSelect03)
            {
                if(ui.gameObject.name == "Title")
                {
                    ui.key = "LevelSelection_But_Mission2";
                    ui.Localize();
                }
            }
        }
        else
        {
            btn1change.SetActive(true);
            btn2change.SetActive(false);


            UILocalize[] uilNormal02 = GameObject.Find("02 Button Lvl").transform.FindChild("Normal").transform.FindChild("Font_Resize1").GetComponentsInChildren<UILocalize>();
            foreach(UILocalize ui in uilNormal02)
            {
                if(ui.gameObject.name == "Title")
                {
                    ui.key = "LevelSelection_But_Mission2";
                    ui.Localize();
                }
            }

            UILocalize[] uilSelect02 = GameObject.Find("02 Button Lvl").transform.FindChild("Selected").transform.FindChild("Font_Resize1").GetComponentsInChildren<UILocalize>();
            foreach(UILocalize ui in uilSelect02)
            {
                if(ui.gameObject.name == "Title")
                {
                    ui.key = "LevelSelection_But_Mission2";
                    ui.Localize();
                }
            }
            
            UILocalize[] uilNormal03 = GameObject.Find("03 Button Lvl").transform.FindChild("Normal").transform.FindChild("Font_Resize1").GetComponentsInChildren<UILocalize>();
            foreach(UILocalize ui in uilNormal03)
            {
                if(ui.gameObject.name == "Title")
                {
                    ui.key = "LevelSelection_But_Mission3";
                    ui.Localize();
                }
            }

            UILocalize[] uilSelect03 = GameObject.Find("03 Button Lvl").transform.FindChild("Selected").transform.FindChild("Font_Resize1").GetComponentsInChildren<UILocalize>();
            foreach(UILocalize ui in uilSelect03)
            {
                if(ui.gameObject.name == "Title")
                {
                    ui.key = "LevelSelection_But_Mission3";
                    ui.Localize();
                }
            }
        }
    }
    // Called from MainMenu to show rest of chapters if unlocked or the first one always
    public void ShowLevels()
    {
        // Clearing pending steps first means a repeated call starts its count fresh instead of
        // adding to a turn already under way.
        m_iRotNumber = 0;
        // The null check lets the screen run without a CheatsManager. In that case progression
        // always decides.
        if(CheatsManager.Instance != null &&
            CheatsManager.Instance.CheatsEnabled)
        {
            EnableAllMissions();
        }
        else
        {
            SetLastChapterUnlocked();
        }
    }

    /// <summary>
    /// Reaching level 3 of a chapter already counts as being in the next chapter. For example,
    /// eChapter1Level3 turns the wheel from chapter 1 one step to chapter 2, and eChapter4Level3
    /// turns it four steps to chapter 5. The steps count from the chapter the wheel shows.
    /// </summary>
    public void SetLastChapterUnlocked()
    {
        // Stays 1 if no button is found in the front slot.
        int iShown = 1;
        foreach (GameObject button in buttons)
        {
            // Front slot test: the 314 to 316 window allows for float error around 315, and
            // eulerAngles.z always reads between 0 and 360.
            if (button.transform.rotation.eulerAngles.z > 314 && button.transform.rotation.eulerAngles.z < 316)
            {
                // int.Parse throws if the label's text is not a whole number.
                iShown = int.Parse(button.transform.GetComponentInChildren<UILabel>().text);
            }
        }
        // Each case group picks a target chapter T and sets (T + 5 - shown) % 5 down steps. For
        // example, with target 2 and chapter 4 shown, (7 - 4) % 5 = 3 steps: 4 to 5, 5 to 1, 1 to
        // 2.
        switch(SaveGameManager.Instance.PlayerSlot.LastLevelUnlocked)
        {
            // A fresh save with eNoLevel lands here too, so it starts on chapter 1.
            case ELevels.eNoLevel:
            case ELevels.eChapter1Level1:
            case ELevels.eChapter1Level2:
            case ELevels.eChapter1Level4:
            if (iShown != 1)
            {
                m_iRotNumber = (6 - iShown) % 5;
                // This call takes the first step and counts it; Update takes the others.
                Rotate(ERotDirection.DirectionDown);
            }
            // When the wheel shows chapter 1 nothing rotates. Calling ChangeButtons on every
            // button applies the state for the current positions directly.
            else if (SRC_LevelSectionLoadLevel.selectedChapter != 1)
            {
            	ChangeButtons(buttons[0]);
            	ChangeButtons(buttons[1]);
            	ChangeButtons(buttons[2]);
            	ChangeButtons(buttons[3]);
            	ChangeButtons(buttons[4]);
            }
            break;

            case ELevels.eChapter1Level3:
            case ELevels.eChapter2Level1:
            case ELevels.eChapter2Level2:
            case ELevels.eChapter2Level4:
            if (iShown != 2)
            {
                m_iRotNumber = (7 - iShown) % 5;
                Rotate(ERotDirection.DirectionDown);
            }
            break;
            
            case ELevels.eChapter2Level3:
            case ELevels.eChapter3Level1:
            case ELevels.eChapter3Level2:
            case ELevels.eChapter3Level4:
            if (iShown != 3)
            {
                m_iRotNumber = (8 - iShown) % 5;
                Rotate(ERotDirection.DirectionDown);
            }
            break;
            
            case ELevels.eChapter3Level3:
            case ELevels.eChapter4Level1:
            case ELevels.eChapter4Level2:
            case ELevels.eChapter4Level4:
            if (iShown != 4)
            {
                m_iRotNumber = (9 - iShown) % 5;
                Rotate(ERotDirection.DirectionDown);
            }
            break;
            
            // eChapter5Level3 joins the rest of chapter 5 because the wheel holds only five
            // chapters.
            case ELevels.eChapter4Level3:
            case ELevels.eChapter5Level1:
            case ELevels.eChapter5Level2:
            case ELevels.eChapter5Level3:
            case ELevels.eChapter5Level4:
            if (iShown != 5)
            {
                m_iRotNumber = (10 - iShown) % 5;
                Rotate(ERotDirection.DirectionDown);
            }
            break;
        }
    }
// Rotate buttons
    void Rotate(ERotDirection direction)
    {
        // The wheel sound plays once per step, so a three-step turn plays it three times.
        SRC_MainMenu.Instance.SoundFXCookeryBook.ExecuteRecipe(Recipe.ERecipeName.eMenuChapterWheelAudio);
        // Lowering the count here, before the tween, is what ends a multi-step turn, because
        // Update stops once it reaches 0.
        m_iRotNumber--;
        imTurning = true;
        m_eRotDir = direction;

        if (m_eRotDir == ERotDirection.DirectionDown)
        {
            // iTween RotateBy scales its amount by a full turn, so -0.125 is a 45-degree step
            // toward lower z angles.
            for (int i = 0; i < 5; i++)
            {
                // A button near 270 degrees has left the arc. Jumping it to 135 brings it back in
                // at the far end, and this step then turns it to 90.
                if (buttons[i].transform.rotation.eulerAngles.z < 271)
                {
                    if (buttons[i].transform.rotation.eulerAngles.z > 269)
                    {
                        buttons[i].transform.rotation = Quaternion.Euler(0, 0, 135);
                    }
                }
                // Each tween is named after its button and calls ChangeButtons on this object with
                // that button when done, so every step ends with five ChangeButtons calls.
                iTween.RotateBy(buttons[i], iTween.Hash(
                    "name", buttons[i].name,
                    "z", -0.125f,
                    "easeType", iTween.EaseType.linear,
                    "time", turnTime,
                    "oncomplete", "ChangeButtons",
                    "oncompletetarget", gameObject,
                    "oncompleteparams", buttons[i]
                ));
            }            
        }
        else if (m_eRotDir == ERotDirection.DirectionUp)
        {
            for (int i = 0; i < 5; i++)
            {
                // Mirror of the down case: a button near 135 jumps to 270, and this step turns it
                // to 315, the front slot.
                if (buttons[i].transform.rotation.eulerAngles.z < 136)
                {
                    if (buttons[i].transform.rotation.eulerAngles.z > 134)
                    {
                        buttons[i].transform.rotation = Quaternion.Euler(0, 0, 270);
                    }
                }
                iTween.RotateBy(buttons[i], iTween.Hash(
                    "name", buttons[i].name,
                    "z", 0.125f,
                    "easeType", iTween.EaseType.linear,
                    "time", turnTime,
                    "oncomplete", "ChangeButtons",
                    "oncompletetarget", gameObject,
                    "oncompleteparams", buttons[i]
                ));
            }
        }        
    }

    // This functions from Gestures reads the input from the touchpad/screen
    public void    OnDrag( DragGesture gesture, Vector2 vNormalizedDistance, GameObject startDrag ) {}
    public void    OnTilt( Vector3 vTilt ) {}
    public void    OnTap( TapGesture gesture, GameObject startTap ) {}
    /// <summary>
    /// A swipe always turns exactly one step: the count is set to 1, and Rotate takes that step at
    /// once and lowers the count to 0.
    /// </summary>
    public void    OnSwipe( SwipeGesture gesture, GameObject startSwipe )
    {
        if(gesture.Direction == FingerGestures.SwipeDirection.Down && !imTurning)
        {
            m_iRotNumber = 1;
            Rotate(ERotDirection.DirectionDown);
        }

        // Both tests check imTurning. After a down swipe starts a turn, imTurning is already set,
        // so this branch cannot start a second one.
        if(gesture.Direction == FingerGestures.SwipeDirection.Up && !imTurning)
        {
            m_iRotNumber = 1;
            Rotate(ERotDirection.DirectionUp);
        }
    }
//when rotation finish, check new button position and 
//change status to let the right mission be selectable.
    void ChangeButtons(GameObject button)
    {
        StartCoroutine(SRC_MainMenu.Instance.ClickButtonDelayed());

        // First the normal mission buttons are shown and the selected ones hidden; then this
        // button's slot state is applied.
        ResetButtons();
        // Front slot: its SRC_EnableChild gets child 0, and its label text, e.g. 3, builds the
        // chapter name Chapter3 used by the progression and label code.
        if(button.transform.rotation.eulerAngles.z > 314 &&
            button.transform.rotation.eulerAngles.z < 316)
        {
            button.transform.GetComponentInChildren<SRC_EnableChild>().EnableChild(0);
            string level = "Chapter" + button.transform.GetComponentInChildren<UILabel>().text;

            if(CheatsManager.Instance != null &&
                CheatsManager.Instance.CheatsEnabled)
            {
                EnableAllMissions();
            }
            else
            {
                CheckProgression(level, SaveGameManager.Instance.PlayerSlot.LastLevelUnlocked);
            }

            SetLevelButtons(level);
        }
        else if(button.transform.rotation.eulerAngles.z < 0.1 ||
            button.transform.rotation.eulerAngles.z > 359.9)
        {
            button.transform.GetComponentInChildren<SRC_EnableChild>().EnableChild(1);
        }
        else
        {
            // Every slot other than 315 and 0 degrees gets child 2.
            button.transform.GetComponentInChildren<SRC_EnableChild>().EnableChild(2);
        }
        // Cleared on each of the five callbacks. With equal tween times, the first one to finish
        // releases the lock for Update and input.
        imTurning = false;
    }
//Set labels. chapter 0 should never be command
    void SetLevelButtons(string level)
    {
        // Only these five exact names match. Any other name leaves selectedChapter and the stored
        // keys unchanged.
        if (level == "Chapter1")
        {
            locTitle = "LevelSelection_Chapter_Title_1";
            locBrief = "LevelSelection_Box_Briefing_10";
            SRC_LevelSectionLoadLevel.selectedChapter = 1;
        }

        if (level == "Chapter2")
        {
            locTitle = "LevelSelection_Chapter_Title_2";
            locBrief = "LevelSelection_Box_Briefing_20";
            SRC_LevelSectionLoadLevel.selectedChapter = 2;
        }

        if (level == "Chapter3")
        {
            locTitle = "LevelSelection_Chapter_Title_3";
            locBrief = "LevelSelection_Box_Briefing_30";
            SRC_LevelSectionLoadLevel.selectedChapter = 3;
        }

        if (level == "Chapter4")
        {
            locTitle = "LevelSelection_Chapter_Title_4";
            locBrief = "LevelSelection_Box_Briefing_40";
            SRC_LevelSectionLoadLevel.selectedChapter = 4;
        }

        if (level == "Chapter5")
        {
            locTitle = "LevelSelection_Chapter_Title_5";
            locBrief = "LevelSelection_Box_Briefing_50";
            SRC_LevelSectionLoadLevel.selectedChapter = 5;
        }

        // This reads the label of buttons[0], but nothing uses the result.
        string levelName = buttons[0].transform.GetComponentInChildren<UILabel>().text;

        // The chapter's title key goes to the header and to all eight mission labels, normal and
        // selected alike.
        levelTitle.key = locTitle;
        levelTitle.Localize();

        levelBrief.key = locBrief;
        levelBrief.Localize();

        mission1.key = locTitle;
        mission1.Localize();

        mission2.key = locTitle;
        mission2.Localize();

        mission3.key = locTitle;
        mission3.Localize();

        mission4.key = locTitle;
        mission4.Localize();

        mission1_sel.key = locTitle;
        mission1_sel.Localize();

        mission2_sel.key = locTitle;
        mission2_sel.Localize();

        mission3_sel.key = locTitle;
        mission3_sel.Localize();

        mission4_sel.key = locTitle;
        mission4_sel.Localize();
    }

//CHECK for unlocking LEVELs
//now, set all ifs false.
    void CheckProgression(string chapter, ELevels lastLevel)
    {
        PlayerProfile profile = SaveGameManager.Instance.PlayerSlot;
        // Starts with missions 1 to 3 closed, and each chapter branch then opens what progress
        // allows. An unknown chapter name leaves them all closed and mission 4 untouched.
        EnableChapter(false,false,false);

        if(chapter == "Chapter1")
        {
            unlockLevel.gameObject.SetActive(false);
            unlockLevel_Boss.gameObject.SetActive(false);
            unlockLevel_Title.gameObject.SetActive(false);

            // The >= tests depend on ELevels being declared in play order. Mission 1 is always
            // open, mission 2 opens after level 1, and mission 3 after level 2.
            EnableChapter(true, lastLevel >= ELevels.eChapter1Level1, lastLevel >= ELevels.eChapter1Level2);
            EnableBonusLevel(Unlock.EType.NaviBandLvl1);

        }

        if(chapter == "Chapter2")
        {
            // Chapter 2 needs rank eCadet. Chapters 3, 4 and 5 follow the same pattern with
            // eRanger1, eSergeant and eLieutenant.
            if(profile.Rank >= ERangerRanks.eCadet)
            {
                // When the rank is high enough, the unlock text is greyed out and hidden once the
                // previous chapter's third level is won.
                unlockLevel.gameObject.GetComponent<UILabel>().color = new Color(0.38f, 0.38f, 0.38f);
                if(lastLevel >= ELevels.eChapter1Level3)
                {
                    unlockLevel.gameObject.SetActive(false);
                    unlockLevel_Boss.gameObject.SetActive(false);
                    unlockLevel_Title.gameObject.SetActive(false);
                }
                else
                {
                    unlockLevel.gameObject.SetActive(true);
                    unlockLevel_Boss.gameObject.SetActive(true);
                    unlockLevel_Title.gameObject.SetActive(true);
                }

                // As in chapter 1, mission 1 opens then, mission 2 once the chapter's level 1 is
                // won and mission 3 once its level 2 is won.
                EnableChapter(lastLevel >= ELevels.eChapter1Level3, lastLevel >= ELevels.eChapter2Level1, 
                              lastLevel >= ELevels.eChapter2Level2);
            }
            else
            {
                // Rank too low: the unlock texts show in white with this chapter's own keys, and
                // all three missions stay closed.
                unlockLevel_Title.gameObject.SetActive(true);
                unlockLevel.gameObject.GetComponent<UILabel>().color = new Color(1, 1, 1);
                unlockLevel.gameObject.SetActive(true);
                unlockLevel.key = "LevelSelection_Unlock_Ch2";
                unlockLevel.Localize();

                unlockLevel_Boss.gameObject.SetActive(true);
                unlockLevel_Boss.key = "LevelSelection_Unlock_Ch2_Boss";
                unlockLevel_Boss.Localize();
                EnableChapter(false,false,false);
            }
            // Runs whatever the rank, so mission 4 opens even when the chapter's other missions
            // are locked.
            EnableBonusLevel(Unlock.EType.NaviBandLvl2);
        }

        if(chapter == "Chapter3")
        {
            if(profile.Rank >= ERangerRanks.eRanger1)
            {
                unlockLevel.gameObject.GetComponent<UILabel>().color = new Color(0.38f, 0.38f, 0.38f);
                if(lastLevel >= ELevels.eChapter2Level3)
                {
                    unlockLevel.gameObject.SetActive(false);
                    unlockLevel_Boss.gameObject.SetActive(false);
                    unlockLevel_Title.gameObject.SetActive(false);
                }
                else
                {
                    // Unlike chapter 2, only the unlock label is switched on here. The title and
                    // boss labels keep the state the last call left.
                    unlockLevel.gameObject.SetActive(true);
                }
                EnableChapter(lastLevel >= ELevels.eChapter2Level3, lastLevel >= ELevels.eChapter3Level1, 
                              lastLevel >= ELevels.eChapter3Level2);
            }
            else
            {
                unlockLevel_Title.gameObject.SetActive(true);
                unlockLevel.gameObject.GetComponent<UILabel>().color = new Color(1, 1, 1);
                unlockLevel.gameObject.SetActive(true);
                unlockLevel.key = "LevelSelection_Unlock_Ch3";
                unlockLevel.Localize();

                unlockLevel_Boss.gameObject.SetActive(true);
                unlockLevel_Boss.key = "LevelSelection_Unlock_Ch3_Boss";
                unlockLevel_Boss.Localize();
                EnableChapter(false,false,false);
            }
            EnableBonusLevel(Unlock.EType.NaviBandLvl3);
        }

        if(chapter == "Chapter4")
        {
            if(profile.Rank >= ERangerRanks.eSergeant)
            {
                unlockLevel.gameObject.GetComponent<UILabel>().color = new Color(0.38f, 0.38f, 0.38f);
                if(lastLevel >= ELevels.eChapter3Level3)
                {
                    unlockLevel.gameObject.SetActive(false);
                    unlockLevel_Boss.gameObject.SetActive(false);
                    unlockLevel_Title.gameObject.SetActive(false);
                }
                else
                {
                    unlockLevel.gameObject.SetActive(true);
                }
                EnableChapter(lastLevel >= ELevels.eChapter3Level3, lastLevel >= ELevels.eChapter4Level1,
                              lastLevel >= ELevels.eChapter4Level2);
            }
            else
            {
                unlockLevel_Title.gameObject.SetActive(true);
                unlockLevel.gameObject.GetComponent<UILabel>().color = new Color(1, 1, 1);
                unlockLevel.gameObject.SetActive(true);
                unlockLevel.key = "LevelSelection_Unlock_Ch4";
                unlockLevel.Localize();

                unlockLevel_Boss.gameObject.SetActive(true);
                unlockLevel_Boss.key = "LevelSelection_Unlock_Ch4_Boss";
                unlockLevel_Boss.Localize();
                EnableChapter(false,false,false);
            }
            EnableBonusLevel(Unlock.EType.NaviBandLvl4);
        }

        if(chapter == "Chapter5")
        {
            if(profile.Rank >= ERangerRanks.eLieutenant)
            {
                unlockLevel.gameObject.GetComponent<UILabel>().color = new Color(0.38f, 0.38f, 0.38f);
                if(lastLevel >= ELevels.eChapter4Level3)
                {
                    unlockLevel.gameObject.SetActive(false);
                    unlockLevel_Boss.gameObject.SetActive(false);
                    unlockLevel_Title.gameObject.SetActive(false);
                }
                else
                {
                    unlockLevel.gameObject.SetActive(true);
                }
                EnableChapter(lastLevel >= ELevels.eChapter4Level3, lastLevel >= ELevels.eChapter5Level1,
                              lastLevel >= ELevels.eChapter5Level2);
            }
            else
            {
                unlockLevel_Title.gameObject.SetActive(true);
                unlockLevel.gameObject.GetComponent<UILabel>().color = new Color(1, 1, 1);
                unlockLevel.gameObject.SetActive(true);
                unlockLevel.key = "LevelSelection_Unlock_Ch5";
                unlockLevel.Localize();

                unlockLevel_Boss.gameObject.SetActive(true);
                unlockLevel_Boss.key = "LevelSelection_Unlock_Ch5_Boss";
                unlockLevel_Boss.Localize();
                EnableChapter(false,false,false);
            }
            EnableBonusLevel(Unlock.EType.NaviBandLvl5);
        }
    }
    /// <summary>
    /// Cheat path: opens all four missions without checking rank or progress, and leaves the unlock
    /// labels as they are.
    /// </summary>
    void EnableAllMissions()
    {
        EnableChapter(true, true, true);
        BoxCollider boxCollider = mission4Button.GetComponent<BoxCollider>();
        boxCollider.enabled = true;
        myUpdateColor(mission4Button, true);
    }

    /// <summary>
    /// The BoxCollider is what takes the click, so disabling it makes the button inert.
    /// myUpdateColor then tints the button to match.
    /// </summary>
    void EnableChapter(bool bValue1,bool bValue2,bool bValue3)
    {
        BoxCollider boxCollider;
        boxCollider = mission1Button.GetComponent<BoxCollider>();
        boxCollider.enabled = bValue1;
        myUpdateColor(mission1Button, bValue1);
        
        boxCollider = mission2Button.GetComponent<BoxCollider>();
        boxCollider.enabled = bValue2;
        myUpdateColor(mission2Button, bValue2);

        boxCollider = mission3Button.GetComponent<BoxCollider>();
        boxCollider.enabled = bValue3;
        myUpdateColor(mission3Button, bValue3);
    }

    /// <summary>
    /// GetComponents reads only the item itself, so UIButtons on child objects are not updated. The
    /// local array hides the buttons field inside this method.
    /// </summary>
    void myUpdateColor(GameObject item, bool value)
    {
        UIButton[] buttons = item.GetComponents<UIButton>();
        foreach (UIButton button in buttons)
        {
            button.UpdateColor(value, true);
        }
    }
    /// <summary>
    /// The fourth mission button is always enabled, whatever type is passed in.
    /// </summary>
    void EnableBonusLevel(Unlock.EType eType)
    {
        BoxCollider boxCollider = mission4Button.GetComponent<BoxCollider>();
        boxCollider.enabled = true;
        myUpdateColor(mission4Button, true);
    }

    /// <summary>
    /// Restores the default look for all four missions: normal variants active and selected
    /// variants inactive.
    /// </summary>
    public void ResetButtons()
    {
        mission1Button.gameObject.SetActive(true);
        mission2Button.gameObject.SetActive(true);
        mission3Button.gameObject.SetActive(true);
        mission4Button.gameObject.SetActive(true);
        mission1ButtonSel.SetActive(false);
        mission2ButtonSel.SetActive(false);
        mission3ButtonSel.SetActive(false);
        mission4ButtonSel.SetActive(false);
    }

    // Called from Buttons in the section
    public void OnChapterButtonClick(int iChapter)
    {
        int selectedChapter = SRC_LevelSectionLoadLevel.selectedChapter;
        // As with a swipe, a tap while the wheel is still turning is ignored.
        if (selectedChapter != iChapter && !imTurning && this.m_iRotNumber == 0)
        {
            int iRotNumber = 0;
            if (selectedChapter > iChapter)
            {
                iRotNumber = 5 - (selectedChapter - iChapter);
            }
            else
            {
                iRotNumber = iChapter - selectedChapter;
            }

            this.m_iRotNumber = iRotNumber;

            Rotate(ERotDirection.DirectionDown);

            // Set at once, before the turn finishes. The ChangeButtons call for the button that
            // ends in the front slot writes it again from that button's label.
            SRC_LevelSectionLoadLevel.selectedChapter = iChapter;
        }
    }
}
