/*
 * Drives the start menu's pop-in and pop-out animation and keeps its currency label current. Start
 * shrinks every animated element to zero scale and calls CanvasOpening, which uses iTween to grow
 * them back one after another, 0.05 s apart, and then starts two endless loops: a logo squash and
 * a fading "tap to start" label. CanvasClosing stops those tweens by name, fades the base-class
 * image, shrinks the elements in the same order, and ends by calling CanvasOpening on the top bar
 * object. The currency label is filled in Start and then refreshed through the user data manager's
 * OnCurrencyUpdate event while the object is enabled.
 */
using UnityEngine;
using GarnoNo;
using TMPro;
using UnityEngine.UI;

public class StartMenuHandler : RGMonoBehaviour
{
    [SerializeField]
    private TextMeshProUGUI tapToStart;

    [SerializeField]
    private GameObject tutorial;

    [SerializeField]
    private Image Logo;

    [SerializeField]
    private TextMeshProUGUI highLevel;

    [SerializeField]
    private  GameObject roadIcon;

    [SerializeField]
    private  GameObject topBarHandler;

    [SerializeField]
    private GameObject bestScoreIcon;

    [SerializeField]
    private GameObject menuButtons;

    [SerializeField]
    private GameObject settingsButton;

    [SerializeField]
    private Button noAdsButton;

    [SerializeField]
    private TextMeshProUGUI rubyAmountText;

    [SerializeField]
    private GameObject rubyGroup;

    [SerializeField]
    private TextMeshProUGUI highScore;

    /// <summary>
    /// Reads and writes the highLevel label directly; UpdateRoadText writes the same label in the
    /// "Road N" form.
    /// </summary>
    public string HighLevelText
    {
        get => highLevel.text;
        set => highLevel.text = value;
    }

    public string HighScoreText
    {
        get => highScore.text;
        set => highScore.text = value;
    }

    private void OnEnable()
    {
        // The handler added here is removed in OnDisable, so only an enabled menu reacts to
        // currency changes.
        SJUserDataManager.Instance.OnCurrencyUpdate += UpdateCurrency;
    }

    /// <summary>
    /// Rounds to the nearest whole number, while Start truncates with an int cast: 12.7 shows as 13
    /// here but as 12 at startup.
    /// </summary>
    private void UpdateCurrency(double val)
    {
        rubyAmountText.text = Mathf.RoundToInt((float)val).ToString();
    }

    private void OnDisable()
    {
        // The manager may already be gone during scene or application teardown, so the handler is
        // removed only when it still exists.
        if (SJUserDataManager.Instance != null)
        {
            SJUserDataManager.Instance.OnCurrencyUpdate -= UpdateCurrency;
        }
    }
    void Start()
    {
        rubyAmountText.text = ((int)SJUserDataManager.Instance.Currency).ToString();
        // The no-ads button can be pressed only while PurchaseManager reports that ads are still
        // on.
        noAdsButton.interactable = PurchaseManager.Instance.HasAds;
        // Every element CanvasOpening tweens starts at zero scale, so each visibly grows from
        // nothing. These lines must run before the CanvasOpening call below.
        tutorial.transform.localScale = Vector3.zero;
        rubyGroup.transform.localScale = Vector3.zero;
        bestScoreIcon.transform.localScale = Vector3.zero;
        roadIcon.transform.localScale = Vector3.zero;
        menuButtons.transform.localScale = Vector3.zero;
        settingsButton.transform.localScale = Vector3.zero;
        Logo.transform.localScale = Vector3.zero;
        tapToStart.transform.localScale = Vector3.zero;
        
        CanvasOpening();
    }

    private void TapToStartMovement()
    {
        // Tweens a plain value from 1 to 0.4 and back, 0.7 s each way, and sends each value to
        // OnTapToStartUpdate on this object as the label's alpha. The tween is attached to the
        // label's object under the name "TaptoStartIncrease", which is how CanvasClosing finds and
        // stops it.
        iTween.ValueTo(tapToStart.gameObject, iTween.Hash(
            "name", "TaptoStartIncrease",
            "from", 1f,
            "to", 0.4f,
            "onupdate", "OnTapToStartUpdate",
            "onupdatetarget", gameObject,
            "time", 0.7f,
            "easetype", iTween.EaseType.easeInOutSine,
            "looptype", iTween.LoopType.pingPong
        ));
    }

    /// <summary>
    /// Both sound methods are called only by name through iTween's "onstart" hook, with this object
    /// as the target.
    /// </summary>
    private void PopInSound() => SoundManager.PlaySound(AudioTypes.Pop);
    private void PopOutSound() => SoundManager.PlaySound(AudioTypes.Pop);

    private void OnTapToStartUpdate(float value)
    {
        tapToStart.alpha = value;
    }

    private void LogoMovement()
    {
        // Ping-pongs the logo between its opening scale of x 1.05, y 0.95 and x 0.95, y 1.05,
        // giving an endless squash-and-stretch. It is started only when the logo's opening tween
        // completes.
        iTween.ScaleTo(Logo.gameObject, iTween.Hash(
            "name", "LogoUpdate",
            "x", 0.95f,
            "y", 1.05f,
            "time", 0.5f,
            "easetype", iTween.EaseType.easeInOutSine,
            "looptype", iTween.LoopType.pingPong
        ));
    }
    private void CanvasOpening()
    {
        // Expects a CanvasGroup on this object; its alpha is forced to 1 so the group is visible
        // before anything scales in.
        gameObject.GetComponent<CanvasGroup>().alpha = 1f;
        // Each pop lasts 0.1 s, and each group starts 0.05 s after the one before it. Settings and
        // ruby start at 0, logo at 0.05, road icon 0.1, best score 0.15, menu buttons 0.2, tap to
        // start 0.25 and tutorial 0.3, so the whole sequence ends at 0.4 s.
        float time = 0.1f;
        float delay = 0f;
        float delayTime = 0.05f;
        
        iTween.ScaleTo(settingsButton,iTween.Hash("name", "ScaleToSettingsButton",
            "scale", new Vector3(1f, 1f, 1f),
            "easetype", iTween.EaseType.easeOutBack,
            "time", time,
            "onstarttarget", gameObject,
            "onstart", "PopInSound",
            "delay",delay));
        
        iTween.ScaleTo(rubyGroup,iTween.Hash("name", "ScaleToRubyGroup",
            "scale", new Vector3(1f, 1f, 1f),
            "easetype", iTween.EaseType.easeOutBack,
            "time", time,
            "onstarttarget", gameObject,
            "onstart", "PopInSound",
            "delay",delay));      
        
        delay += delayTime;
        
        // The logo plays no pop sound. When its tween completes, LogoMovement takes over from this
        // squashed x 1.05, y 0.95 scale.
        iTween.ScaleTo(Logo.gameObject,iTween.Hash("name", "ScaleToLogo",
            "x", 1.05f,
            "y", 0.95f,
            "z", 1f,
            "easetype", iTween.EaseType.easeOutBack,
            "time", time,
            "delay",delay,
            "oncomplete","LogoMovement",
            "oncompletetarget",gameObject));


        delay += delayTime;

        iTween.ScaleTo(roadIcon, iTween.Hash("name", "ScaleTohighLevelObject",
            "scale", new Vector3(1f, 1f, 1f),
            "easetype", iTween.EaseType.easeOutBack,
            "time", time,
            "onstarttarget", gameObject,
            "onstart", "PopInSound",
            "delay", delay));
        
        delay += delayTime;

        iTween.ScaleTo(bestScoreIcon, iTween.Hash("name", "ScaleToBestScoreIcon",
            "scale", new Vector3(1f, 1f, 1f),
            "easetype", iTween.EaseType.easeOutBack,
            "time", time,
            "onstarttarget", gameObject,
            "onstart", "PopInSound",
            "delay", delay));

        delay += delayTime;
        
        iTween.ScaleTo(menuButtons,iTween.Hash("name", "ScaleToStartMenuButtons",
            "scale", new Vector3(1f, 1f, 1f),
            "easetype", iTween.EaseType.easeOutBack,
            "time", time,
            "onstarttarget", gameObject,
            "onstart", "PopInSound",
            "delay",delay));

        delay += delayTime;
        
        // When its pop finishes, the alpha pulse in TapToStartMovement begins.
        iTween.ScaleTo(tapToStart.gameObject,iTween.Hash("name", "ScaleToTapToStart",
            "scale", new Vector3(1f, 1f, 1f),
            "easetype", iTween.EaseType.easeOutBack,
            "time", time,
            "onstarttarget", gameObject,
            "onstart", "PopInSound",
            "delay",delay,
            "oncomplete","TapToStartMovement",
            "oncompletetarget",gameObject));

        delay += delayTime;
        
        iTween.ScaleTo(tutorial,iTween.Hash("name", "ScaleToTutorial",
            "scale", new Vector3(1f, 1f, 1f),
            "easetype", iTween.EaseType.easeOutBack,
            "time", time,
            "onstarttarget", gameObject,
            "onstart", "PopInSound",
            "delay",delay));
    }

    /// <summary>
    /// Receives each value from the closing ValueTo and writes it into the image colour's alpha
    /// channel.
    /// </summary>
    private void BackgroundTweenUpdate(float newAlpha)
    {
        image.color = image.color.ChangeAlpha(newAlpha);
    }
    public void CanvasClosing()
    {
        // Stops the named opening pops, the two endless loops and any "BackgroundTween" first. A
        // closing tween started while these still run on the same object would have to fight them
        // for scale or alpha.
        iTween.StopByName(settingsButton,"ScaleToSettingsButton");
        iTween.StopByName(rubyGroup,"ScaleToRubyGroup");
        iTween.StopByName(Logo.gameObject,"ScaleToLogo");
        iTween.StopByName(menuButtons,"ScaleToStartMenuButtons");
        iTween.StopByName(roadIcon,"ScaleTohighLevelObject");
        iTween.StopByName(bestScoreIcon,"ScaleToBestScoreIcon");
        iTween.StopByName(tapToStart.gameObject,"ScaleToTapToStart");
        iTween.StopByName(tutorial,"ScaleToTutorial");
        iTween.StopByName(tapToStart.gameObject,"TaptoStartIncrease");
        iTween.StopByName(Logo.gameObject,"LogoUpdate");
        iTween.StopByName(image.gameObject, "BackgroundTween");
        
        // CrossFadeAlpha fades the image's CanvasRenderer alpha, while the ValueTo below lowers
        // the colour's own alpha. Both run over 0.2 s.
        image.CrossFadeAlpha(0f, 0.2f, false);
        
        // Uses the opening's timing in the same order: settings and ruby at 0, logo 0.05, road
        // 0.1, best score 0.15, menu 0.2, and tap to start with tutorial together at 0.25.
        float time = 0.1f;
        float delay = 0f;
        float delayTime = 0.05f;
        
        
        iTween.ValueTo(image.gameObject, iTween.Hash(
            "from", image.color.a,
            "to", 0f,
            "time", 0.2f,
            "onupdate", "BackgroundTweenUpdate",
            "onupdatetarget", gameObject
        ));

        iTween.ScaleTo(settingsButton,iTween.Hash(
            "scale", new Vector3(0f,0f,0f),
            "easetype", iTween.EaseType.easeInBack,
            "time", time,
            "onstarttarget", gameObject,
            "onstart", "PopOutSound",
            "delay",delay));
        
        iTween.ScaleTo(rubyGroup, iTween.Hash(
            "scale", new Vector3(0f,0f,0f), 
            "easetype", iTween.EaseType.easeInBack,
            "time", time,
            "onstarttarget", gameObject,
            "onstart", "PopOutSound",
            "delay",delay));

        delay += delayTime;
        iTween.ScaleTo(Logo.gameObject,iTween.Hash(
            "scale", new Vector3(0f,0f,0f),
            "easetype", iTween.EaseType.easeInBack,
            "time", time,
            "onstarttarget", gameObject,
            "onstart", "PopOutSound",
            "delay",delay));


        delay += delayTime;
        
        iTween.ScaleTo(roadIcon,iTween.Hash(
            "scale", new Vector3(0f,0f,0f),
            "easetype", iTween.EaseType.easeInBack,
            "time", time,
            "onstarttarget", gameObject,
            "onstart", "PopOutSound",
            "delay",delay));

        
        
        delay += delayTime;
        
        iTween.ScaleTo(bestScoreIcon,iTween.Hash(
            "scale", new Vector3(0f,0f,0f),
            "easetype", iTween.EaseType.easeInBack,
            "time", time,
            "onstarttarget", gameObject,
            "onstart", "PopOutSound",
            "delay",delay));



        delay += delayTime;
        
        iTween.ScaleTo(menuButtons,iTween.Hash(
            "scale", new Vector3(0f,0f,0f),
            "easetype", iTween.EaseType.easeInBack,
            "time", time,
            "onstarttarget", gameObject,
            "onstart", "PopOutSound",
            "delay",delay));



        delay += delayTime;
        
        iTween.ScaleTo(tapToStart.gameObject,iTween.Hash(
            "scale", new Vector3(0f,0f,0f),
            "easetype", iTween.EaseType.easeInBack,
            "time", time,
            "onstarttarget", gameObject,
            "onstart", "PopOutSound",
            "delay",delay));
        
        // This tween finishes last, at 0.25 + 0.1 = 0.35 s. Its oncomplete calls CanvasOpening on
        // the topBarHandler object, so the top bar appears only after the menu has gone.
        iTween.ScaleTo(tutorial,iTween.Hash(
            "scale", new Vector3(0f,0f,0f),
            "easetype", iTween.EaseType.easeInBack,
            "time", time,
            "onstarttarget", gameObject,
            "onstart", "PopOutSound",
            "delay",delay,
            "oncomplete","CanvasOpening",
            "oncompletetarget", topBarHandler));
    }

    public void UpdateRoadText(int maxRoad)
    {
        // The stored value is shown one higher, so maxRoad 4 displays as "Road 5".
        highLevel.text = "Road " + (maxRoad + 1);
        
        // Reuses the name "ScaleTohighLevelObject", so CanvasClosing's StopByName also stops this
        // pop.
        iTween.ScaleTo(roadIcon, iTween.Hash("name", "ScaleTohighLevelObject",
            "scale", new Vector3(1f, 1f, 1f),
            "easetype", iTween.EaseType.easeOutBack,
            "time", 0.1f,
            "delay", 0f));
    }
   
}
