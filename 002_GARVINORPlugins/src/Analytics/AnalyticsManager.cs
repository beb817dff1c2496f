/*
 * Sends Unity Analytics custom events through a static Instance. The library's result code becomes
 * a bool, and any result other than Ok is logged as a warning.
 */
using System.Collections.Generic;
using UnityEngine;

namespace GARVINOR.Plugins.Analytics
{
    public class AnalyticsManager : MonoBehaviour
    {
        /// <summary>
        /// Accesses the Analytics Manager on any scene.
        /// </summary>
        public static AnalyticsManager Instance { get; private set; }

        /// <summary>
        /// Default constructor.
        /// </summary>
        public AnalyticsManager()
        {
            // Each constructor call overwrites Instance, so the most recently built manager is the
            // one callers reach.
            Instance = this;
        }

        /// <summary>
        /// Triggers a Analytics event.
        /// </summary>
        /// <param name="customEventName"></param>
        /// <param name="eventData"></param>
        public bool CustomEvent(string customEventName, IDictionary<string, object> eventData = null)
        {
            UnityEngine.Analytics.AnalyticsResult analyticsResult = UnityEngine.Analytics.Analytics.CustomEvent(customEventName, eventData);
            // Every result other than Ok, including AnalyticsDisabled, is logged as a warning
            // naming the event and returned as false; nothing is retried.
            if(analyticsResult != UnityEngine.Analytics.AnalyticsResult.Ok)
            {
                Debug.LogWarningFormat("Analytics custom event '{0}' > Error: {1}", customEventName, analyticsResult.ToString());
                return false;
            }
            else
            {
                return true;
            }
        }
    }
}
