/*
 * A one-button message dialog whose confirm button stays hidden for a delay after opening. ShowFor
 * sets the texts and callback, shows the panel, hides the button and stores the moment the button
 * may appear. Update reveals the button once that moment has passed.
 */
using UnityEngine;
using UnityEngine.UI;

namespace GARVINOR.Plugins.UI
{
	public class MessagePanel : UIPanel
	{
		public static MessagePanel Instance { get; private set; }

		[SerializeField]
		private Text titleLabel;
		[SerializeField]
		private Text messageLabel;

		[SerializeField]
		private RectTransform confirmButton;

		private ConfirmCallback confirmCallback;

		private float confirmButtonShowRealtime;

		public delegate void ConfirmCallback();

		public MessagePanel()
		{
			Instance = this;
		}

        public void ShowFor(string title, string message, float confirmButtonShowDelay = 0f, ConfirmCallback confirmCallback = null)
        {
            titleLabel.text = title;
            messageLabel.text = message;
            this.confirmCallback = confirmCallback;

            Show();

            confirmButton.Hide(false);
            // Uses unscaled real time. A delay of 0 shows the button on the next Update.
            confirmButtonShowRealtime = Time.realtimeSinceStartup + confirmButtonShowDelay;
        }

        private void Update()
        {
            if (!confirmButton.IsShown() && Time.realtimeSinceStartup >= confirmButtonShowRealtime)
            {
                confirmButton.Show(false);
            }
        }

		/// <summary>
		/// Hides the panel first, then runs the optional callback.
		/// </summary>
		public void OnConfirmButtonClick()
		{
            Hide();

            if (confirmCallback != null)
            {
                confirmCallback();
            }
		}
	}
}
