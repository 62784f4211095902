/*
 * Score and rings reach this manager from the ring objects, and it drives the UI, camera and ball
 * in response. Per-road state lives in plain fields and starts over with the scene reload in
 * RestartGame, while level number, game count and best score persist in PlayerPrefs. A run goes:
 * Start builds the road, a tap starts it, the last counted ring starts the bonus path, and
 * EndBonusStage or OnBallDied ends it; a continue restores the ball and waits for another tap.
 */
using System.Collections.Generic;
using GarnoNo;
using GarnoNo.Popup;
using UnityEngine;
using UnityEngine.SceneManagement;

/// <summary>
/// Runs one road: sets it up from the level's settings, starts on a tap, counts rings and perfects, plays the bonus
/// stage, and handles the finish, the death and its revive, and the restart.
/// </summary>
public class GameManager : MonoSingleton<GameManager>
{
    [SerializeField] private GameSettings settings;
    [SerializeField] private LevelSettings levelSettings;

    [Header("Scene")]
    [SerializeField] private BallController ball;
    [SerializeField] private CameraFollow cameraFollow;
    [SerializeField] private Camera mainCamera;
    [SerializeField] private RoadTextureHandler roadTextureHandler;
    [SerializeField] private FinalSplatHandler finalSplat;
    [SerializeField] private Material roadMaterial;
    [SerializeField] private Material ringMaterial;
    [SerializeField] private Material ballMaterial;

    [Header("UI")]
    [SerializeField] private StartMenuHandler startMenu;
    [SerializeField] private TopBarHandler topBar;
    [SerializeField] private GameOverHandler gameOverHandler;
    [SerializeField] private LevelFinishUI levelFinishUI;
    [SerializeField] private BullseyePanelHandler bullseyePanel;
    [SerializeField] private PopupInputDisabler inputDisablerTemplate;

    [Header("Road")]
    [SerializeField] private float firstRingZ = 20f;
    /// <summary>
    /// The bonus path is this many nodes this far apart: 28 nodes at 2 units span 54 units ahead of
    /// the ball.
    /// </summary>
    [SerializeField] private int bonusPathNodeCount = 28;
    [SerializeField] private float bonusPathNodeSpacing = 2f;

    public GameSettings Settings { get { return settings; } }

    /// <summary>
    /// 0-based; the player sees "Road CurrentLevelNumber + 1".
    /// </summary>
    public int CurrentLevelNumber
    {
        get { return PlayerPrefs.GetInt("CurrentLevel", 0); }
        private set { PlayerPrefs.SetInt("CurrentLevel", value); }
    }

    public int GameCount
    {
        get { return PlayerPrefs.GetInt("GameCount", 0); }
        private set { PlayerPrefs.SetInt("GameCount", value); }
    }

    public int BestScore
    {
        get { return PlayerPrefs.GetInt("BestScore", 0); }
        private set { PlayerPrefs.SetInt("BestScore", value); }
    }

    public int Score { get; private set; }
    /// <summary>
    /// The current run of perfects; each perfect adds this streak to the score, and a failed
    /// perfect resets it.
    /// </summary>
    public int perfectPoints;
    public Color BallColor { get; private set; }
    public float BallXPos { get { return ball.transform.position.x; } }
    public bool IsGameStarted { get; private set; }
    public bool IsGameOver { get; private set; }

    private int ringsPassed;
    private bool isContinueOffered;
    private bool isWaitingForTap;
    private bool isLevelFinished;
    private LevelUpPath levelUpPath;

    private void Start()
    {
        List<LevelSetup> levels = levelSettings.Levels.List;
        // The level list repeats past its end: road 12 with 5 setups uses setup 2.
        LevelSetup setup = levels[CurrentLevelNumber % levels.Count];

        BallColor = setup.BallColor;
        ballMaterial.color = BallColor;
        roadMaterial.color = setup.RoadColor;
        ringMaterial.color = setup.RingColor;
        mainCamera.backgroundColor = setup.BackgroundColor;
        topBar.ChangeTopMenuColor(setup.TopBarColor, setup.TopBarColor2);
        topBar.ChangeTopMenuBallColor(BallColor);
        // Multiplied into the speed on every Start; the scene reload brings the ball back with its
        // serialized speed.
        ball.Speed *= setup.TimeSpeed;

        // Resets the rising ring-passed note so each road starts at the base pitch.
        CirclePoolable.CurrentNote = 0;
        BuildRoad();

        startMenu.UpdateRoadText(CurrentLevelNumber);
        startMenu.HighScoreText = BestScore.ToString();
        topBar.UpdateRoad(CurrentLevelNumber + 1);
        topBar.SetScore(Score);
        roadTextureHandler.SetRoadPattern(MarketManager.Instance.RoadPatternMarketList.Find(r => r.State == MarketState.Selected));
        ball.GetComponent<BallAnim>().SetBallType(MarketManager.Instance.BallTypeMarketList.Find(b => b.State == MarketState.Selected));

        // Both game-over choices come back here: continue revives, and decline saves the best
        // score.
        gameOverHandler.OnContinue = OnContinue;
        gameOverHandler.OnDecline = SaveBestScore;

        FirebaseManager.Instance.StartFirebase();
    }

    /// <summary>
    /// Rings spaced along the road, each spread from the centre by the level's difficulty, with an obstacle between each two.
    /// </summary>
    private void BuildRoad()
    {
        // With spread 0 each ring gets SetPosT(0.5); with spread 1 the value ranges from 0 to 1.
        // Rings stand at firstRingZ + i * RingSpacing, e.g. 20, 32, 44 with the defaults, and each
        // obstacle sits halfway back from its ring, at 26, 38 and so on, so none comes before the
        // first ring.
        float spread = settings.RingPositionDifficulty.GetValue(CurrentLevelNumber);
        for (int i = 0; i < settings.RingCount; i++)
        {
            CirclePoolable ring = ObjectPooler.Instance.GetPooledObject<CirclePoolable>();
            ring.transform.position = Vector3.forward * (firstRingZ + i * settings.RingSpacing);
            ring.GetComponent<CircleRingHandler>().SetPosT(0.5f + Random.Range(-0.5f, 0.5f) * spread);

            if (i > 0)
                ObjectPooler.Instance.GetPooledObject<ObstaclePoolable>().transform.position = Vector3.forward * (firstRingZ + (i - 0.5f) * settings.RingSpacing);
        }
    }

    private void Update()
    {
        // Taps over a popup never get past here, since ScreenTouchDown is false while one shows.
        if (!InputManager.ScreenTouchDown)
            return;

        if (!IsGameStarted)
        {
            IsGameStarted = true;
            startMenu.CanvasClosing();
        }
        else if (isWaitingForTap)
        {
            // Only OnContinue sets this, so this tap resumes a revived ball that was kept
            // disabled.
            isWaitingForTap = false;
            ball.enabled = true;
            topBar.HideTutorialsBar();
        }
    }

    public void OnRingPassed()
    {
        ringsPassed++;
        Score++;
        topBar.UpdateScore(Score);
        // Progress is the share of road rings counted: 3 of 10 gives 0.3.
        topBar.BarT = (float)ringsPassed / settings.RingCount;

        // Equality starts the bonus stage once, on the last ring.
        if (ringsPassed == settings.RingCount)
            StartBonusStage();
    }

    public void OnPerfect()
    {
        perfectPoints++;
        // A streak adds its length, so three perfects in a row add 1 + 2 + 3 = 6.
        Score += perfectPoints;
        topBar.UpdateScore(Score);
        topBar.UpdatePerfectScore(perfectPoints);
        topBar.PointsAppear();
    }

    public void OnPerfectFail()
    {
        perfectPoints = 0;
    }

    public void ShowPerfectOnTopBar()
    {
        topBar.PerfectTextChange();
        topBar.PerfectTextAppear();
        topBar.PerfectTextParticlePlay();
    }

    /// <summary>
    /// A straight path ahead of the ball with the bonus rings on it; the ball follows it to the end.
    /// </summary>
    private void StartBonusStage()
    {
        cameraFollow.IncreaseFOV();

        levelUpPath = new LevelUpPath();
        for (int i = 0; i < bonusPathNodeCount; i++)
        {
            // Nodes start at the ball's current z and run straight along z, each with rotation
            // identity.
            levelUpPath.Path.PathPositionNodes.Add(Vector3.forward * (ball.transform.position.z + i * bonusPathNodeSpacing));
            levelUpPath.Path.PathRotationNodes.Add(Quaternion.identity);
        }
        levelUpPath.GenerateRings();
        // The last generated ring is flagged final; this needs GenerateRings to have made at least
        // one ring.
        levelUpPath.Rings[levelUpPath.Rings.Count - 1].IsFinalRing = true;

        ball.FollowPath(levelUpPath.Path);
    }

    /// <summary>
    /// Ends the road once: a bullseye on the final sphere, else great with half the bonus rings taken, else good.
    /// </summary>
    public void EndBonusStage(bool isBullseye)
    {
        // A second call after the finish changes nothing.
        if (isLevelFinished)
            return;

        isLevelFinished = true;
        cameraFollow.DecreaseFOV();

        int multiplier = 1;
        if (isBullseye)
        {
            multiplier = 3;
            bullseyePanel.TriggerBullseye();
        }
        else if (levelUpPath.Rings.FindAll(r => !r.IsSphereActive()).Count * 2 >= levelUpPath.Rings.Count)
        {
            // Reached when at least half the bonus spheres are gone: 5 of 10 gives 10 >= 10.
            multiplier = 2;
            bullseyePanel.TriggerGreat();
        }
        else
            bullseyePanel.TriggerGood();

        // Uses the 1-based road number before the increment below: base 10, a bullseye and road 3
        // give 10 * 3 * 3 = 90.
        Score += settings.LevelFinishScoreBase * multiplier * (CurrentLevelNumber + 1);
        SaveBestScore();
        SJUserDataManager.Instance.Currency += isBullseye ? settings.BullseyeRubyAmount : settings.NormalFinishRubyAmount;
        // Raised after the reward, so the finish UI gets the next road's 0-based number.
        CurrentLevelNumber++;

        finalSplat.SetColor(BallColor);
        finalSplat.PlaySplat();
        topBar.CanvasClosing();
        levelFinishUI.PopIn(CurrentLevelNumber, isBullseye);
    }

    /// <summary>
    /// The continue offer comes with the first death of a run only.
    /// </summary>
    public void OnBallDied()
    {
        IsGameOver = true;
        // Only the first death offers continue. Later deaths save the best score here, while after
        // the first death the save waits for the decline or a later save.
        bool showContinue = !isContinueOffered;
        isContinueOffered = true;
        if (!showContinue)
            SaveBestScore();

        // Shows the higher of the saved best and the current score, and progress as a whole
        // percent by integer division: 7 of 10 rings gives 70, and 1 of 3 gives 33.
        gameOverHandler.Show(Mathf.Max(BestScore, Score), Score, ringsPassed * 100 / settings.RingCount, showContinue);
    }

    /// <summary>
    /// The ball lives again where it died and waits for a tap.
    /// </summary>
    private void OnContinue()
    {
        IsGameOver = false;
        ball.Revive();
        // The ball stays still until Update sees the next tap.
        ball.enabled = false;
        isWaitingForTap = true;
        topBar.CanvasOpening(true);
    }

    private void SaveBestScore()
    {
        if (Score > BestScore)
            BestScore = Score;
    }

    public void RestartGame()
    {
        // The count is raised before the interstitial check and the reload of scene 0, which runs
        // Start afresh with new per-road fields.
        GameCount++;
        AdsManager.Instance.ShowInterstitialIfDue();
        SceneManager.LoadScene(0);
    }

    public void DisableInputForAWhile(float time)
    {
        // While this popup sits under the popup manager, ScreenTouchDown reports false, so taps
        // neither start nor resume play.
        PopupInputDisabler popup = Instantiate(inputDisablerTemplate);
        PopupManager.Instance.Show(popup, 0f, false);
        popup.Init(time);
    }

    private void OnDestroy()
    {
        // levelUpPath exists only once the bonus stage has begun.
        levelUpPath?.CleanUp();
    }
}
