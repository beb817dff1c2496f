/*
 * Mirrors a PlayerPrefs-backed store of T_DATA objects to an HTTP server whose base URL comes from
 * the environment. AssertObjectsAreLoaded starts one pull coroutine. Each WriteObjectsSerial
 * override records the newest serial and starts at most one push coroutine, which drains it.
 * IsPlayerDataPullRequestComplete gates every push. Both requests post the player ID and the
 * storage key as form fields.
 */
using System;
using System.Collections;
using UnityEngine;
using GARVINOR.Plugins.Application;

namespace GARVINOR.Plugins.DataStorage{
// PlayerPrefs storage kept in step with the game's server (env var GAME_SERVER_URL; unset = local only):
// the first load pulls the server's copy, each save pushes the new one.
public class WebSyncPlayerPrefsDataStorageManager<T_DATA> : PlayerPrefsDataStorageManager<T_DATA> where T_DATA : StorableObject, new()
{

		const string PULL_PATH = "/GetPlayerData.php";
		const string PUSH_PATH = "/SetPlayerData.php";

		bool isPlayerDataPullRequestStarted;
		bool isPushing;
		string pendingPushSerial;

		public bool IsPlayerDataPullRequestComplete { get; private set; }

		/// <summary>
		/// Null for an unset or empty variable; trailing slashes are trimmed so a base ending in
		/// '/' doesn't yield "//GetPlayerData.php".
		/// </summary>
		static string GetServerURL(){
				string serverURL = System.Environment.GetEnvironmentVariable ("GAME_SERVER_URL");
				return string.IsNullOrEmpty (serverURL) ? null : serverURL.TrimEnd ('/');
		}

		WWWForm NewPlayerDataForm(){
				WWWForm form = new WWWForm ();
				form.AddField ("id", ApplicationTools.GetPlayerID ());
				form.AddField ("key", GetStoragePlayerPrefKey ());
				return form;
		}

		public override void AssertObjectsAreLoaded ()
		{
				base.AssertObjectsAreLoaded ();

				if (!isPlayerDataPullRequestStarted) {
						// Set before the URL check, so the pull is attempted at most once per
						// instance, even when it fails.
						isPlayerDataPullRequestStarted = true;
						if (GetServerURL () == null) {
								// With no server, nothing waits on a pull, so pushes are never
								// held back.
								IsPlayerDataPullRequestComplete = true;
						} else {
								StartCoroutine (PullPlayerDataCoroutine ());
						}
				}
		}

		IEnumerator PullPlayerDataCoroutine ()
		{
				WWW www = new WWW (GetServerURL () + PULL_PATH, NewPlayerDataForm ());
				yield return www;

				if (!string.IsNullOrEmpty (www.error)) {
						Debug.LogWarningFormat ("Player data pull failed: {0}", www.error);
				} else if (!string.IsNullOrEmpty (www.text)) {
						try {
								LoadObjects (www.text);
								// Calls the base writer, so the pulled data is saved locally
								// without being pushed straight back. Clearing the pending serial
								// drops saves made while the pull ran, because the server copy
								// wins.
								base.WriteObjectsSerial (www.text);
								pendingPushSerial = null;
						} catch (Exception e) {
								Debug.LogException (e);
								// If the server text fails to load, LoadObjects() is called again
								// without it.
								LoadObjects ();
						}
				}
				// Also set after errors, so waiting pushes still go out.
				IsPlayerDataPullRequestComplete = true;
		}

		protected override void WriteObjectsSerial (string objectsSerial)
		{
				base.WriteObjectsSerial (objectsSerial);

				if (GetServerURL () != null) {
						// Overwritten on each save: only the latest serial is ever sent.
						pendingPushSerial = objectsSerial;
						if (!isPushing) {
								isPushing = true;
								StartCoroutine (PushPlayerDataCoroutine ());
						}
				}
		}

		// One push at a time, the latest serial last: the server keeps the newest copy.
		IEnumerator PushPlayerDataCoroutine ()
		{
				// Stops a push from overwriting the server's copy before that copy has been
				// pulled.
				while (!IsPlayerDataPullRequestComplete) {
						yield return null;
				}
				while (pendingPushSerial != null) {
						WWWForm form = NewPlayerDataForm ();
						form.AddField ("data", pendingPushSerial);
						// Cleared before the request, so a save made during the yield sets it
						// again and the loop sends it next. A failed push is only logged.
						pendingPushSerial = null;
						WWW www = new WWW (GetServerURL () + PUSH_PATH, form);
						yield return www;

						if (!string.IsNullOrEmpty (www.error)) {
								Debug.LogWarningFormat ("Player data push failed: {0}", www.error);
						}
				}
				isPushing = false;
		}
    }
}
