namespace GARVINOR.Plugins.Localization{
using UnityEngine;

// The project ships no localization data: every key is its own text.
public class LocalizationManager : MonoBehaviour {

	public static LocalizationManager Instance{get; private set;}

	public LocalizationManager()
	{
		Instance = this;
	}

	public string Localize(string category, string key)
	{
		return key;
	}
}
}
