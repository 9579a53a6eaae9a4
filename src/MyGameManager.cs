using UnityEngine;
using UnityEngine.UI;

public class MyGameManager : MonoBehaviour
{
    public static MyGameManager instance;

    [HideInInspector]
    public float _timer = 0;
    [HideInInspector]
    public bool _gamplay = false;
    [HideInInspector]
    public bool AllowRotation = false;

    public GameObject MissedShowHide, PerfectText, GKUpgradedText, ScorePrefab, ScoreParent, Flames, MissedText;
    public GameObject imgTime, imgBall, Scoring2, TargetRed, TargetYellow, TargetGreen, Stopper;
    public GameObject TutDescPanel, NewHighScoreText, PausePanel, FinishPanel;
    public GameObject[] GoalKeepers, PowerUps, PowerUpsArcade;
    public AudioSource BallHitPostSound, BallHitSound, PowerSound, LoudApplause, NormalApplause, WinningSound, ClickSound, WhistleSound;
    public Text ComboText, LevelNoText, TimerText, ScoreText;
    public Image TimerImage;
    public Animator Targets;
    public RuntimeAnimatorController[] TargetAnims;

    void Awake()
    {
        instance = this;
    }

    void Start()
    {
        // Play starts with no power multiplier: BallController multiplies every goal by "PM".
        PlayerPrefs.SetInt("PM", 1);

        if (PlayerPrefs.GetString("Mode") == "Tut")
        {
            TutDescPanel.SetActive(true);
        }
    }

    /// <summary>
    /// Ends the run and shows the finish panel, which holds LevelManager's finish texts. LevelManager
    /// may call it every frame once a run is over.
    /// </summary>
    public void GameOver()
    {
        _gamplay = false;
        FinishPanel.SetActive(true);
    }

    /// <summary>
    /// The swipe area's pointer-up: a shot starts. The ball's flight is the physics engine's; this
    /// counts the shot, lets its first trigger count, and hides what the last shot left shown.
    /// </summary>
    public void Shoot()
    {
        if (!_gamplay)
        {
            return;
        }
        LevelManager.instance.TotalShots = LevelManager.instance.TotalShots + 1;
        BallController.instance._isCollided = false;

        MissedShowHide.SetActive(false);
        Flames.SetActive(false);
        ComboText.transform.parent.gameObject.SetActive(false);
    }

    public void btnPause()
    {
        ClickSound.Play();

        PausePanel.SetActive(true);
        Time.timeScale = 0;
    }

    public void btnResume()
    {
        ClickSound.Play();

        PausePanel.SetActive(false);
        Time.timeScale = 1;
    }

    /// <summary>
    /// Reloads the scene; in Challenge, LevelManager.Start resumes at the saved checkpoint.
    /// </summary>
    public void btnRestart()
    {
        ClickSound.Play();

        Time.timeScale = 1;
        Application.LoadLevel(Application.loadedLevel);
    }

    public void btnHome()
    {
        ClickSound.Play();

        Time.timeScale = 1;
        Application.LoadLevel("MainMenu");
    }
}
