/*
 * A two-choice dialog with one global instance, set in the constructor. Show fills the four
 * labels, stores both callbacks and opens the panel. Each answer button hides the panel before
 * running its callback, if one was given.
 */
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;
using GARVINOR.Plugins.UI;

namespace GARVINOR.Plugins.UI
{
	public class ABQuestionPanel : UIPanel
	{
		public static ABQuestionPanel Instance { get; private set; }

		[SerializeField]
		private Text titleLabel;
		[SerializeField]
		private Text messageLabel;
		[SerializeField]
		private Text aAnswerLabel;
		[SerializeField]
		private Text bAnswerLabel;

		/// <summary>
		/// Kept until the next Show replaces them.
		/// </summary>
		private AAnswerCallback aAnswerCallback;
        private BAnswerCallback bAnswerCallback;

		public delegate void AAnswerCallback();
        public delegate void BAnswerCallback();

        public ABQuestionPanel()
        {
            Instance = this;
        }

		/// <summary>
		/// bAnswerCallback is optional; with none, the B button only closes the panel.
		/// </summary>
		public void Show(string title, string message, string aAnswer, string bAnswer, AAnswerCallback aAnswerCallback, BAnswerCallback bAnswerCallback = null)
        {
            titleLabel.text = title;
            messageLabel.text = message;
            aAnswerLabel.text = aAnswer;
			bAnswerLabel.text = bAnswer;
            this.aAnswerCallback = aAnswerCallback;
            this.bAnswerCallback = bAnswerCallback;

            Show();
        }

        public void OnAAnswerButtonClick()
        {
            Hide();

            if (aAnswerCallback != null)
            {
                aAnswerCallback();
            }
        }

        public void OnBAnswerButtonClick()
        {
            Hide();

            if (bAnswerCallback != null)
            {
                bAnswerCallback();
            }
        }
	}
}
