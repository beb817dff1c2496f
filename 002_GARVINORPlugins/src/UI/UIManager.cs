/*
 * Records whether the last left-button press landed over UI, and sends key shortcuts to registered
 * handlers. Handlers are grouped by the KeyCode their GetShortcut returns. Update polls the keys
 * each frame, and within one key the handlers are tried from the most recently registered back
 * until one returns true. Instance is assigned in the constructor, so it points at the manager
 * constructed last.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using GARVINOR.Plugins.Application;

namespace GARVINOR.Plugins.UI
{
	public class UIManager : AdvancedUIMonoBehaviour
	{
		public UIManager()
		{
			Instance = this;
		}

		public static UIManager Instance { get; private set; }

		[HeavyDutyInspector.Button("Debug shortcuts", "DebugShortcuts", true)]
		public bool _DebugShortcutsButton;

		/// <summary>
		/// When this is false, CheckShortcutsInput returns early, but registering and unregistering
		/// still work.
		/// </summary>
		public bool AreShortcutEnabled { get { return areShortcutEnabled; } }
		[SerializeField]
		private bool areShortcutEnabled = true;

		/// <summary>
		/// Set only on frames where mouse button 0 goes down, so it keeps that value through the
		/// drag and the release.
		/// </summary>
		public bool WasPointerDownOverUIElement { get; private set; }

		#region Attributes

		private Dictionary<KeyCode, List<IUIShortcutHandler>> shortcutHandlers 
			= new Dictionary<KeyCode, List<IUIShortcutHandler>>();

		#endregion

		#region Public

		/// <summary>
		/// Returns false when there is no EventSystem. On mobile it checks pointer id 0, the first
		/// touch; elsewhere it checks the default mouse pointer.
		/// </summary>
		public bool IsPointerOverUIElement()
		{
			if (EventSystem.current == null)
			{
				return false;
			}

			if (ApplicationTools.IsMobilePlatform())
			{
				return EventSystem.current.IsPointerOverGameObject(0);
			}

			return EventSystem.current.IsPointerOverGameObject();
		}

		public void SetShortcutsAvailability(bool availability)
		{
			areShortcutEnabled = availability;
		}

		public void RegisterShortcutHandler(IUIShortcutHandler shortcutHandler)
		{
			// Unregister asks for the key again, so a handler must return the same KeyCode then as
			// it does here, or it is looked up in the wrong list.
			KeyCode shortcut = shortcutHandler.GetShortcut();
			List<IUIShortcutHandler> handlers = null;

			if (!shortcutHandlers.TryGetValue(shortcut, out handlers))
			{
				handlers = new List<IUIShortcutHandler>();
				shortcutHandlers.Add(shortcut, handlers);
			}

			// A duplicate registration only logs a warning and leaves the list as it was.
			if (handlers.Contains(shortcutHandler))
			{
				Debug.LogWarningFormat(
					"{0} already registered for {1} shortcut!",
					shortcutHandler.GetScenePath(),
					shortcut.ToString()
				);
				return;
			}

			handlers.Add(shortcutHandler);
		}

		public void UnregisterShortcutHandler(IUIShortcutHandler shortcutHandler)
		{
			KeyCode shortcut = shortcutHandler.GetShortcut();
			List<IUIShortcutHandler> handlers = null;
			shortcutHandlers.TryGetValue(shortcut, out handlers);

			if (handlers == null || !handlers.Contains(shortcutHandler))
			{
				Debug.LogWarningFormat(
					"{0} not registered for {1} shortcut!",
					shortcutHandler.GetScenePath(),
					shortcut.ToString()
				);
				return;
			}

			// Emptied lists stay in the dictionary. The input and debug loops skip them with the
			// Count < 1 check.
			handlers.Remove(shortcutHandler);
		}

		#endregion

		private void Update()
		{
			if (Input.GetMouseButtonDown(0))
			{
				WasPointerDownOverUIElement = IsPointerOverUIElement();
			}

			CheckShortcutsInput();
		}

		#region Shortcuts

		private void CheckShortcutsInput() 
		{
			if (!AreShortcutEnabled)
			{
				return;
			}

			// anyKeyDown lets frames with no new key press skip the walk over all registered keys.
			if (!Input.anyKeyDown)
			{
				return;
			}

			var shortcutHandlersEnumerator = shortcutHandlers.GetEnumerator();

			while(shortcutHandlersEnumerator.MoveNext())
			{
				KeyCode shortcut = shortcutHandlersEnumerator.Current.Key;
				List<IUIShortcutHandler> handlers = shortcutHandlersEnumerator.Current.Value;

				if (handlers.Count < 1)
				{
					continue;
				}

				if (Input.GetKeyDown(shortcut))
				{
					// Go 1 by 1, stop when event handled
					for (int i = handlers.Count - 1; i >= 0 ; i--)
					{
						IUIShortcutHandler handler = handlers[i];
						// Example: if A and then B register for the same key, B is asked first. If
						// B returns true, A never sees the press.
						bool done = handler.OnShortcutTriggered();

						if (done)
						{
							break;
						}
					}
				}
			}
		}

		#endregion

		/// <summary>
		/// Logs each key that has handlers, listing them in the order they would be tried.
		/// </summary>
		[ContextMenu("DebugShortcuts")]
		private void DebugShortcuts()
		{
			var shortcutHandlersEnumerator = shortcutHandlers.GetEnumerator();

			while(shortcutHandlersEnumerator.MoveNext())
			{
				KeyCode shortcut = shortcutHandlersEnumerator.Current.Key;
				List<IUIShortcutHandler> handlers = shortcutHandlersEnumerator.Current.Value;

				if (handlers.Count < 1)
				{
					continue;
				}
				
				Debug.LogFormat("shortcut={0}", shortcut.ToString());

				for (int i = handlers.Count - 1; i >= 0 ; i--)
				{
					IUIShortcutHandler handler = handlers[i];
					Debug.LogFormat(
						"> handler={0}",
						handler.GetScenePath()
					);
				}
			}
		}
	}
}
