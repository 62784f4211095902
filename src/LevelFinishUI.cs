/*
 * Shows the end-of-level panel. Start hides the panel and shrinks its elements to zero. PopIn
 * later fills in the texts and schedules a staggered reveal: the canvas fades in, then each
 * element scales up through PopElementIn, which plays a pop sound as each tween begins. On a
 * bullseye, the ruby row is held back until BullseyeIconRoutine has zoomed the icon in. While the
 * panel is active, any screen touch restarts the game.
 */
using GarnoNo;
using UnityEngine;
using System.Collections;
using TMPro;
using UnityEngine.UI;

public class LevelFinishUI : RGMonoBehaviour
{
	[SerializeField] TextMeshProUGUI levelText;
	[SerializeField] TextMeshProUGUI completeText;
	[SerializeField] TextMeshProUGUI tapToContinue;
	[SerializeField] TextMeshProUGUI scoreText;
	[SerializeField] TextMeshProUGUI rubyAmountText;
	[SerializeField] GameObject scorePanel;
	[SerializeField] GameObject rubyIcon;
	[SerializeField] ParticleSystem rubyParticles;
	[SerializeField] GameObject extraGemsVisual;
	[SerializeField] Image bullseyeIcon;

	CanvasGroup _canvasGroup;
	CanvasGroup canvasGroup { get { return _canvasGroup ?? (_canvasGroup = GetComponent<CanvasGroup>()); } }

	void Start()
	{
		// Zero scale and zero alpha are the starting points that PopElementIn and OnAlphaUpdate
		// animate up from.
		levelText.transform.localScale = scorePanel.transform.localScale = rubyAmountText.transform.localScale = rubyIcon.transform.localScale = tapToContinue.transform.localScale = completeText.transform.localScale = Vector3.zero;
		canvasGroup.alpha = 0;

		gameObject.SetActive(false);

		// The icon starts invisible at four times its size, which BullseyeIconRoutine records as
		// the base to shrink from.
		bullseyeIcon.color = bullseyeIcon.color.ChangeAlpha(0);
		bullseyeIcon.transform.localScale = Vector3.one * 4;
		bullseyeIcon.gameObject.SetActive(false);
	}

	public void PopIn(int levelNumber, bool isBullseye)
	{
		gameObject.SetActive(true);

		// The extra-gems badge shows when the next game count is a multiple of the setting; for
		// example, GameCount 4 with a setting of 5 gives 5 % 5 == 0.
		if ((GameManager.Instance.GameCount + 1) % GameManager.Instance.Settings.GameCountBeforeExtraGems == 0)
		{
			extraGemsVisual.SetActive(true);
			extraGemsVisual.transform.localScale = Vector3.zero;
		}
		else
			extraGemsVisual.SetActive(false);

		levelText.text = string.Format("Road {0}", levelNumber);
		scoreText.text = GameManager.Instance.Score.ToString();
		rubyAmountText.text = string.Format("+{0}", isBullseye ? GameManager.Instance.Settings.BullseyeRubyAmount : GameManager.Instance.Settings.NormalFinishRubyAmount);

		float delay = 1;

		iTween.ValueTo(
			gameObject,
			iTween.Hash("from", 0, "to", 1, "time", .5f, "delay", delay, "easetype", iTween.EaseType.linear, "onupdate", "OnAlphaUpdate")
		);

		// Pops begin as the fade ends at 1.5 s: level at 1.5, complete at 1.6, score at 1.7,
		// rubies at 1.8, extra gems at 1.9 and tap at 2.0. On a bullseye, extra gems come at 1.8
		// and tap at 1.9.
		delay += .5f;
		float delayIncrement = .1f;
		float animTime = .2f;

		PopElementIn(levelText.gameObject, animTime, delay);
		delay += delayIncrement;

		PopElementIn(completeText.gameObject, animTime, delay);
		delay += delayIncrement;

		PopElementIn(scorePanel.gameObject, animTime, delay);
		delay += delayIncrement;

		if (!isBullseye)
		{
			StartCoroutine(RubyParticleRoutine(delay));
			PopElementIn(rubyIcon, animTime, delay);
			PopElementIn(rubyAmountText.gameObject, animTime, delay);
			delay += delayIncrement;
		}

		PopElementIn(extraGemsVisual.gameObject, animTime, delay);
		delay += delayIncrement;

		PopElementIn(tapToContinue.gameObject, animTime, delay);

		if (isBullseye)
		{
			bullseyeIcon.gameObject.SetActive(true);
			StartCoroutine(BullseyeIconRoutine(delay));
		}
	}

	IEnumerator BullseyeIconRoutine(float delay)
	{
		yield return new WaitForSeconds(delay);

		float timer = 0;
		float animTime = .5f;

		bool isSoundPlayed = false;

		Vector3 bullseyeBaseScale = bullseyeIcon.transform.localScale;

		while (timer < animTime)
		{
			timer += TimeManager.DeltaTime;

			float t = timer / animTime;
			float easeT = Ease.EaseInExpo(0, 1, t);

			bullseyeIcon.transform.localScale = Vector3.Lerp(bullseyeBaseScale, Vector3.one, easeT);
			bullseyeIcon.color = bullseyeIcon.color.ChangeAlpha(Mathf.Lerp(0, 1, easeT));

			// The sound plays once, after 80% of the zoom, that is past 0.4 s of 0.5 s.
			if (!isSoundPlayed && t > 0.8f)
			{
				isSoundPlayed = true;
				SoundManager.PlaySound(AudioTypes.BullseyeMenu);
			}

			yield return null;
		}

		// Snap to the final values because the last step can overshoot animTime.
		bullseyeIcon.transform.localScale = Vector3.one;
		bullseyeIcon.color = bullseyeIcon.color.ChangeAlpha(1);


		PopElementIn(rubyIcon, .2f, 0);
		PopElementIn(rubyAmountText.gameObject, .2f, 0);



		StartCoroutine(RubyParticleRoutine(0));
	}

	void PopSound() => SoundManager.PlaySound(AudioTypes.Pop);

	void PopElementIn(GameObject element, float time, float delay)
	{
		iTween.ScaleTo(element,
			iTween.Hash("scale", Vector3.one, "time", time, "onstarttarget", gameObject, "onstart", "PopSound", "delay", delay, "easetype", iTween.EaseType.easeOutBack));
	}

	IEnumerator RubyParticleRoutine(float delay)
	{
		yield return new WaitForSeconds(delay);
		rubyParticles.Play();
		SoundManager.PlaySound(AudioTypes.RubyGained);
	}

	void OnAlphaUpdate(float val)
	{
		canvasGroup.alpha = val;
	}

	void Update()
	{
		if (InputManager.ScreenTouchDown)
			GameManager.Instance.RestartGame();
	}
}
