/*
 * Shows a progress value as a radial image fill and a percentage label. The fill is clamped to 0
 * to 1, while the label receives the unclamped value.
 */
using UnityEngine;
using UnityEngine.UI;
using Client.Util;
namespace Client.UI.Extension
{
	public class RadialSlider : MonoBehaviour 
	{
		private Image _radialImage;
		private Text _progressText;

		private void Awake()
		{
			this._radialImage = this.transform.GetComponent<Image>();
			this._progressText = this.transform.Find("Text").GetComponent<Text>();
		}

		public float Progress
		{
			set
			{
				LogUtil.LogWithPrefix ("RadialSlider set Progress: " + value);
				this._radialImage.fillAmount = Mathf.Clamp01(value);
				this._progressText.text = Formatter.ConvertPrecentString(value);
			}
		}
	}
}
