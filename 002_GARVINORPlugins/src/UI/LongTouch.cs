/*
 * Tells a short press from a long press on a UI object. Pointer down records the time and position
 * and moves the shared LongTouchIcon there. Update fills the icon after a warmup, fires
 * OnLongTouch when the icon is full, and stops if the pointer drifts. Pointer up reads the fill to
 * pick the event.
 */
using UnityEngine;
using UnityEngine.EventSystems;

namespace GARVINOR.Plugins.UI
{
	public class LongTouch : MonoBehaviour, IPointerDownHandler, IPointerUpHandler
	{
		public delegate void ShortTouchHandler();
		public delegate void LongTouchHandler();
		public delegate void LongTouchAndUpHandler();

		public event ShortTouchHandler OnShortTouch;
		public event LongTouchHandler OnLongTouch;
		public event LongTouchAndUpHandler OnLongTouchAndUp;

		[SerializeField]
		private float warmup = 0.1f;
		[SerializeField]
		private float duration = 0.5f;

		[SerializeField]
		private float maxScreenPosDelta = 10f;

		private bool isTouched;
		private float touchTime;
		private Vector3 touchStartScreenPos;

		public void OnPointerDown(PointerEventData eventData)
		{
			touchTime = Time.realtimeSinceStartup;
			touchStartScreenPos = Input.mousePosition;
			LongTouchIcon.Instance.RectTfm.position = eventData.position;
			isTouched = true;
		}

		public void OnPointerUp(PointerEventData eventData)
		{
			if (eventData.dragging)
			{
				StopLongTouch();
				return;
			}

			// A release with a partial fill, between 0 and 1, fires neither event.
			if (LongTouchIcon.Instance.Icon.fillAmount >= 1f)
			{
				if (OnLongTouchAndUp != null)
				{
					OnLongTouchAndUp();
				}
			}
			else if (LongTouchIcon.Instance.Icon.fillAmount <= 0f)
			{
				if (OnShortTouch != null)
				{
					OnShortTouch();
				}
			}

			StopLongTouch();
		}

		private void StopLongTouch()
		{
			LongTouchIcon.Instance.Icon.fillAmount = 0f;
			isTouched = false;
		}

		private void Update()
		{
			if (!isTouched)
			{
				return;
			}

			// Moving more than maxScreenPosDelta pixels from the start stops the fill and clears
			// the icon, until the icon is full.
			if (LongTouchIcon.Instance.Icon.fillAmount < 1f && Vector3.Distance(touchStartScreenPos, Input.mousePosition) > maxScreenPosDelta)
			{
				StopLongTouch();
				return;
			}

			if (LongTouchIcon.Instance.Icon.fillAmount < 1f)
			{
				float elapsedTime = Time.realtimeSinceStartup - touchTime;

				if (elapsedTime > warmup)
				{
					// The fill goes from 0 to 1 over duration once the warmup has passed. With a
					// warmup of 0.1 and a duration of 0.5, the fill is 0.5 at 0.35 s and full at
					// 0.6 s. The < 1 check above makes OnLongTouch fire only once per press.
					LongTouchIcon.Instance.Icon.fillAmount = Mathf.Clamp((elapsedTime - warmup) / duration, 0f, 1f);
					if (LongTouchIcon.Instance.Icon.fillAmount >= 1f)
					{
						if (OnLongTouch != null)
						{
							OnLongTouch();
						}
					}
				}
			}
		}
	}
}
