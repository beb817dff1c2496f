/*
 * A text-entry dialog that checks its input as it changes. ShowFor stores the length limits,
 * forbidden whole inputs, forbidden characters and callbacks. It then runs OnInputChanged once, so
 * the initial text is checked too. Each change strips forbidden characters, rates the text with
 * GetInputValidity, colours it, enables OK only when the text is valid and shows the reason when
 * it is not.
 */
using System.Collections.Generic;
using GARVINOR.Plugins.UI;
using UnityEngine;
using UnityEngine.UI;

namespace GARVINOR.Plugins.UI
{
	public class TextInputPanel : UIPanel
	{
		/// <summary>
		/// The default forbidden characters are the single quote and the double quote.
		/// </summary>
		public const string SQL_UNSAFE_CHARS = "'\"";

		public static TextInputPanel Instance { get; private set; }

		private enum InputValidity
        {
			OK,
			Empty,
			TooShort,
			TooLong,
			Forbiden
        }

		[SerializeField]
		private Text titleLabel;
		[SerializeField]
		private Text placeholderLabel;
		[SerializeField]
		private Text inputLabel;
		[SerializeField]
		private InputField inputField;
		[SerializeField]
		private UnityEngine.Color invalidColor;
		[SerializeField]
		private UnityEngine.Color validColor;
		[SerializeField]
		private Text invalidInputLabel;
		[SerializeField]
		private Button okButton;

		private OKCallback okCallback;
		private CancelCallback cancelCallback;

		/// <summary>
		/// Whole inputs rejected by an exact, case-sensitive List.Contains match; null turns the
		/// check off.
		/// </summary>
		private List<string> forbidenInputs;
		private string forbidenInputErrMsg;

		private int minLength;
		private int maxLength;

		private string forbidenChars;

		public delegate void OKCallback(string text);
		public delegate void CancelCallback();

		public TextInputPanel()
		{
			Instance = this;
		}

        public void ShowFor(string title, string placeholder, string initialInput, int minLength, int maxLength, List<string> forbidenInputs, string forbidenInputErrMsg, OKCallback okCallback, CancelCallback cancelCallback = null, string forbidenChars = SQL_UNSAFE_CHARS)
        {
            Show();

            this.forbidenInputs = forbidenInputs;
            this.minLength = minLength;
            this.maxLength = maxLength;
            this.forbidenInputErrMsg = forbidenInputErrMsg;
            this.forbidenChars = forbidenChars;

            titleLabel.text = title;
            placeholderLabel.text = placeholder;
            inputField.text = initialInput;
            this.okCallback = okCallback;
            this.cancelCallback = cancelCallback;

            OnInputChanged();
        }

		/// <summary>
		/// The rules are checked in order, and the first one that fails decides the result. With
		/// minLength 3 and maxLength 10, empty text is Empty, "ab" is TooShort, and 11 characters
		/// are TooLong. Only after those checks is the forbidden list consulted.
		/// </summary>
		private InputValidity GetInputValidity()
		{
			string input = inputField.text;

			if (input.Length == 0)
			{
				return InputValidity.Empty;
			}
			else if (input.Length < minLength)
			{
				return InputValidity.TooShort;
			}
			else if (input.Length > maxLength)
			{
				return InputValidity.TooLong;
			}
			else if (forbidenInputs != null && forbidenInputs.Contains(input))
			{
				return InputValidity.Forbiden;
			}

			return InputValidity.OK;
		}

		public void OnInputChanged()
		{
			// Check forbidden chars
            var input = inputField.text;
			// Removing the character at i shifts the rest left, so i-- checks the same position
			// again. For example, a'b"c becomes abc.
			for (int i = 0; i < input.Length; i++)
			{
				char c = input[i];
				if (forbidenChars.IndexOf(c) != -1)
				{
					input = input.Remove(i, 1);
					i--;
				}
			}
			inputField.text = input;

			invalidInputLabel.text = string.Empty;

			var inputValidity = GetInputValidity();

			switch (inputValidity)
			{
				case InputValidity.OK:
					inputLabel.color = validColor;
						okButton.interactable = true;
					break;
				// Empty input also lands here: it disables OK and colours the text, but leaves the
				// reason label blank.
				default:
					inputLabel.color = invalidColor;
					okButton.interactable = false;
					switch (inputValidity)
					{
						case InputValidity.TooShort:
							invalidInputLabel.text = string.Format("Input is too short! ({0} chars min)", minLength);
							break;
						case InputValidity.TooLong:
							invalidInputLabel.text = string.Format("Input is too long! ({0} chars max)", maxLength);
							break;
						case InputValidity.Forbiden:
							invalidInputLabel.text = forbidenInputErrMsg;
							break;
					}
					break;
			}
		}

		public void OnEndEdit()
		{
			// Nothing
		}

		/// <summary>
		/// Sends the field's current text, which OnInputChanged has already stripped of forbidden
		/// characters.
		/// </summary>
		public void OnOKButtonClick()
		{
			Hide();

			if (okCallback != null)
			{
				okCallback(inputField.text);
			}
		}

		public void OnCancelButtonClick()
		{
			Hide();

			if (cancelCallback != null)
			{
				cancelCallback();
			}
		}
	}
}
