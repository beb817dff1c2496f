/*
 * Asset holding a single string, which can be created from the Assets create menu.
 */
using UnityEngine;

namespace GARVINOR.Plugins.DataStorage{
[CreateAssetMenu]
public class StringHolder : ScriptableObject {

	public string str;
}
}
