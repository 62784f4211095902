/*
 * Drives the game-over overlay: it is hidden at Start, and Show activates it, opens either the
 * continue offer or the final score panel, plays the splash and fades the background in. When a
 * continue is offered, a decline shows the score panel and raises OnDecline, while a completed
 * continue raises OnContinue, fades the background out and shrinks the splash. Both background
 * tweens use the name "BackgroundTween" and pass alpha through BackgroundTweenUpdate.
 */
using GarnoNo;
using UnityEngine;
using UnityEngine.UI;

public class GameOverHandler : RGMonoBehaviour
{
    [SerializeField] private EndGamePanel endGamePanel;
    [SerializeField] private ContinuePanel continuePanel;
    [SerializeField] private GameOverScreenSplash gameOverScreenSplash;

    [SerializeField] private Image background;
    
    public UnityEngine.Events.UnityAction OnContinue;
    public UnityEngine.Events.UnityAction OnDecline;

    private void Start()
    {
        gameObject.SetActive(false);
    }

    public void Show(int highscore, int currentScore, int percentage, bool showContinue)
    {
        gameObject.SetActive(true);

        if (showContinue)
        {
            continuePanel.OnContinueDeclined += () =>
            {
                endGamePanel.Show(highscore, currentScore, percentage, 0);
                OnDecline?.Invoke();
            };
            
            continuePanel.OnContinueCompleted += () =>
            {
                OnContinue?.Invoke();
                
                BackgroundFade();
                gameOverScreenSplash.Revive();
            };
            
            continuePanel.Show(percentage);
        }
        else
        {
            endGamePanel.Show(highscore, currentScore, percentage, 0);
        }

        gameOverScreenSplash.Splash();
        CanvasOpening();
    }

    private void CanvasOpening()
    {
        background.color = background.color.ChangeAlpha(0);
        GetComponent<CanvasGroup>().alpha = 1;
        // The background was just made transparent, so this tween starts from 0 and, after a 0.4s
        // delay, rises to 0.25 over 0.7s.
        iTween.ValueTo(gameObject, iTween.Hash("name", "BackgroundTween", "from", background.color.a, "to", 0.25f, "time", 0.7f,  "delay", 0.4f, "onupdate", "BackgroundTweenUpdate"));
    }

    private void BackgroundFade()
    {
        iTween.ValueTo(gameObject, iTween.Hash("name", "BackgroundTween", "from", background.color.a, "to", 0, "time", 0.7f, "onupdate", "BackgroundTweenUpdate"));
    }

    /// <summary>
    /// iTween calls this by name through "onupdate" with each interpolated alpha, and only alpha
    /// changes.
    /// </summary>
    private void BackgroundTweenUpdate(float newAlpha)
    {
        background.color = background.color.ChangeAlpha(newAlpha);
    }
}
