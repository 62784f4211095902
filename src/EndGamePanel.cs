/*
 * Shows the end-of-game results: Show fills in the high score, current score and completion
 * percentage, toggles the extra-gems visual, and pops the UI elements in one after another. While
 * the panel is active, the tap-to-restart label pulses, and a screen touch during game over
 * restarts the game.
 */
using System.Collections.Generic;
using GarnoNo;
using TMPro;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

public class EndGamePanel : RGMonoBehaviour {
    [SerializeField]
    private TextMeshProUGUI tapToRestart;
    [SerializeField]
    private TextMeshProUGUI currentScoreText;
    [SerializeField]
    private TextMeshProUGUI percentageText;
    [SerializeField]
    private TextMeshProUGUI highScoreText;
    [SerializeField]
    private GameObject crownGroup;
    [SerializeField]
    private List<Transform> uiElements;

    [SerializeField]
    private GameObject extraGemsVisual;

    [SerializeField]
    public UnityAction OnContinueDeclined;
    public UnityAction OnContinueCompleted;

    private void OnEnable() {
        TapToRestartMovement();
    }

    private void Start() {
        foreach(var element in uiElements) {
            element.localScale = Vector3.zero;
        }
        gameObject.SetActive(false);

    }

    public void Show(int highscore, int currentScore, int percentage, float delay = 0.2f) {
        var gameCount = MonoSingleton<GameManager>.Instance.GameCount;
        // Shows the extra-gems visual when the next game count is a multiple of
        // GameCountBeforeExtraGems; with a setting of 5 and GameCount 4, (4 + 1) % 5 is 0, so it
        // is shown.
        if ((gameCount + 1) % MonoSingleton<GameManager>.Instance.Settings.GameCountBeforeExtraGems == 0) {
            extraGemsVisual.SetActive(true);
        } else {
            extraGemsVisual.SetActive(false);
        }

        gameObject.SetActive(true);

        highScoreText.text = highscore.ToString();
        currentScoreText.text = currentScore.ToString();
        percentageText.text = string.Format("%{0} Completed", percentage);
        CanvasOpening(delay);
    }

    public void TapToRestartMovement() {
        // Loops the label's alpha between 1 and 0.4, 0.7 seconds each way, through
        // OnTapToRestartUpdate, which iTween calls by name.
        iTween.ValueTo(tapToRestart.gameObject, iTween.Hash("name", "TaptoRestartIncrease", "from", 1f, "to", 0.4f, "onupdate", "OnTapToRestartUpdate", "onupdatetarget", this.gameObject, "time", 0.7f, "easetype", iTween.EaseType.easeInOutSine, "looptype", iTween.LoopType.pingPong));
    }

    private void OnTapToRestartUpdate(float value) {
        tapToRestart.alpha = value;
    }

    private void CanvasOpening(float delay) {
        GetComponent<CanvasGroup>().alpha = 1f;
        var delayTime = 0.05f;
        var time = 0.1f;
        // Staggers the pop-ins: with the default delay of 0.2, the elements start at 0.2, 0.25,
        // 0.3 seconds and so on.
        foreach(Transform element in uiElements) {
            PopElementIn(element.gameObject, time, delay);
            delay += delayTime;
        }
    }

    private void PopSound() => SoundManager.PlaySound(AudioTypes.Pop);

    private void PopElementIn(GameObject element, float time, float delay) {
        iTween.ScaleTo(element, iTween.Hash("scale", new Vector3(1f, 1f, 1f), "easetype", iTween.EaseType.easeOutBack, "time", time, "onstarttarget", gameObject, "onstart", "PopSound", "delay", delay));
    }

    private void Update() {
        // Update only runs while the panel is active, so touches restart the game only while the
        // results are on screen.
        if (InputManager.ScreenTouchDown && MonoSingleton<GameManager>.Instance.IsGameOver) {
            MonoSingleton<GameManager>.Instance.RestartGame();
        }
    }
}
