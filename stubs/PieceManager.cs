// Stand-in for the PieceManager library: a small working replacement that keeps the build pieces
// the plugin registers (what the game receives) and, when ConfigurationEnabled is set, puts each
// piece's costs into its plugin's config once the start screen awakes.
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Runtime.CompilerServices;
using BepInEx;
using BepInEx.Configuration;
using HarmonyLib;
using UnityEngine;

namespace PieceManager
{
    public enum CraftingTable
    {
        Forge
    }

    public class BuildPiece
    {
        public static readonly List<BuildPiece> Pieces = new();

        public static bool ConfigurationEnabled = true;

        public readonly GameObject Prefab;
        public readonly RequiredItemList RequiredItems = new();
        public readonly BuildingPieceCategory Category = new();
        public readonly CraftingStationList Crafting = new();

        private readonly BaseUnityPlugin _plugin;
        private ConfigEntry<string> _costsConfig;

        static BuildPiece()
        {
            new Harmony("PieceManager").Patch(AccessTools.DeclaredMethod(typeof(FejdStartup), "Awake"),
                postfix: new HarmonyMethod(AccessTools.DeclaredMethod(typeof(BuildPiece), nameof(BindCostConfigs))));
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public BuildPiece(string assetBundleFileName, string prefabName)
        {
            Prefab = ItemManager.PrefabManager.RegisterAssetBundle(assetBundleFileName).LoadAsset(prefabName);
            _plugin = BaseUnityPlugin.Of(Assembly.GetCallingAssembly());
            Pieces.Add(this);
        }

        /// <summary>
        /// The costs the game receives: read from the piece's config entry when it has one, else
        /// its RequiredItems.
        /// </summary>
        public List<(string Item, int Amount, bool Recover)> Costs =>
            _costsConfig == null ? RequiredItems.Requirements : RequiredItemList.Parse(_costsConfig.Value);

        /// <summary>
        /// Postfix on the start screen's Awake: binds one Crafting Costs entry per piece, in a
        /// section named after its prefab.
        /// </summary>
        private static void BindCostConfigs()
        {
            if (!ConfigurationEnabled)
                return;

            foreach (BuildPiece piece in Pieces)
                piece._costsConfig = piece._plugin.Config.Bind(piece.Prefab.name, "Crafting Costs",
                    piece.RequiredItems.ToString(), "Item costs to build the piece, as Item:Amount:Recover separated by commas.");
        }
    }

    public class RequiredItemList
    {
        public readonly List<(string Item, int Amount, bool Recover)> Requirements = new();

        public void Add(string itemName, int amount, bool recover) => Requirements.Add((itemName, amount, recover));

        /// <summary>
        /// Reads costs written as Item:Amount:Recover separated by commas.
        /// </summary>
        public static List<(string Item, int Amount, bool Recover)> Parse(string costs) =>
            costs.Split(',').Select(cost => cost.Split(':'))
                .Select(parts => (parts[0].Trim(), int.Parse(parts[1]), bool.Parse(parts[2]))).ToList();

        public override string ToString() =>
            string.Join(",", Requirements.Select(requirement => $"{requirement.Item}:{requirement.Amount}:{requirement.Recover}"));
    }

    public class BuildingPieceCategory
    {
        public string Name;

        public void Set(string name) => Name = name;
    }

    public class CraftingStationList
    {
        public CraftingTable? Table;

        public void Set(CraftingTable table) => Table = table;
    }

    /// <summary>
    /// The shader swap itself is the renderer's; this records the objects to swap.
    /// </summary>
    public static class MaterialReplacer
    {
        public enum ShaderType
        {
            UseUnityShader
        }

        public static readonly Dictionary<GameObject, ShaderType> ObjectsForShaderSwap = new();

        public static void RegisterGameObjectForShaderSwap(GameObject gameObject, ShaderType shaderType) =>
            ObjectsForShaderSwap[gameObject] = shaderType;
    }
}
