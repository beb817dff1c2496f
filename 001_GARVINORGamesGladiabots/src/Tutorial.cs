/*
 * Tutorial UI pieces. A singleton panel replays its animation each time it is shown and, when
 * closed, runs a one-shot close handler. Two highlighters move a synced rect onto either a UI rect
 * or a world transform. Both drive an Animator on that synced rect, and the SkipWait trigger fires
 * when the caller passes wait as false.
 */
namespace GARVINOR.Games.Gladiabots
{
	using GARVINOR.Plugins.UI;

	using UnityEngine;

	public class TutorialPanel : UIPanel
	{
		public delegate void PanelCloseHandler();
		
		private Animator animator;

		public TutorialPanel()
		{
			TutorialPanel.Instance = this;
		}

		public static TutorialPanel Instance { get; private set; }

		/// <summary>
		/// ClosePanel invokes this handler at most once and then clears it, so a handler fires for
		/// a single close only.
		/// </summary>
		private PanelCloseHandler onPanelClose;

		protected override void Awake()
		{
			base.Awake();

			this.animator = this.GetComponent<Animator>();
		}

		protected override void PostShow()
		{
			base.PostShow();

			// Fires on every show, so the panel's animation restarts each time it opens.
			this.animator.SetTrigger("Replay");
		}

		public void ClosePanel()
		{
			this.Hide();

			if (this.onPanelClose != null)
			{
				// The handler runs after Hide, so it sees the panel already hidden.
				this.onPanelClose();
				this.onPanelClose = null;
			}
		}
	}

	public class UITutorialHighlighter : UIRectTransformSync
	{
		private Animator animator;

		protected override void Awake()
		{
			base.Awake();

			// The Animator is taken from the synced rect, not from this component's own object.
			this.animator = this.synchedRectTfm.GetComponent<Animator>();
		}

		public void HighlightUI(RectTransform targetRectTfm, Vector3 screenOffset, Vector2 screenSize, bool wait = true)
		{
			this.SetModel(targetRectTfm, screenOffset, screenSize);

			if (!wait)
			{
				// When wait is false, this trigger makes the animator skip its waiting step.
				this.animator.SetTrigger("SkipWait");
			}
		}

		public void StopHighlight()
		{
			this.SetModel(null);
		}
	}

	public class WorldTutorialHighlighter : WorldRectTransformSync
	{
		private Animator animator;

		protected override void Awake()
		{
			base.Awake();

			// The Animator is taken from the synced rect, not from this component's own object.
			this.animator = this.synchedRectTfm.GetComponent<Animator>();
		}

		public void HighlightWorld(Transform targetTfm, Vector3 worldOffset, Vector3 screenOffset, Vector2 screenSize, bool wait = true)
		{
			this.SetModel(targetTfm, worldOffset, screenOffset, screenSize);

			if (!wait)
			{
				// When wait is false, this trigger makes the animator skip its waiting step.
				this.animator.SetTrigger("SkipWait");
			}
		}

		public void StopHighlight()
		{
			this.SetModel(null);
		}
	}
}
