using GARVINOR.Plugins.DataStorage;
using Newtonsoft.Json;

namespace GARVINOR.Plugins.Persistence{
// One player stat: Name is its key.
[System.Serializable]
public class PlayerStat : StorableObject
{

		[JsonProperty]
		public string Value;

		public PlayerStat()
		{
		}

		public PlayerStat(string name, string value) : base(name)
		{
				Value = value;
		}
    }
}
