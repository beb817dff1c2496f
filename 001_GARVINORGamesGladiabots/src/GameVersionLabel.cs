/*
 * Copies GladiabotsGame.Version into the Text component on this GameObject at Start.
 */
using UnityEngine;
using UnityEngine.UI;

namespace GARVINOR.Games.Gladiabots
{
	public class GameVersionLabel : MonoBehaviour
	{
		private void Start()
		{
			GetComponent<Text>().text = GladiabotsGame.Version;
		}
	}
}
