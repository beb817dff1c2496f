/*
 * Gives scene objects instance methods that can be used as UI event targets. Each one forwards
 * straight to the matching static ApplicationTools call for frame rate, scene reload or quitting,
 * and the class keeps no state of its own.
 */
using UnityEngine;

namespace GARVINOR.Plugins.Application
{
    /// <summary>
    /// Triggers functions of <see cref="ApplicationTools"/>. Used mostly for UI interactables hookups.
    /// </summary>
    public class ApplicationFeatures : MonoBehaviour
    {
        /// <summary>
        /// Sets the application target FPS.
        /// </summary>
        /// <param name="targetFPS"></param>
        public void SetTargetFPS(int targetFPS)
        {
            // The value goes to Application.targetFrameRate unchanged.
            ApplicationTools.SetTargetFPS(targetFPS);
        }

        /// <summary>
        /// Reloads the current level.
        /// </summary>
        public void ReloadLevel()
        {
            ApplicationTools.ReloadLevel();
        }

        /// <summary>
        /// Quits the app.
        /// </summary>
        public void Quit()
        {
            ApplicationTools.Quit();
        }
    }
}
