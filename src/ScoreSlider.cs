/*
 * Shows a score out of 5 as a fill fraction and as text with one decimal place, after clamping the
 * score to 0 to 5; 3.76 gives fill 0.752 and text 3.8 followed by a suffix.
 */
using UnityEngine;
using UnityEngine.UI;
using Client.Util;

public class ScoreSlider : MonoBehaviour 
{
    private Image _slider;
    private Text _score;

    private const float MaxScore = 5.0f;

	private void Awake()
	{
        _slider = this.transform.Find("ScoreFill").GetComponent<Image>();
        _score = this.transform.Find("ScoreText").GetComponent<Text>();
	}

    public void SetScore(float score)
    {

        score = Mathf.Clamp(score, 0.0f, MaxScore);

        this._slider.fillAmount = score / MaxScore;
        this._slider.SetAllDirty();
        this._score.text = score.ToString ("F1") + "分";
    }

}
