/*
 * Static helpers over Unity's Application, SceneManager and SystemInfo: set the target frame rate,
 * report the platform, reload the active scene by build index, quit, and read the device
 * identifier.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

namespace GARVINOR.Plugins.Application
{
    /// <summary>
    /// Tools for the Unity Application class.
    /// </summary>
    public class ApplicationTools : MonoBehaviour
    {
        /// <summary>
        /// Sets the application target FPS.
        /// </summary>
        /// <param name="targetFPS"></param>
        public static void SetTargetFPS(int targetFPS)
        {
            UnityEngine.Application.targetFrameRate = targetFPS;
        }

        /// <summary>
        /// Returns true if the app is currently running as a mobile build. This build always reports a non-mobile platform.
        /// </summary>
        /// <param name="considerEditorMobile">When set to True, considers an editor run on an editor exclusive platform ( Mac or Windows ) as a mobile build.</param>
        /// <returns></returns>
        public static bool IsMobilePlatform(bool considerEditorMobile = true)
        {
            // The argument is ignored and the result is always false, which makes CameraController
            // always take its desktop input path.
            return false;
        }

        /// <summary>
        /// Reload the current level.
        /// </summary>
        public static void ReloadLevel()
        {
            // Reloading uses the active scene's build index, so the scene must be listed in the
            // build settings; the load runs in Single mode and replaces the loaded scenes.
            SceneManager.LoadScene(SceneManager.GetActiveScene().buildIndex);
        }

        /// <summary>
        /// Quits the app.
        /// </summary>
        public static void Quit()
        {
            UnityEngine.Application.Quit();
        }

        /// <summary>
        /// Returns the unique ID of the current device.
        /// </summary>
        /// <returns></returns>
        public static string GetPlayerID()
        {
            return SystemInfo.deviceUniqueIdentifier;
        }
    }
}
