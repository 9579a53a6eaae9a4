/*
 * Runs one play session of a ball-shooting game in one of five modes chosen by the stored "Mode"
 * string: a levelled challenge against a score target and a clock, a ball-limited arcade mode, a
 * timed mode, a one-ball mode and a tutorial. Start reads that string, sets one mode flag and
 * prepares the shared MyGameManager objects, timers and panels. Update then runs that mode's clock
 * or ball count each frame while MyGameManager's _gamplay flag is on, keeps the mode's best score
 * in PlayerPrefs and refreshes the HUD, pause and finish texts. When time or balls run out, play
 * pauses and an offer panel opens with a five-second countdown, which either resumes play after a
 * rewarded ad or ends through ChallengeFailInfo or MyGameManager.GameOver. Challenge progress is
 * saved as a checkpoint on every fifth level and read back by Start.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;
using UnityEngine.SocialPlatforms;
using System.Collections;
using FyberPlugin;

public class LevelManager : MonoBehaviour
{
    #region VAriables
    /// <summary>
    /// Set in Awake to the object being woken; if several exist, the last one to wake holds it.
    /// </summary>
    public static LevelManager instance;
    /// <summary>
    /// Challenge level, starting at 1 or at a saved checkpoint. It sets the target through cLevelID
    /// * ((cLevelID + 1) / 2) * 50 and goes up by one in ChallengeCompleteInfo.
    /// </summary>
    [HideInInspector]
    public int cLevelID = 1;
    public GameObject ChallengeInfoPanel;
    public GameObject ChallengeCompletePanel;
    public GameObject ChallengeFailedPanel;
    public GameObject ExtraTimePanel;
    public GameObject ExtraBallsPanel;
    public GameObject ExtraBallsPanel2;
    public Text TargetScoreText;
    public Text YourScoreText;
    public Text HighScoreText;
    public Text TargetScoreTextComplete;
    public Text TargetOldScoreTextComplete;
    public Text YourScoreTextComplete;
    public Text LevelNumberTextComplete;
    public GameObject CheckPointImage;
    public Text TargetScoreTextFail;
    public Text YourScoreTextFail;
    public Text LevelNumberTextFail;
    public Text LevelNumberRestartTextFail;

    public Text TitleHighScore;

    /// <summary>
    /// Running score. In challenge it is compared with cTarget when the clock ends; in the other
    /// modes it is compared each frame with the stored best. It is saved together with the level at
    /// each checkpoint.
    /// </summary>
    [HideInInspector]
    public int cScore = 0;
    /// <summary>
    /// Six labels along the bottom bar that show the current level and the five after it, refilled
    /// wherever cLevelID changes.
    /// </summary>
    public Text bartxt1, bartxt2, bartxt3, bartxt4, bartxt5, bartxt6;
    /// <summary>
    /// Balls left: 10 in arcade and 1 in the one-ball mode. Update treats zero or less as out of
    /// balls, and a rewarded ad adds 3 or 1. Being a float, it can be divided directly for the HUD
    /// fill.
    /// </summary>
    [HideInInspector]
    public float ArcadeLives = 10;
    [HideInInspector]
    public float BonusGoals = 1;

    /// <summary>
    /// Start sets at most one of the five mode flags from the stored Mode string, and Update picks
    /// its branch from them.
    /// </summary>
    [HideInInspector]
    public bool _challenge = false;
    [HideInInspector]
    public bool _arcade = false;
    [HideInInspector]
    public bool _timeattack = false;
    [HideInInspector]
    public bool _notmiss = false;
    [HideInInspector]
    public bool _Tutorial = false;

    public int UPGoals = 10;
    //TIME ATTACK
    float timerAmount = 0;
    /// <summary>
    /// Score that the current challenge level demands; recomputed from cLevelID wherever the level
    /// changes.
    /// </summary>
    int cTarget = 0;
    //AD
    [HideInInspector]
    public bool _showadpanel = false;
    //pausepanel
    public Text PauseYourScore;
    public Text PauseHighScore;
    public Text PauseGoalCount;
    public Text PauseShotsCount;
    public Text PauseMissedCount;
    public Text PauseSuccess;

    //Finishpanel
    public Text FinishYourScore;
    public Text FinishHighScore;

    /// <summary>
    /// Shot, miss and goal counters are floats so the success rate is float division; each starts
    /// at zero for the scene.
    /// </summary>
    [HideInInspector]
    public float TotalShots = 0;
    [HideInInspector]
    public float TotalMissed = 0;
    [HideInInspector]
    public float TotalGoals = 0;
    [HideInInspector]
    public float SuccessRate = 0;
    [HideInInspector]
    public float TotalGoalsB = 0;


    public GameObject ResetConfirmPanel, PauseResetConfirmPanel;
    public GameObject NoAdsPanel;

    /// <summary>
    /// While this is above zero, Update hides every power-up in both lists on each frame.
    /// </summary>
    [HideInInspector]
    public int PowerMiss = 0;
    /// <summary>
    /// Three labels that all show the same offer countdown.
    /// </summary>
    public Text TimerText1, TimerText2, TimerText3;
    /// <summary>
    /// Seconds left on an open offer panel; counted down only while CloseTimer is set.
    /// </summary>
    float timerT = 0f;
    /// <summary>
    /// Set when an offer panel opens. Cleared when the player answers, when gameplay restarts, or
    /// when the countdown reaches zero and ends the run.
    /// </summary>
    bool CloseTimer = false;



    public int GoalKepperLevel = 0;
    public int TGoalsUP = 0;

    /// <summary>
    /// Index into MyGameManager.GoalKeepers of the keeper left active. It cycles 0 to 3 on each
    /// fifth challenge level, so that list needs at least four entries.
    /// </summary>
    public int GoalKeeperID = 0;
    /// <summary>
    /// True only when Start resumed a challenge from a checkpoint. The next keeper change then
    /// takes its index from the level instead of the cycle and clears this flag.
    /// </summary>
    bool _started = false;

    //Arrows
    public GameObject TutorialPanel;
    public GameObject PopUp1, PopUp1Done, PopUp2, PopUp2Done, PopUp3, PopUp3Done, PopUpTryAgain;
    /// <summary>
    /// While one of these is set, Update keeps reshowing the tutorial panel with PopUp1, PopUp1Done
    /// or PopUp2Done; the popup buttons clear them.
    /// </summary>
    public bool _tut1, _tut2, _tut3;
    public GameObject Arrow0, Arrow1, Arrow2;

    /// <summary>
    /// Tracks presses of btnOKtxt1: the first press hides the description panel, and a later one
    /// leaves to the main menu.
    /// </summary>
    bool _txt1 = false, _txt2 = false, _txt3 = false;

    /// <summary>
    /// Set true by ShowHighscoreText and reset in Start.
    /// </summary>
    public bool _showperfect = false;
    /// <summary>
    /// Limits the new-high-score banner to one per scene.
    /// </summary>
    bool _showHighscore = false;

    /// <summary>
    /// Assigning the instance in Awake makes it ready before the Start methods of objects loaded
    /// with the scene run.
    /// </summary>
    void Awake()
    {
        instance = this;
    }

    #endregion
    /// <summary>
    /// Resets per-run flags, then sets the scene up for the mode stored under Mode. If the string
    /// matches none of the five, no mode flag is set, and Update runs only its mode-independent
    /// parts.
    /// </summary>
    void Start()
    {
        _tut1 = false;
        _tut2 = false;
        _tut3 = false;
        _started = false;
        _showHighscore = false;
        _showperfect = false;

        // Play stays off until the chosen mode turns it on below; challenge keeps it off until its
        // opening panel closes.
        MyGameManager.instance._gamplay = false;
        UPGoals = 10;
        TGoalsUP = 0;
        BonusGoals = 1;
        PowerMiss = 0;

        CloseTimer = false;
        timerT = 5;
        // Allows one ad offer. Accepting a rewarded ad clears this, so the next timeout or empty
        // ball count ends the run directly.
        _showadpanel = true;
        //For Challenge
        if (PlayerPrefs.GetString("Mode") == "Challenge")
        {
            // Challenge shows the target rather than a best score under the title, and picks a
            // random target animation.
            _challenge = true;
            MyGameManager.instance.imgTime.SetActive(true);
            TitleHighScore.text = "TARGET";
            //assign anim at random
            MyGameManager.instance.Targets.runtimeAnimatorController = MyGameManager.instance.TargetAnims[Random.Range(0, MyGameManager.instance.TargetAnims.Length)];
            MyGameManager.instance.Scoring2.SetActive(false);

        }//for arcade mode
        else if (PlayerPrefs.GetString("Mode") == "Arcade")
        {
            // Arcade and the one-ball mode remove the moving targets and show the second scoring
            // display.
            _arcade = true;
            MyGameManager.instance.imgBall.SetActive(true);
            MyGameManager.instance.Targets.runtimeAnimatorController = null;
            MyGameManager.instance.TargetRed.SetActive(false);
            MyGameManager.instance.TargetYellow.SetActive(false);
            MyGameManager.instance.TargetGreen.SetActive(false);
            MyGameManager.instance.Scoring2.SetActive(true);

            GoalKeeperLevel.share.setLevel(0);
        }
        else if (PlayerPrefs.GetString("Mode") == "TimeAttack")
        {
            _timeattack = true;
            MyGameManager.instance.imgTime.SetActive(true);
            //assign anim at random
            MyGameManager.instance.Targets.runtimeAnimatorController = MyGameManager.instance.TargetAnims[Random.Range(0, MyGameManager.instance.TargetAnims.Length)];


            GoalKeeperLevel.share.setLevel(0);
            MyGameManager.instance.Scoring2.SetActive(false);
        }
        else if (PlayerPrefs.GetString("Mode") == "NotMiss")
        {
            _notmiss = true;
            MyGameManager.instance.imgBall.SetActive(true);
            MyGameManager.instance.Targets.runtimeAnimatorController = null;
            MyGameManager.instance.TargetRed.SetActive(false);
            MyGameManager.instance.TargetYellow.SetActive(false);
            MyGameManager.instance.TargetGreen.SetActive(false);
            MyGameManager.instance.Scoring2.SetActive(true);

            GoalKeeperLevel.share.setLevel(0);
        }

        else if (PlayerPrefs.GetString("Mode") == "Tut")
        {
            _Tutorial = true;
            _tut1 = true;

            Arrow0.SetActive(true);

            MyGameManager.instance.Targets.runtimeAnimatorController = MyGameManager.instance.TargetAnims[Random.Range(0, MyGameManager.instance.TargetAnims.Length)];
            MyGameManager.instance.Scoring2.SetActive(false);

            GoalKeeperLevel.share.setLevel(0);

            MyGameManager.instance.Stopper.SetActive(false);
        }
        // Challenge starts frozen at timeScale 0 behind a panel; play resumes only when
        // btnHideChallengeInfo sets the scale back to 1.
        if (_challenge)
        {
            Time.timeScale = 0;
            // A checkpoint counts only when it is level 5 or more. ResetChallenges stores 0 and an
            // unset key reads as 0, so in both cases the run starts fresh at level 1.
            if (PlayerPrefs.GetInt("CPLevelID") >= 5)
            {
                cLevelID = PlayerPrefs.GetInt("CPLevelID");
                cScore = PlayerPrefs.GetInt("CPLevelScore");

                MyGameManager.instance._gamplay = false;

                _showadpanel = true;

                TotalGoalsB = 0;

                // The complete panel is reused as the resume screen and shown with its Animator
                // off, while ChallengeCompleteInfo turns the Animator on.
                ChallengeCompletePanel.GetComponent<Animator>().enabled = false;
                ChallengeCompletePanel.SetActive(true);

                YourScoreTextComplete.text = "" + cScore;
                MyGameManager.instance._timer = 20;
                LevelNumberTextComplete.text = "" + cLevelID;

                if (cLevelID % 5 == 0)
                {
                    PlayerPrefs.SetInt("CPLevelID", cLevelID);
                    PlayerPrefs.SetInt("CPLevelScore", cScore);

                    CheckPointImage.SetActive(true);
                }


                // Marks a resumed run, so btnHideChallengeInfo picks the keeper that matches this
                // level.
                _started = true;
                // Integer division halves the next level number before the multiply. Level 5 gives
                // 5 * (6 / 2) * 50 = 750, and level 4 gives 4 * (5 / 2) * 50 = 4 * 2 * 50 = 400.
                cTarget = cLevelID * ((cLevelID + 1) / 2) * 50;
                TargetScoreTextComplete.text = cTarget.ToString("f0");

                bartxt1.text = cLevelID.ToString();
                bartxt2.text = (cLevelID + 1).ToString();
                bartxt3.text = (cLevelID + 2).ToString();
                bartxt4.text = (cLevelID + 3).ToString();
                bartxt5.text = (cLevelID + 4).ToString();
                bartxt6.text = (cLevelID + 5).ToString();

                foreach (GameObject item in MyGameManager.instance.PowerUps)
                {
                    item.SetActive(false);
                }
            }
            else
            {
                cLevelID = 1;
                cScore = 0;

                ChallengeInfoPanel.SetActive(true);
            }


            // Both branches reach this point, which sets the HUD level, the target and a 20-second
            // clock. At level 1 the target is 1 * 1 * 50 = 50.
            MyGameManager.instance.LevelNoText.text = "" + cLevelID;
            cTarget = cLevelID * ((cLevelID + 1) / 2) * 50;
            TargetScoreText.text = cTarget.ToString("f0");
            YourScoreText.text = "" + cScore;
            MyGameManager.instance._timer = 20;

            //target score text at bottom
            bartxt1.text = cLevelID.ToString();
            bartxt2.text = (cLevelID + 1).ToString();
            bartxt3.text = (cLevelID + 2).ToString();
            bartxt4.text = (cLevelID + 3).ToString();
            bartxt5.text = (cLevelID + 4).ToString();
            bartxt6.text = (cLevelID + 5).ToString();
        }
        //Arcade
        else if (_arcade)
        {
            // Ten balls. The HUD shows the count and fills TimerImage by lives / 10, so 10 balls
            // is a full bar.
            ArcadeLives = 10;

            Time.timeScale = 1;

            MyGameManager.instance._gamplay = true;

            MyGameManager.instance.TimerText.text = ArcadeLives.ToString();
            MyGameManager.instance.TimerImage.fillAmount = ArcadeLives / 10;
        }
        //TimeAttack
        else if (_timeattack)
        {
            Time.timeScale = 1;

            MyGameManager.instance._gamplay = true;

            // Time attack runs a single 60-second clock, which becomes timerAmount, the bar's full
            // value.
            MyGameManager.instance._timer = 60;
        }
        else if (_notmiss)
        {
            // A single ball, so the bar is full at 1 and empty at 0.
            ArcadeLives = 1;
            Time.timeScale = 1;

            MyGameManager.instance._gamplay = true;

            MyGameManager.instance.TimerText.text = ArcadeLives.ToString();
            MyGameManager.instance.TimerImage.fillAmount = ArcadeLives / 1;
        }
        else if (_Tutorial)
        {
            Time.timeScale = 1;

            MyGameManager.instance._gamplay = true;

            // The tutorial shows a fixed 60 and never counts it down.
            MyGameManager.instance.TimerText.text = "60";
        }

        //reset timeramount
        timerAmount = MyGameManager.instance._timer;
    }



    #region Challenge Methods01
    /// <summary>
    /// Update calls this when the challenge clock runs out with the target met. Clearing _gamplay
    /// first stops Update from calling it again on the next frame. It shows the level just beaten,
    /// advances cLevelID, saves a checkpoint on each multiple of 5 and fills the panel for the next
    /// level; play resumes through btnHideChallengeInfo.
    /// </summary>
    public void ChallengeCompleteInfo()
    {
        MyGameManager.instance._gamplay = false;

        MyGameManager.instance.WinningSound.Play();
        // Each new level gets a fresh extra-time offer.
        _showadpanel = true;

        TotalGoalsB = 0;
        ChallengeCompletePanel.GetComponent<Animator>().enabled = true;
        ChallengeCompletePanel.SetActive(true);

        YourScoreTextComplete.text = "" + cScore;
        MyGameManager.instance._timer = 20;


        // Target of the level just beaten, computed before the increment: from level 4 this shows
        // 400, and then the level becomes 5.
        cTarget = cLevelID * ((cLevelID + 1) / 2) * 50;
        TargetOldScoreTextComplete.text = cTarget.ToString("f0");

        cLevelID = cLevelID + 1;
        LevelNumberTextComplete.text = "" + cLevelID;


        // Each fifth level stores the level and the score as the restart point. For example,
        // completing level 4 saves level 5 with the current score.
        if (cLevelID % 5 == 0)
        {
            PlayerPrefs.SetInt("CPLevelID", cLevelID);
            PlayerPrefs.SetInt("CPLevelScore", cScore);

            CheckPointImage.SetActive(true);
            // When the stored ShowAds value isn't 2, a rewarded video is shown if one is
            // available, and otherwise an interstitial. The callbacks are empty, so the flow goes
            // on without waiting for the ad.
            if (PlayerPrefs.GetInt("ShowAds") != 2 && Singleton<AdsManager>.Instance.IsAdAvailable(AdsManager.AdType.REWARDED_VIDEO))
            {
                Singleton<AdsManager>.Instance.ShowAd(AdsManager.AdType.REWARDED_VIDEO, (bool result) =>
                {

                });
            }
            else if (PlayerPrefs.GetInt("ShowAds") != 2 && Singleton<AdsManager>.Instance.IsAdAvailable(AdsManager.AdType.INTERSTATIAL))
            {
                Singleton<AdsManager>.Instance.ShowAd(AdsManager.AdType.INTERSTATIAL, (bool result) =>
                {

                });
            }
        }
        else
        {
            CheckPointImage.SetActive(false);
        }



        // Target for the new level; level 5 gives 750.
        cTarget = cLevelID * ((cLevelID + 1) / 2) * 50;
        TargetScoreTextComplete.text = cTarget.ToString("f0");

        bartxt1.text = cLevelID.ToString();
        bartxt2.text = (cLevelID + 1).ToString();
        bartxt3.text = (cLevelID + 2).ToString();
        bartxt4.text = (cLevelID + 3).ToString();
        bartxt5.text = (cLevelID + 4).ToString();
        bartxt6.text = (cLevelID + 5).ToString();


        // Power-ups are hidden between levels.
        foreach (GameObject item in MyGameManager.instance.PowerUps)
        {
            item.SetActive(false);
        }
    }

    /// <summary>
    /// Ends a challenge run. It stops play and shows the failed panel with the score, the target,
    /// the level, and the level a restart would begin from: the saved checkpoint if it is 5 or
    /// more, and 1 otherwise.
    /// </summary>
    public void ChallengeFailInfo()
    {
        MyGameManager.instance._gamplay = false;
        _showadpanel = true;

        TotalGoalsB = 0;
        ChallengeFailedPanel.SetActive(true);

        YourScoreTextFail.text = "" + cScore;
        MyGameManager.instance._timer = 20;


        cTarget = cLevelID * ((cLevelID + 1) / 2) * 50;
        TargetScoreTextFail.text = cTarget.ToString("f0");

        LevelNumberTextFail.text = "" + cLevelID;

        if (PlayerPrefs.GetInt("CPLevelID") >= 5)
        {
            LevelNumberRestartTextFail.text = PlayerPrefs.GetInt("CPLevelID").ToString();
        }
        else
        {
            LevelNumberRestartTextFail.text = "1";
        }


        foreach (GameObject item in MyGameManager.instance.PowerUps)
        {
            item.SetActive(false);
        }
    }

    /// <summary>
    /// Closes the info or complete panel and restarts play. timeScale must be 1 before
    /// StartGamePlay runs, because its WaitForSeconds uses scaled time and would never finish at 0.
    /// </summary>
    public void btnHideChallengeInfo()
    {
        Singleton<AdsManager>.Instance.HideBanner();

        MyGameManager.instance.ClickSound.Play();

        Time.timeScale = 1;
        ChallengeInfoPanel.SetActive(false);
        ChallengeCompletePanel.SetActive(false);


        StartCoroutine(StartGamePlay());

        // On each fifth level, a banner is placed as the first child of GamePlayMenu and the
        // keeper changes.
        if (cLevelID % 5 == 0)
        {
            GameObject _cp = Instantiate(MyGameManager.instance.GKUpgradedText);
            _cp.transform.parent = GameObject.Find("GamePlayMenu").transform;
            _cp.transform.localScale = new Vector3(1f, 1f, 1f);
            _cp.GetComponent<RectTransform>().anchoredPosition = new Vector3(0, 0, 0);
            _cp.transform.SetAsFirstSibling();


            // The keeper index normally cycles 0, 1, 2, 3, 0 on each fifth level.
            GoalKeeperID++;
            if (GoalKeeperID > 3) { GoalKeeperID = 0; }

            // A run resumed from a checkpoint ignores the cycle and maps the level instead: 5 to
            // 1, 10 to 2, 15 to 3, and anything else to 0. Resuming at level 10 therefore moves
            // the index to 1 and then sets it to 2.
            if (_started)
            {
                if (cLevelID < 5)
                {
                    GoalKeeperID = 0;
                }
                else if (cLevelID == 5)
                {
                    GoalKeeperID = 1;
                }
                else if (cLevelID == 10)
                {
                    GoalKeeperID = 2;
                }
                else if (cLevelID == 15)
                {
                    GoalKeeperID = 3;
                }
                else
                {
                    GoalKeeperID = 0;
                }

                _started = false;
            }

            // Only the chosen keeper stays active.
            foreach (GameObject item in MyGameManager.instance.GoalKeepers)
            {
                item.SetActive(false);
            }

            MyGameManager.instance.GoalKeepers[GoalKeeperID].SetActive(true);

        }
    }
    #endregion

    #region Challenge Methods02

    /// <summary>
    /// Opens the extra-time offer and pauses play; setting CloseTimer starts the countdown in
    /// Update. Time attack also uses this when its clock runs out.
    /// </summary>
    public void ChallengeGetExtraTime()
    {
        CloseTimer = true;
        ExtraTimePanel.SetActive(true);
        MyGameManager.instance._gamplay = false;
    }

    /// <summary>
    /// Arcade's out-of-balls offer, which follows the same pattern with the extra-balls panel.
    /// </summary>
    public void ArcadeGetBalls()
    {
        CloseTimer = true;
        ExtraBallsPanel.SetActive(true);
        MyGameManager.instance._gamplay = false;
    }

    /// <summary>
    /// NotmissGetBalls2 and NotMissGetBall both open the one-ball mode's offer panel; Update calls
    /// the first.
    /// </summary>
    public void NotmissGetBalls2()
    {
        CloseTimer = true;
        ExtraBallsPanel2.SetActive(true);
        MyGameManager.instance._gamplay = false;
    }
    public void NotMissGetBall()
    {
        CloseTimer = true;
        ExtraBallsPanel2.SetActive(true);
        MyGameManager.instance._gamplay = false;
    }
    /// <summary>
    /// Shows a rewarded video if one is available. Its callback then closes the panel, grants 10
    /// seconds, clears _showadpanel so that no second offer follows, and restarts play.
    /// </summary>
    public void btnYesExtraTime()
    {
        MyGameManager.instance.ClickSound.Play();

        if (Singleton<AdsManager>.Instance.IsAdAvailable(AdsManager.AdType.REWARDED_VIDEO))
        {
            Singleton<AdsManager>.Instance.ShowAd(AdsManager.AdType.REWARDED_VIDEO, (bool result) =>
            {

                Time.timeScale = 1;
                CloseTimer = false;
                // The bar divides by timerAmount, so 10 seconds shows as half full in challenge
                // (10 / 20) and as a sixth in time attack (10 / 60).
                MyGameManager.instance._timer = 10;
                ExtraTimePanel.SetActive(false);

                _showadpanel = false;
                StartCoroutine(StartGamePlay());
            });
        }
        else
        {
            // With no video available, the no-ads notice takes the place of the offer panel.
            CloseTimer = false;
            ExtraTimePanel.SetActive(false);
            ExtraBallsPanel.SetActive(false);
            NoAdsPanel.SetActive(true);
        }

    }

    /// <summary>
    /// Declining ends the run: Challenge gets its failed panel, and any other mode goes to
    /// GameOver. _showadpanel is set true again.
    /// </summary>
    public void btnNoExtraTime()
    {
        MyGameManager.instance.ClickSound.Play();

        ExtraTimePanel.SetActive(false);
        MyGameManager.instance._gamplay = false;

        if (PlayerPrefs.GetString("Mode") == "Challenge")
        {
            ChallengeFailInfo();
        }
        else
        {
            MyGameManager.instance.GameOver();
        }
        _showadpanel = true;
        CloseTimer = false;
    }

    /// <summary>
    /// Arcade's accept button. After the video, three balls are added to whatever remains (normally
    /// 0, giving 3) and play restarts.
    /// </summary>
    public void btnYesExtraBalls()
    {
        MyGameManager.instance.ClickSound.Play();

        if (Singleton<AdsManager>.Instance.IsAdAvailable(AdsManager.AdType.REWARDED_VIDEO))
        {
            Singleton<AdsManager>.Instance.ShowAd(AdsManager.AdType.REWARDED_VIDEO, (bool result) =>
            {
                CloseTimer = false;
                Time.timeScale = 1;
                ArcadeLives = ArcadeLives + 3;
                ExtraBallsPanel.SetActive(false);

                _showadpanel = false;
                StartCoroutine(StartGamePlay());
            });
        }
        else
        {
            // As on the extra-time path, the countdown stops; btnNoAdOk then ends the run.
            CloseTimer = false;
            ExtraTimePanel.SetActive(false);
            ExtraBallsPanel.SetActive(false);
            NoAdsPanel.SetActive(true);
        }


    }
    /// <summary>
    /// The one-ball mode's accept button. It adds one ball, which fills the bar again because the
    /// fill divides by 1.
    /// </summary>
    public void btnYesExtraBalls2()
    {
        MyGameManager.instance.ClickSound.Play();

        if (Singleton<AdsManager>.Instance.IsAdAvailable(AdsManager.AdType.REWARDED_VIDEO))
        {
            Singleton<AdsManager>.Instance.ShowAd(AdsManager.AdType.REWARDED_VIDEO, (bool result) =>
            {
                CloseTimer = false;
                Time.timeScale = 1;
                ArcadeLives = ArcadeLives + 1;
                ExtraBallsPanel2.SetActive(false);

                _showadpanel = false;
                StartCoroutine(StartGamePlay());
            });
        }
        else
        {
            CloseTimer = false;
            ExtraTimePanel.SetActive(false);
            ExtraBallsPanel2.SetActive(false);
            NoAdsPanel.SetActive(true);
        }


    }

    //No Ads Ok
    public void btnNoAdOk()
    {
        // Dismissing the no-ads notice ends the run the same way as declining: the failed panel in
        // Challenge, GameOver otherwise.
        MyGameManager.instance.ClickSound.Play();

        CloseTimer = false;
        ExtraTimePanel.SetActive(false);
        ExtraBallsPanel.SetActive(false);
        NoAdsPanel.SetActive(false);

        MyGameManager.instance._gamplay = false;

        if (PlayerPrefs.GetString("Mode") == "Challenge")
        {
            ChallengeFailInfo();
        }
        else
        {
            MyGameManager.instance.GameOver();
        }
        _showadpanel = true;
    }
    /// <summary>
    /// Declining extra balls always goes to GameOver, with no Challenge check.
    /// </summary>
    public void btnNoExtraBalls()
    {
        MyGameManager.instance.ClickSound.Play();

        CloseTimer = false;
        ExtraBallsPanel.SetActive(false);

        MyGameManager.instance._gamplay = false;

        MyGameManager.instance.GameOver();

        _showadpanel = true;
    }
    public void btnNoExtraBalls2()
    {
        MyGameManager.instance.ClickSound.Play();

        CloseTimer = false;
        ExtraBallsPanel2.SetActive(false);

        MyGameManager.instance._gamplay = false;

        MyGameManager.instance.GameOver();

        _showadpanel = true;
    }
    /// <summary>
    /// Resumes play after a short delay. It stops the offer countdown and resets it to 5 seconds,
    /// then after 0.1 s of scaled time turns _gamplay on and plays the whistle. Callers set
    /// timeScale to 1 first.
    /// </summary>
    IEnumerator StartGamePlay()
    {
        CloseTimer = false;
        timerT = 5;

        yield return new WaitForSeconds(0.1f);


        MyGameManager.instance._gamplay = true;
        MyGameManager.instance.WhistleSound.Play();

    }

    /// <summary>
    /// Shows both reset confirmations, the normal one and the pause-menu one; HideConfromReset
    /// closes both.
    /// </summary>
    public void ShowConfromReset()
    {
        ResetConfirmPanel.SetActive(true);
        PauseResetConfirmPanel.SetActive(true);
    }

    public void HideConfromReset()
    {
        MyGameManager.instance.ClickSound.Play();

        ResetConfirmPanel.SetActive(false);
        PauseResetConfirmPanel.SetActive(false);
    }

    /// <summary>
    /// Clears the checkpoint to 0 and reloads the current scene, so Start begins again at level 1
    /// with the info panel.
    /// </summary>
    public void ResetChallenges()
    {
        MyGameManager.instance.ClickSound.Play();

        _showadpanel = true;

        PlayerPrefs.SetInt("CPLevelID", 0);
        PlayerPrefs.SetInt("CPLevelScore", 0);

        Application.LoadLevel(Application.loadedLevel);
    }
    #endregion

    /// <summary>
    /// Each press restarts play through StartGamePlay. The first press hides the tutorial
    /// description, and a later press, once _txt1 is set, loads MainMenu.
    /// </summary>
    public void btnOKtxt1()
    {
        MyGameManager.instance.ClickSound.Play();

        StartCoroutine(StartGamePlay());
        if (!_txt1)
        {
            _txt1 = true;
            MyGameManager.instance.TutDescPanel.SetActive(false);
        }
        else
        {
            _txt2 = true;
            MyGameManager.instance.TutDescPanel.SetActive(false);
            Application.LoadLevel("MainMenu");
        }
    }
    #region highscore
    /// <summary>
    /// In the non-challenge modes, Update calls this on every frame the score beats the stored
    /// best. _showHighscore makes it spawn the banner only once, as the first child of
    /// GamePlayMenu.
    /// </summary>
    void ShowHighscoreText()
    {
        if (!_showHighscore)
        {
            _showperfect = true;
            GameObject _cp = Instantiate(MyGameManager.instance.NewHighScoreText);
            // GameObject.Find only finds active objects, so GamePlayMenu must be active here.
            _cp.transform.parent = GameObject.Find("GamePlayMenu").transform;
            _cp.transform.localPosition = new Vector3(0f, 0f, 0f);
            _cp.transform.SetSiblingIndex(0);
            _cp.SetActive(true);
            _showHighscore = true;
        }
    }
    #endregion

    public void btnPopUpTryagainOK()
    {
        PopUpTryAgain.SetActive(false);
    }

    #region Tutorial buttons
    /// <summary>
    /// Clears _tut1 so that Update stops reopening PopUp1.
    /// </summary>
    public void btnPopUp1OK()
    {
        _tut1 = false;
    }
    /// <summary>
    /// Moves the tutorial from step one to step two. It stops Update from reopening PopUp1Done,
    /// swaps Arrow0 for Arrow1 and shows PopUp2.
    /// </summary>
    public void btnPopUp1DoneOK()
    {
        _tut2 = false;
        Arrow0.SetActive(false);
        PopUp1Done.SetActive(false);

        PopUp2.SetActive(true);
        Arrow0.SetActive(false);
        Arrow1.SetActive(true);

    }
    /// <summary>
    /// Leaves step one straight for PopUp2 and Arrow1, without touching Arrow0.
    /// </summary>
    public void btnPopUp2OK()
    {
        _tut1 = false;
        PopUp1.SetActive(false);
        PopUp1Done.SetActive(false);
        PopUp2.SetActive(true);
        Arrow1.SetActive(true);

    }
    public void btnPopUp2DoneOK()
    {
    }
    /// <summary>
    /// Closes the whole tutorial overlay and shows Arrow2; Update hides Arrow2 again while _tut3 is
    /// set.
    /// </summary>
    public void btnPopUp3OK()
    {
        _tut3 = false;
        TutorialPanel.SetActive(false);
        PopUp1.SetActive(false);
        PopUp1Done.SetActive(false);
        PopUp2.SetActive(false);
        PopUp2Done.SetActive(false);
        PopUp3.SetActive(false);

        Arrow2.SetActive(true);

    }
    /// <summary>
    /// The last tutorial button, which closes the overlay and returns to MainMenu.
    /// </summary>
    public void btnPopUp3DoneOK()
    {
        _tut3 = false;
        TutorialPanel.SetActive(false);
        PopUp1.SetActive(false);
        PopUp1Done.SetActive(false);
        PopUp2.SetActive(false);
        PopUp2Done.SetActive(false);
        PopUp3.SetActive(false);

        Application.LoadLevel("MainMenu");
    }

    #endregion Tutorial buttons

    /// <summary>
    /// Runs every frame. The keeper level, the offer countdown and power-up hiding come first, then
    /// at most one mode branch. Each branch needs _gamplay, so an open panel freezes its clock and
    /// checks.
    /// </summary>
    void Update()
    {
        //GoalKeeper Level
        if (TotalShots <= 0)
        {

            // Until the first shot is counted, the keeper is set to level 1 every frame. The
            // tutorial branch below sets it to 0 later in the same frame.
            GoalKeeperLevel.share.setLevel(1);
        }

        if (CloseTimer)
        {
            // Counts the ad offer down from 5, set in Start and again whenever play resumes, so each
            // offer in the scene gets its own 5 seconds.
            timerT -= Time.deltaTime;

            TimerText1.text = timerT.ToString("f0");
            TimerText2.text = timerT.ToString("f0");
            TimerText3.text = timerT.ToString("f0");

            // When the countdown expires, the offer closes unanswered and the run ends as if it
            // had been declined.
            if (timerT <= 0)
            {
                CloseTimer = false;
                ExtraBallsPanel.SetActive(false);
                ExtraTimePanel.SetActive(false);
                ExtraBallsPanel2.SetActive(false);

                MyGameManager.instance._gamplay = false;

                if (PlayerPrefs.GetString("Mode") == "Challenge")
                {
                    ChallengeFailInfo();
                }
                else
                {
                    MyGameManager.instance.GameOver();
                }

                _showadpanel = true;
            }
        }

        // Power-ups stay hidden for as long as PowerMiss is positive.
        if (PowerMiss > 0)
        {
            foreach (GameObject item in MyGameManager.instance.PowerUps)
            {
                item.SetActive(false);
            }
            foreach (GameObject item in MyGameManager.instance.PowerUpsArcade)
            {
                item.SetActive(false);
            }
        }

        // Challenge branch: runs the clock, judges the score when it ends, and refreshes the best
        // score and statistics.
        if (_challenge && MyGameManager.instance._gamplay)
        {

            if (MyGameManager.instance._timer > 0)
            {
                // The clock uses scaled time, so it stops while timeScale is 0.
                MyGameManager.instance._timer -= Time.deltaTime;
                MyGameManager.instance.TimerText.text = MyGameManager.instance._timer.ToString("f0");
                // timerAmount holds the clock's starting value from Start (20 in challenge), so 15
                // seconds left shows a 0.75 bar. Later resets to 20 or 10 don't change
                // timerAmount.
                MyGameManager.instance.TimerImage.fillAmount = MyGameManager.instance._timer / timerAmount;


                MyGameManager.instance.ScoreText.text = cScore.ToString();

                // Rotation unlocks from level 5 onward, or at lower levels once 3 goals are
                // scored. It is updated only while the clock runs.
                if (cLevelID >= 5 || TotalGoals >= 3)
                {
                    MyGameManager.instance.AllowRotation = true;
                }
                else
                {
                    MyGameManager.instance.AllowRotation = false;
                }
            }
            else if (MyGameManager.instance._timer <= 0)
            {
                // The score is judged only when the clock reaches zero. Meeting the target
                // completes the level; otherwise the single extra-time offer comes before failure.
                if (cScore >= cTarget)
                {
                    ChallengeCompleteInfo();
                }
                else
                {
                    MyGameManager.instance.TimerText.text = "0";

                    if (_showadpanel)
                    {
                        ChallengeGetExtraTime();
                    }
                    else
                    {
                        ChallengeFailInfo();
                    }
                }
            }

            // The challenge best score is saved without a banner, and the HUD's high-score slot
            // shows the target instead.
            if (cScore > PlayerPrefs.GetInt("ChallengeHighScore"))
            {
                PlayerPrefs.SetInt("ChallengeHighScore", cScore);
            }

            HighScoreText.text = "" + cTarget;
            PauseYourScore.text = cScore + "";
            PauseHighScore.text = "" + PlayerPrefs.GetInt("ChallengeHighScore");

            PauseShotsCount.text = "" + TotalShots;
            PauseGoalCount.text = "" + TotalGoals;
            PauseMissedCount.text = "" + TotalMissed;

            FinishYourScore.text = cScore + "";
            FinishHighScore.text = "" + PlayerPrefs.GetInt("ChallengeHighScore");


            // The rate is goals over shots as a percentage, so 3 goals from 4 shots gives 75. With
            // no shots, the label shows 0 instead of the computed value.
            SuccessRate = (TotalGoals / TotalShots) * 100;
            if (TotalShots > 0)
            {
                PauseSuccess.text = SuccessRate.ToString("f0") + "%";
            }
            else
            {
                PauseSuccess.text = "0";
            }
        }
        else if (_arcade && MyGameManager.instance._gamplay)
        {

            // Arcade unlocks rotation once 3 goals are scored.
            if (TotalGoals >= 3)
            {
                MyGameManager.instance.AllowRotation = true;
            }
            else
            {
                MyGameManager.instance.AllowRotation = false;
            }


            MyGameManager.instance.TimerText.text = ArcadeLives.ToString();
            MyGameManager.instance.TimerImage.fillAmount = ArcadeLives / 10;
            MyGameManager.instance.ScoreText.text = cScore.ToString();

            // Out of balls: the first time, extra balls are offered; after an ad refill, the run
            // ends directly. Opening the offer clears _gamplay, so this branch stops running.
            if (ArcadeLives <= 0)
            {
                if (_showadpanel)
                {
                    ArcadeGetBalls();
                }
                else
                {
                    MyGameManager.instance.GameOver();
                }
            }
            // A score above the stored best is saved each frame, and the banner appears once.
            if (cScore > PlayerPrefs.GetInt("ArcadeHighScore"))
            {
                PlayerPrefs.SetInt("ArcadeHighScore", cScore);
                ShowHighscoreText();
            }

            HighScoreText.text = "" + PlayerPrefs.GetInt("ArcadeHighScore");
            PauseYourScore.text = cScore + "";
            PauseHighScore.text = "" + PlayerPrefs.GetInt("ArcadeHighScore");

            PauseShotsCount.text = "" + TotalShots;
            PauseGoalCount.text = "" + TotalGoals;
            PauseMissedCount.text = "" + TotalMissed;

            FinishYourScore.text = cScore + "";
            FinishHighScore.text = "" + PlayerPrefs.GetInt("ArcadeHighScore");


            SuccessRate = (TotalGoals / TotalShots) * 100;

            if (TotalShots > 0)
            {
                PauseSuccess.text = SuccessRate.ToString("f0") + "%";
            }
            else
            {
                PauseSuccess.text = "0";
            }

        }
        else if (_timeattack && MyGameManager.instance._gamplay)
        {
            if (TotalGoals >= 3)
            {
                MyGameManager.instance.AllowRotation = true;
            }
            else
            {
                MyGameManager.instance.AllowRotation = false;
            }

            // Same clock as in challenge but with no target. At zero, the extra-time offer is made
            // once, and after that GameOver follows.
            if (MyGameManager.instance._timer > 0)
            {
                MyGameManager.instance._timer -= Time.deltaTime;
                MyGameManager.instance.TimerText.text = MyGameManager.instance._timer.ToString("f0");
                MyGameManager.instance.TimerImage.fillAmount = MyGameManager.instance._timer / timerAmount;

                MyGameManager.instance.ScoreText.text = cScore.ToString();
            }
            else if (MyGameManager.instance._timer <= 0)
            {
                MyGameManager.instance.TimerText.text = "0";

                if (_showadpanel)
                {
                    ChallengeGetExtraTime();
                }
                else
                {
                    MyGameManager.instance.GameOver();
                }

            }
            // Same best-score handling as arcade, under its own key.
            if (cScore > PlayerPrefs.GetInt("TimeHighScore"))
            {
                PlayerPrefs.SetInt("TimeHighScore", cScore);
                ShowHighscoreText();
            }

            HighScoreText.text = "" + PlayerPrefs.GetInt("TimeHighScore");
            PauseYourScore.text = cScore + "";
            PauseHighScore.text = "" + PlayerPrefs.GetInt("TimeHighScore");

            PauseShotsCount.text = "" + TotalShots;
            PauseGoalCount.text = "" + TotalGoals;
            PauseMissedCount.text = "" + TotalMissed;

            FinishYourScore.text = cScore + "";
            FinishHighScore.text = "" + PlayerPrefs.GetInt("TimeHighScore");


            SuccessRate = (TotalGoals / TotalShots) * 100;

            if (TotalShots > 0)
            {
                PauseSuccess.text = SuccessRate.ToString("f0") + "%";
            }
            else
            {
                PauseSuccess.text = "0";
            }
        }
        else if (_notmiss && MyGameManager.instance._gamplay)
        {
            if (TotalGoals >= 3)
            {
                MyGameManager.instance.AllowRotation = true;
            }
            else
            {
                MyGameManager.instance.AllowRotation = false;
            }

            MyGameManager.instance.TimerText.text = ArcadeLives.ToString();
            MyGameManager.instance.TimerImage.fillAmount = ArcadeLives / 1;
            MyGameManager.instance.ScoreText.text = cScore.ToString();

            // One-ball mode: losing the ball offers a single replacement, and then the run ends.
            if (ArcadeLives <= 0)
            {
                if (_showadpanel)
                {
                    NotmissGetBalls2();
                }
                else
                {
                    MyGameManager.instance.GameOver();
                }
            }
            if (cScore > PlayerPrefs.GetInt("MissHighScore"))
            {
                PlayerPrefs.SetInt("MissHighScore", cScore);
                ShowHighscoreText();
            }

            HighScoreText.text = "" + PlayerPrefs.GetInt("MissHighScore");
            PauseYourScore.text = cScore + "";
            PauseHighScore.text = "" + PlayerPrefs.GetInt("MissHighScore");

            PauseShotsCount.text = "" + TotalShots;
            PauseGoalCount.text = "" + TotalGoals;
            PauseMissedCount.text = "" + TotalMissed;

            FinishYourScore.text = cScore + "";
            FinishHighScore.text = "" + PlayerPrefs.GetInt("MissHighScore");

            SuccessRate = (TotalGoals / TotalShots) * 100;

            if (TotalShots > 0)
            {
                PauseSuccess.text = SuccessRate.ToString("f0") + "%";
            }
            else
            {
                PauseSuccess.text = "0";
            }
        }
        //Tutorial
        else if (_Tutorial && MyGameManager.instance._gamplay)
        {


            // The tutorial keeps the keeper at level 0 and the coloured targets hidden on every
            // frame.
            MyGameManager.instance.TimerText.text = "60";

            MyGameManager.instance.ScoreText.text = cScore.ToString();
            GoalKeeperLevel.share.setLevel(0);
            MyGameManager.instance.TargetRed.SetActive(false);
            MyGameManager.instance.TargetGreen.SetActive(false);
            MyGameManager.instance.TargetYellow.SetActive(false);
            // GameObject.Find only finds active objects, so once the pause button is hidden this
            // returns null and the check stops.
            if (GameObject.Find("btnPause"))
            {
                GameObject.Find("btnPause").SetActive(false);
            }

            HighScoreText.text = "0";

            //Arrow stuffz
            if (_tut1)
            {
                // The flags are checked in order on each frame, so if several are set, several
                // popups show together.
                TutorialPanel.SetActive(true);
                PopUp1.SetActive(true);
            }
            if (_tut2)
            {
                TutorialPanel.SetActive(true);
                PopUp1Done.SetActive(true);
            }
            if (_tut3)
            {
                Arrow2.SetActive(false);
                TutorialPanel.SetActive(true);
                PopUp2Done.SetActive(true);
            }

        }
    }

}
