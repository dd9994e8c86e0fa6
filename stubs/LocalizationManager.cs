// Stand-in for the LocalizationManager library: a small working replacement that loads the
// plugin's English translations, if any, into the game's localization.
using System.IO;
using System.Reflection;
using System.Runtime.CompilerServices;
using BepInEx;

namespace LocalizationManager
{
    public static class Localizer
    {
        /// <summary>
        /// Adds each "key: value" line of <plugin name>.English.yml in the plugin folder, where the
        /// plugin is the one in the calling assembly.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static void Load()
        {
            string name = BaseUnityPlugin.Of(Assembly.GetCallingAssembly()).Info.Name;
            string path = Path.Combine(Paths.PluginPath, name + ".English.yml");
            if (!File.Exists(path))
                return;

            foreach (string line in File.ReadAllLines(path))
            {
                int split = line.IndexOf(':');
                if (split > 0)
                    Localization.instance.AddWord(line.Substring(0, split).Trim(), line.Substring(split + 1).Trim());
            }
        }
    }
}
