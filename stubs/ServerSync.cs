// Stand-in for ServerSync, which syncs config entries with the game's server: a plain stand-in
// with no network, so every entry keeps its local value.
using BepInEx.Configuration;

namespace ServerSync
{
    public class ConfigSync
    {
        public string DisplayName;
        public string CurrentVersion;
        public string MinimumRequiredVersion;

        public ConfigSync(string name)
        {
        }

        public SyncedConfigEntry<T> AddConfigEntry<T>(ConfigEntry<T> configEntry) => new();

        public void AddLockingConfigEntry<T>(ConfigEntry<T> lockingConfig)
        {
        }
    }

    public class SyncedConfigEntry<T>
    {
        public bool SynchronizedConfig = true;
    }
}
