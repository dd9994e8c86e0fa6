// Stand-in for the ItemManager library: a small working replacement that keeps the items and
// prefabs the plugin registers, with their recipes and drops. These lists are what the game
// receives.
using System.Collections.Generic;
using UnityEngine;

namespace ItemManager
{
    public static class PrefabManager
    {
        private static readonly Dictionary<string, AssetBundle> Bundles = new();

        /// <summary>
        /// The prefabs registered on their own, outside any item or build piece.
        /// </summary>
        public static readonly List<GameObject> Prefabs = new();

        public static AssetBundle RegisterAssetBundle(string assetBundleFileName)
        {
            // Unlike ItemManager, which loads the named bundle from the plugin assembly's embedded
            // resources, this stub makes one empty bundle per file name and reads nothing.
            if (!Bundles.TryGetValue(assetBundleFileName, out AssetBundle bundle))
                Bundles[assetBundleFileName] = bundle = new AssetBundle();
            return bundle;
        }

        public static GameObject RegisterPrefab(AssetBundle assets, string prefabName)
        {
            GameObject prefab = assets.LoadAsset(prefabName);
            Prefabs.Add(prefab);
            return prefab;
        }
    }

    public class Item
    {
        public static readonly List<Item> Items = new();

        public readonly GameObject Prefab;
        public readonly CraftingStationList Crafting = new();
        public readonly RequiredResourceList RequiredItems = new();
        public readonly RequiredResourceList RequiredUpgradeItems = new();
        public readonly DropTargets DropsFrom = new();
        public int CraftAmount = 1;

        public Item(string assetBundleFileName, string prefabName)
        {
            Prefab = PrefabManager.RegisterAssetBundle(assetBundleFileName).LoadAsset(prefabName);
            Items.Add(this);
        }
    }

    public class CraftingStationList
    {
        public readonly List<(string Station, int Level)> Stations = new();

        public void Add(string customTable, int level) => Stations.Add((customTable, level));
    }

    public class RequiredResourceList
    {
        public readonly List<(string Item, int Amount)> Requirements = new();

        public void Add(string itemName, int amount) => Requirements.Add((itemName, amount));
    }

    public class DropTargets
    {
        public readonly List<(string Creature, float Chance, int Min, int Max, bool LevelMultiplier)> Drops = new();

        public void Add(string creatureName, float chance, int min, int max, bool levelMultiplier = true) =>
            Drops.Add((creatureName, chance, min, max, levelMultiplier));
    }
}
