/*
 * A registry of UIScreen instances keyed by exact runtime type, plus a record of the current and
 * previous screens. Screens register themselves and report when they become current. Display looks
 * up a screen by type and calls Show, and it is the screen that then reports itself as current.
 */
using GARVINOR.Plugins.Audio;
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

namespace GARVINOR.Plugins.UI
{
	public class UIScreenManager : MonoBehaviour 
	{
		#region Editable attributes and properties

		public static UIScreenManager Instance { get; private set; }
		
		public UIScreen CurrentScreen { get; private set; }
		
		public UIScreen PreviousScreen { get; private set; }

		#endregion

		public UIScreenManager()
		{
			Instance = this;
		}
		
		#region Attributes

		private Dictionary<Type, UIScreen> screens = new Dictionary<Type, UIScreen>();
		
		#endregion
		
		public void RegisterScreen(UIScreen screen)
		{
			// Dictionary.Add throws if a screen of the same type is already registered.
			screens.Add(screen.GetType(), screen);
		}
		
		public void SetCurrentScreen(UIScreen screen)
		{
			// Previous changes only when a different screen becomes current. Example: with A
			// current, showing B makes A previous; re-showing B leaves it unchanged.
			if (CurrentScreen != null
			&&  CurrentScreen != screen
			&&  PreviousScreen != CurrentScreen)
			{
				PreviousScreen = CurrentScreen;
			}
			CurrentScreen = screen;
		}
		
		public T GetScreen<T>() where T : UIScreen
		{
			return GetScreen(typeof(T)) as T;
		}
		
		public UIScreen GetScreen(Type screenType)
		{
			// The type is matched exactly, and an unregistered type throws KeyNotFoundException. A
			// base type does not find a subclass instance.
			return screens[screenType];
		}
		
		public T DisplayScreen<T>() where T : UIScreen
		{
			return DisplayScreen(typeof(T)) as T;
		}
		
		public UIScreen DisplayScreen(Type screenType)
		{
			UIScreen screen = screens[screenType];
			screen.Show();
			return screen;
		}

		public void DisplayPreviousScreen()
		{
			if (PreviousScreen == null)
			{
				Debug.LogError("UIScreenManager.DisplayPreviousScreen: no previous screen!");
				return;
			}

			// Once the previous screen becomes current, the old current screen becomes previous,
			// so repeated calls switch back and forth between two screens.
			DisplayScreen(PreviousScreen.GetType());
		}
	}
}
