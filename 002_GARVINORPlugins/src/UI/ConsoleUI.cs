using System.Text;
using UnityEngine;
using UnityEngine.UI;

namespace GARVINOR.Plugins.UI
{
    /// <summary>
    /// Gets attached to a text element that lists console messages.
    /// </summary>
    public class ConsoleUI : AdvancedUIMonoBehaviour
    {
        /// <summary>
        /// Private reference to cached Text component.
        /// </summary>
        private Text label;
        /// <summary>
        /// The current amount of logs.
        /// </summary>
        private int logCount = 0;
        /// <summary>
        /// Maximum amount of logs to display. After hitting this number, removes older logs as new logs are written.
        /// </summary>
        [SerializeField]
        private int maxLogCount = 20;
        /// <summary>
        /// Builder that contains the entire string displayed in the text.
        /// </summary>
        private StringBuilder consoleTextBuilder = new StringBuilder(string.Empty);

        /// <summary>
        /// Calls base Awake, grabs Text component and sets log callback.
        /// </summary>
        protected override void Awake()
        {
            base.Awake();
            label = GetComponent<Text>();
            UnityEngine.Application.logMessageReceived += HandleLog;
        }

        /// <summary>
        /// Removes the log callback.
        /// </summary>
        private void OnDestroy()
        {
            UnityEngine.Application.logMessageReceived -= HandleLog;
        }

        /// <summary>
        /// Callback that is registered when application has a log message.
        /// Adds the new log message to the text along with its type and stack trace if it's an exception or error.
        /// If this text is shown, rebuilds console and removes old messages if maximum log count is reached.
        /// </summary>
        /// <param name="condition">Message of the log.</param>
        /// <param name="stackTrace">Stack trace associated with the log.</param>
        /// <param name="type">Type of log message.</param>
        private void HandleLog(string condition, string stackTrace, LogType type)
        {
            string colorStr = "white";
            bool shouldDisplayStackTrace = false;
            switch (type)
            {
                case LogType.Exception:
                case LogType.Error:
                    colorStr = "red";
                    shouldDisplayStackTrace = true;
                    break;
                case LogType.Warning:
                    colorStr = "#ffa500ff";
                    break;
            }

            if (shouldDisplayStackTrace)
            {
                string condensedStackTrace = stackTrace.Length > 0 ? stackTrace.Substring(0, stackTrace.Length - 1) : stackTrace;
                consoleTextBuilder.AppendFormat("<color={0}>{1}\n{2}</color>\n", colorStr, condition, condensedStackTrace);
            }
            else
            {
                consoleTextBuilder.AppendFormat("<color={0}>{1}</color>\n", colorStr, condition);
            }
            logCount++;
            if (RectTfm.IsShown(RectTransformHidingMethod.Auto))
            {
                string newStr = consoleTextBuilder.ToString();

                if (logCount > maxLogCount)
                {
                    while (logCount > maxLogCount)
                    {
                        newStr = newStr.Substring(newStr.IndexOf("<color", 1));
                        logCount--;
                    }
                    consoleTextBuilder.Remove(0, consoleTextBuilder.Length);
                    consoleTextBuilder.Append(newStr);
                }
                label.text = newStr;

            }
        }
    }
}
