/*
 * Shows one of three hit-rating popups with a score label and then fades it out. Each trigger
 * method writes its score text and starts the shared coroutine. That coroutine scales the chosen
 * canvas group from 3 down to 1 while fading it in, plays the game-end sound, holds, and then
 * fades the group out.
 */
using GarnoNo;
using System.Collections;
using System.Collections.Generic;
using TMPro;
using UnityEngine;

public class BullseyePanelHandler : RGMonoBehaviour
{
    [SerializeField]
    private CanvasGroup bullseye;
    [SerializeField]
    private CanvasGroup great;
    [SerializeField]
    private CanvasGroup good;
    [SerializeField]
    private TextMeshProUGUI x3Text;
    [SerializeField]
    private TextMeshProUGUI x2Text;
    [SerializeField]
    private TextMeshProUGUI x1Text;

    private float levelFinishScoreBase => GameManager.Instance.Settings.LevelFinishScoreBase;

    public void TriggerBullseye()
    {
        // The score is the base times the multiplier times the level number plus one, so a base of
        // 10 on level number 2 gives +90.
        x3Text.text = "+" + (levelFinishScoreBase * 3 * (GameManager.Instance.CurrentLevelNumber + 1)).ToString();

        StartCoroutine(TextAppearRoutine(bullseye));
    }

    public void TriggerGreat()
    {
        x2Text.text = "+" + (levelFinishScoreBase * 2 * (GameManager.Instance.CurrentLevelNumber + 1)).ToString();

        StartCoroutine(TextAppearRoutine(great));
    }

    public void TriggerGood()
    {
        x1Text.text = "+" + (levelFinishScoreBase * (GameManager.Instance.CurrentLevelNumber + 1)).ToString();

        StartCoroutine(TextAppearRoutine(good));
    }

    IEnumerator TextAppearRoutine(CanvasGroup cg)
    {
        // Sets the start state of invisible and three times the normal size before the fade-in
        // begins.
        cg.alpha = 0f;
        cg.transform.localScale = Vector3.one * 3;

        float timer = 0f;
        float animTime = 0.5f;

        while (timer < animTime)
        {
            timer += TimeManager.DeltaTime;
            float t = timer / animTime;
            cg.alpha = Ease.EaseInExpo(0f, 1f, t);
            cg.transform.localScale = Vector3.one * Ease.EaseInSine(3f, 1f, t);

            yield return null;
        }

        SoundManager.PlaySound(AudioTypes.GameEnd, 1f);

        // Sets the exact end values, whatever value the last eased frame reached.
        cg.alpha = 1f;
        cg.transform.localScale = Vector3.one;

        // Holds the fully visible popup for half a second before the fade-out.
        yield return new WaitForSeconds(0.5f);

        timer = 0f;

        while (timer < animTime)
        {
            timer += TimeManager.DeltaTime;
            float t = timer / animTime;
            cg.alpha = Ease.Linear(1f, 0f, t);

            yield return null;
        }

        cg.alpha = 0f;
    }
}
