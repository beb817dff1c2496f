using GARVINOR.Plugins.DataStorage;

namespace GARVINOR.Plugins.Persistence{
// The player's stats (counters and texts by key), synced like the other player data; each change saves.
public class PlayerStatManager : WebSyncPlayerPrefsDataStorageManager<PlayerStat>
{

		public static PlayerStatManager Instance { get; private set; }

		public PlayerStatManager()
		{
				PlayerStatManager.Instance = this;
		}

		public int GetStatInt (string key, int defaultValue = 0)
		{
				PlayerStat stat = GetObject (key, false);
				int value;
				return stat != null && int.TryParse (stat.Value, out value) ? value : defaultValue;
		}

		public void IncrementStat (string key, int amount)
		{
				SetStat (key, GetStatInt (key) + amount);
		}

		public void SetStat (string key, int value)
		{
				SetStat (key, value.ToString ());
		}

		public void SetStat (string key, string value)
		{
				PlayerStat stat = GetObject (key, false);
				if (stat == null) {
						AddObject (new PlayerStat (key, value), false);
				} else {
						stat.Value = value;
				}
				SaveObjects ();
		}

		// True if the stat was already set; else sets it and returns false.
		public bool AssertStatAlreadySet (string key, int value)
		{
				if (GetObject (key, false) != null) {
						return true;
				}
				SetStat (key, value);
				return false;
		}
    }
}
