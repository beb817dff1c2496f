/*
 * Colors a row of segments for a stat value, the first half of the children standing below zero
 * and the second half above.
 */
using UnityEngine;
using UnityEngine.UI;

namespace GARVINOR.Games.Gladiabots {
	public class StatBar : MonoBehaviour {

		[SerializeField] private RectTransform barTable;
		[SerializeField] private Color onColor;
		[SerializeField] private Color offColor;
		[SerializeField] private Color bonusColor;
		[SerializeField] private Color malusColor;

		public void SetValue(int val) {
			int childCount = barTable.childCount;
			for(int i = 0; i < childCount; i++) {
				Image img = barTable.GetChild(i).GetComponent<Image>();
				// With 6 children, indexes 0 to 5 map to -3, -2, -1, 1, 2, 3; a value of 2 colors
				// -3 to -1 on, 1 and 2 bonus and 3 off.
				int targetIndex = i < childCount / 2 ? i - childCount / 2 : i + 1 - childCount / 2;

				if(targetIndex < 0 ? targetIndex < val : targetIndex <= val) {
					img.color = (targetIndex > 0 ) ? bonusColor : onColor;
				} else {
					img.color = (targetIndex < 0 ) ? malusColor : offColor;
				}
			}
		}
	}
}
