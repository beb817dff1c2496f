using UnityEngine;
using UnityEngine.UI;

namespace GARVINOR.Games.Gladiabots
{
	public class GameVersionLabel : MonoBehaviour
	{
		private void Start()
		{
			var txt = GetComponent<Text>();
			txt.text = "Alpha 3.2";
		}
	}
}
