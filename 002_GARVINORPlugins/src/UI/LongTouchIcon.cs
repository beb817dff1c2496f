/*
 * The shared long-press indicator. The constructor publishes the instance, and Awake caches the
 * Image whose fill LongTouch drives.
 */
using UnityEngine.UI;

namespace GARVINOR.Plugins.UI
{
	public class LongTouchIcon : AdvancedUIMonoBehaviour
	{
		public static LongTouchIcon Instance { get; private set; }

		public Image Icon { get; private set; }

		public LongTouchIcon()
		{
			Instance = this;
		}

		protected override void Awake()
		{
			base.Awake();

			Icon = GetComponent<Image>();
		}
	}
}
