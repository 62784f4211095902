/*
 * Runs the in-game top bar: road labels, a progress bar, score, ruby count and short "perfect"
 * popups, mostly animated with named iTween tweens. Start hides the listed elements at zero scale.
 * CanvasOpening pops them back in, and the continue overload also shows the tap-to-start prompt
 * and the tutorial bar. The ruby label follows the user data manager's OnCurrencyUpdate event
 * while the object is enabled.
 */
using System.Collections.Generic;
using UnityEngine;
using GarnoNo;
using TMPro;
using UnityEngine.UI;


public class TopBarHandler : RGMonoBehaviour
{
    [SerializeField]
    private TextMeshProUGUI currentRoadText;
    [SerializeField]
    private TextMeshProUGUI nextRoadText;
    [SerializeField]
    private TextMeshProUGUI currentScoreText;
    [SerializeField]
    private TextMeshProUGUI pointsText;
    [SerializeField]
    private TextMeshProUGUI perfectText;
    [SerializeField]
    private TextMeshProUGUI rubyText;
    [SerializeField]
    private  GameObject topMenuStick;
    [SerializeField]
    private  GameObject rubyGroup;
    [SerializeField]
    private  Image topMenuStickFill;
    [SerializeField]
    private  Image topMenuBall;
    [SerializeField]
    private  Image endingPointCenter;
    [SerializeField]
    private  Image startingPoint;
    [SerializeField]
    private  ParticleSystem perfectTextParticle;
    [SerializeField]
    private GameObject tutorialsBar;
    [SerializeField]
    private TextMeshProUGUI taptoStart;
    [SerializeField]
    private List<Transform> uiElements;
    [SerializeField]
    private RectTransform barTPos;

    /// <summary>
    /// SetBarT maps fill 0 to x -326 and fill 1 to x 326.
    /// </summary>
    private float barTPosMin = -326f;
    private float barTPosMax = 326f;
    
    /// <summary>
    /// Reading BarT returns the current fill right away. Setting it does not change the fill at
    /// once; it tweens from the current fill to the new value over 0.25 s, calling SetBarT on this
    /// object for each step.
    /// </summary>
    public float BarT
    {
        get => topMenuStickFill.fillAmount;
        set
        {
            iTween.ValueTo(gameObject, iTween.Hash(
                "from", BarT,
                "to", value,
                "time",0.25f,
                "easetype", iTween.EaseType.easeOutSine,
                "onupdate", "SetBarT"
            ));
        }
    }

    private void SetBarT(float value)
    {
        topMenuStickFill.fillAmount = value;
        // Keeps the marker level with the fill. A value of 0.25 gives Lerp(-326, 326, 0.25) =
        // -163, and Mathf.Lerp clamps values outside 0–1.
        barTPos.anchoredPosition = new Vector2(Mathf.Lerp(barTPosMin, barTPosMax, value), 0);
    }

    void Start()
    {
        // Elements hidden here are brought back by CanvasOpening, so items in uiElements that it
        // does not pop stay invisible.
        foreach (Transform t in uiElements)
        {
            t.localScale = Vector3.zero;
        }

        taptoStart.transform.localScale = Vector3.zero;

        rubyText.text = ((int)SJUserDataManager.Instance.Currency).ToString();
    }

    private void OnEnable()
    {
        SJUserDataManager.Instance.OnCurrencyUpdate += OnCurrencyUpdate;
    }

    public void CanvasOpening()
    {
        gameObject.GetComponent<CanvasGroup>().alpha = 1f;

        // The road labels and the stick pop at 0 s, the ruby group at 0.05 s and the score at 0.1
        // s, each over 0.1 s.
        float delay = 0f;
        float delayTime = 0.05f;
        float time = 0.1f;
        
        PopElementIn(currentRoadText.gameObject, time, delay);
        PopElementIn(nextRoadText.gameObject, time, delay);
        PopElementIn(topMenuStick.gameObject, time, delay);

        delay += delayTime;
        
        PopElementIn(rubyGroup, time, delay);

        delay += delayTime;

        PopElementIn(currentScoreText.gameObject, time, delay);

    }

    private void OnCurrencyUpdate(double newCurrency)
    {
        UpdateRuby();
    }
    

    private void PopInSound() => SoundManager.PlaySound(AudioTypes.Pop);
    private void PopOutSound() => SoundManager.PlaySound(AudioTypes.Pop);

    private void PopElementIn(GameObject element, float time, float delay)
    {
        iTween.ScaleTo(element, iTween.Hash("scale", new Vector3(1f, 1f, 1f),
            "easetype", iTween.EaseType.easeOutBack,
            "time", time, 
            "onstarttarget", gameObject,
            "onstart", "PopInSound",
            "delay",delay));
    }
    
    public void CanvasOpening(bool isContinue)
    {
        // Always runs the normal opening. When continuing, it also pops in the prompt over 0.3 s,
        // loops its alpha between 1 and 0.4, and pops in the tutorial bar after 0.2 s.
        CanvasOpening();

        if (isContinue)
        {
            float time = 0.3f;
                  
            PopElementIn(taptoStart.gameObject, time, 0f);
                 
            iTween.ValueTo(taptoStart.gameObject, iTween.Hash(
                "name", "TaptoStartIncrease",
                "from", 1f,
                "to", 0.4f,
                "onupdate", "OnTapToStartUpdate",
                "onupdatetarget", gameObject,
                "time", 0.7f,
                "easetype", iTween.EaseType.easeInOutSine,
                "looptype", iTween.LoopType.pingPong
            ));
                 
            PopElementIn(tutorialsBar, time, 0.2f);
        }
    }
    
    private void OnTapToStartUpdate(float value)
    {
        taptoStart.alpha = value;
    }
    
    public void HideTutorialsBar()
    {
        // Shrinks the prompt at once and the tutorial bar 0.1 s later. Both are named so later
        // tweens can find them.
        iTween.ScaleTo(taptoStart.gameObject, iTween.Hash(
            "name","ScaleToTapToStart",
            "scale", new Vector3(0f,0f,0f),
            "easetype", iTween.EaseType.easeOutBack,
            "time", 0.3f, 
            "delay", 0f));
        
        iTween.ScaleTo(tutorialsBar, iTween.Hash(
            "name","ScaleToTutorialsBar",
            "scale", new Vector3(0f,0f,0f),
            "easetype", iTween.EaseType.easeOutBack,
            "time", 0.3f, 
            "delay", 0.1f));
    }

    
    public void CanvasClosing()
    {
        float delay = 0f;
        float delayTime = 0.05f;
        float time = 0.1f;

        // The delay is raised before it is used, so the score starts shrinking at 0.05 s. The
        // score is the only element this method hides.
        delay += delayTime;

        iTween.ScaleTo(currentScoreText.gameObject, iTween.Hash("scale", new Vector3(0f,0f,0f),
            "easetype", iTween.EaseType.easeInBack,
            "time", time,
            "onstarttarget", gameObject,
            "onstart", "PopOutSound",
            "delay",delay));

    }

    public void ChangeTopMenuColor(Color currentRoadColor, Color nextRoadColor)
    {
        // The current road colour goes to its label, the fill and the start point. The next road
        // colour goes to its label and the end point.
        currentRoadText.color = currentRoadColor;
        topMenuStickFill.color = currentRoadColor;
        startingPoint.color = currentRoadColor;

        nextRoadText.color = nextRoadColor;
        endingPointCenter.color = nextRoadColor;
    }

    public void ChangeTopMenuBallColor(Color color)
    {
        topMenuBall.color = color;
    }

    public void PerfectTextChange()
    {
        // Values 1 to 6 each pick a word, and anything above 6 gives "EXCELLENT!". Zero or less
        // leaves the text as it was.
        if(GameManager.Instance.perfectPoints == 1)
        {
            perfectText.text = "NICE!";
        }
        else if(GameManager.Instance.perfectPoints == 2)
        {
            perfectText.text = "GOOD!";
        }
        else if(GameManager.Instance.perfectPoints == 3)
        {
            perfectText.text = "GREAT!";
        }
        else if(GameManager.Instance.perfectPoints == 4)
        {
            perfectText.text = "PERFECT!";
        }
        else if(GameManager.Instance.perfectPoints == 5)
        {
            perfectText.text = "AWESOME!";
        }
        else if(GameManager.Instance.perfectPoints == 6)
        {
            perfectText.text = "INCREDIBLE!";
        }
        else if(GameManager.Instance.perfectPoints > 6)
        {
            perfectText.text = "EXCELLENT!";
        }
    }

    public void PerfectTextAppear()
    {
        // Stops both earlier tweens and resets scale, so a rapid second call restarts the popup
        // cleanly. It grows over 0.2 s after 0.01 s and starts shrinking at 0.9 s, so it is gone
        // by 1.1 s.
        iTween.StopByName(perfectText.gameObject,"PerfectTextAppear");
        iTween.StopByName(perfectText.gameObject,"PerfectTextDesappear");
        perfectText.gameObject.transform.localScale = new Vector3(0f,0f,0f);

        iTween.ScaleTo(perfectText.gameObject, iTween.Hash(
            "name","PerfectTextAppear",
            "scale", new Vector3(1f,1f,1f),
            "easetype", iTween.EaseType.easeOutBack,
            "time", 0.2f,
            "delay",0.01f));
        
        iTween.ScaleTo(perfectText.gameObject, iTween.Hash(
            "name","PerfectTextDesappear",
            "scale", new Vector3(0f,0f,0f),
            "easetype", iTween.EaseType.easeInBack, 
            "time", 0.2f,
            "delay",0.9f));
    }

    public void UpdateRuby()
    {
        iTween.StopByName(rubyText.gameObject,"RubyAddingTween");
        
        // Truncates like Start. Scale is reset to one before ScaleFrom, which pops from 1.2 back
        // to the current scale, so a cut-off earlier pop cannot leave the label enlarged.
        rubyText.text = ((int)SJUserDataManager.Instance.Currency).ToString();
        rubyText.transform.localScale = Vector3.one;
        iTween.ScaleFrom(rubyText.gameObject, iTween.Hash(
            "name", "RubyAddingTween",
            "scale",Vector3.one * 1.2f,
            "easetype",iTween.EaseType.easeOutSine,
            "time",0.15f
        ));
    }

    public void PointsAppear()
    {
        iTween.StopByName(pointsText.gameObject,"PointTextAppear");
        iTween.StopByName(pointsText.gameObject,"PointTextDesappear");
        // Same pattern as the perfect text, but it grows over 0.1 s and is gone by 1.1 s.
        pointsText.gameObject.transform.localScale = new Vector3(0f,0f,0f);

        iTween.ScaleTo(pointsText.gameObject, iTween.Hash(
            "name","PointTextAppear",
            "scale", new Vector3(1f,1f,1f),
            "easetype", iTween.EaseType.easeOutBack,
            "time", 0.1f,
            "delay",0.01f));
        
        iTween.ScaleTo(pointsText.gameObject, iTween.Hash(
            "name","PointTextDesappear",
            "scale", new Vector3(0f,0f,0f),
            "easetype", iTween.EaseType.easeInBack, 
            "time", 0.2f,
            "delay",0.9f));
    }

    public void SetScore(int score)
    {
        // Sets the score with no animation and no game-state check, unlike UpdateScore.
        currentScoreText.text = score.ToString();
    }
    
    public void UpdateScore(int score)
    {
        // The score changes and pops only while a game is running and not over; otherwise the call
        // does nothing.
        if(GameManager.Instance.IsGameStarted && !GameManager.Instance.IsGameOver)
        {
            iTween.StopByName(currentScoreText.gameObject,"ScoreAddingTween");
            currentScoreText.text = score.ToString();
            currentScoreText.transform.localScale = Vector3.one;
            iTween.ScaleFrom(currentScoreText.gameObject, iTween.Hash(
                "name", "ScoreAddingTween",
                "scale",Vector3.one * 1.2f, 
                "easetype",iTween.EaseType.easeOutSine,
                "time",0.15f
            ));
        }
        
    }

    public void UpdateRoad(int road)
    {
        // Road 3 shows "Road 3" with "Road 4" as the next road.
        currentRoadText.text = string.Format("Road {0}", road);
        nextRoadText.text = string.Format("Road {0}", road + 1);
    }

    public void UpdatePerfectScore(int valueToAdd)
    {
        // A value of 5 shows as "+5".
        pointsText.text = string.Format("+{0}", valueToAdd);
    }

    public void PerfectTextParticlePlay()
    {
        perfectTextParticle.Play();
    }

    private void OnDisable()
    {
        // Uses the instance's bool conversion, so nothing is removed when the manager converts to
        // false at teardown.
        if(!SJUserDataManager.Instance)
            return;
        SJUserDataManager.Instance.OnCurrencyUpdate -= OnCurrencyUpdate;
        
    }
}
