/*
 * On Awake, sends the player back to the boot scene when no GameInitializer exists or it has not
 * finished, so the game scene never runs on data that was not set up.
 */
namespace GARVINOR.Games.Gladiabots
{
	using GARVINOR.Plugins.Transform;

	using UnityEngine;
	using UnityEngine.SceneManagement;
	
	public class GameInitializerAssertor : AdvancedMonoBehaviour
	{
		[SerializeField]
		private string	bootSceneName	= "Boot";

		protected override void Awake()
		{
			base.Awake();

			if (GameInitializer.Instance == null || !GameInitializer.Instance.IsInitialized)
			{
				Debug.LogError("Game should have been initialized by now!");
				SceneManager.LoadScene(this.bootSceneName);
			}
		}
	}
}
