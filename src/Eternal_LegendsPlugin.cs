/*
 * Registers a BepInEx game mod that, during Awake, sets up configuration synced through
 * ServerSync, loads one asset bundle and declares a forge build piece with four extension pieces,
 * four creature-drop materials, and armor and weapon recipes that consume them. The chain runs
 * from drops to the forge (which needs one of the drops) to gear, since every armor and weapon
 * recipe names the forge prefab as its crafting station. Entries made through the config helper
 * are bound to the BepInEx file and registered with ServerSync, and the lock entry controls
 * whether clients may change synced values. After registration, Harmony patches from this assembly
 * are applied and a FileSystemWatcher reloads the config file whenever it changes on disk. The
 * config is saved again when the plugin object is destroyed.
 */
using System.Reflection;
using BepInEx;
using HarmonyLib;
using ServerSync;
using BepInEx.Configuration;
using BepInEx.Logging;
using System;
using System.IO;
using JetBrains.Annotations;
using PieceManager;

namespace Eternal_Legends
{
    /// <summary>
    /// BepInEx reads this attribute to identify and load the plugin, so ModGUID must stay unique
    /// among installed plugins.
    /// </summary>
    [BepInPlugin(ModGUID, ModName, ModVersion)]

    public class Eternal_LegendsPlugin : BaseUnityPlugin
    {
        internal const string ModName = "Eternal_Legends";
        internal const string ModVersion = "1.0.4";
        internal const string Author = "Solrirex";
        /// <summary>
        /// ModGUID keys the Harmony instance, the ConfigSync instance and the config file name, so
        /// changing it changes all three identities at once.
        /// </summary>
        private const string ModGUID = Author + "." + ModName;
        private static string ConfigFileName = ModGUID + ".cfg";
        /// <summary>
        /// Full path of the watched file, the config directory followed by ModGUID plus ".cfg".
        /// ReadConfigValues checks this path before it reloads.
        /// </summary>
        private static string ConfigFileFullPath = Paths.ConfigPath + Path.DirectorySeparatorChar + ConfigFileName;
        internal static string ConnectionError = "";
        /// <summary>
        /// Harmony instance named by ModGUID. PatchAll at the end of Awake applies patches through
        /// it.
        /// </summary>
        private readonly Harmony _harmony = new(ModGUID);
        /// <summary>
        /// Shared static log source named after the mod, used by the watcher callback and the reset
        /// callback.
        /// </summary>
        public static readonly ManualLogSource Eternal_LegendsLogger =
            BepInEx.Logging.Logger.CreateLogSource(ModName);

        /// <summary>
        /// CurrentVersion and MinimumRequiredVersion are set to the same constant, so the minimum
        /// version ServerSync accepts equals this build's version.
        /// </summary>
        private static readonly ConfigSync ConfigSync = new(ModGUID)
            { DisplayName = ModName, CurrentVersion = ModVersion, MinimumRequiredVersion = ModVersion };

        /// <summary>
        /// Explicit values: On is 1 and Off is 0. Config entries store this enum instead of a bool.
        /// </summary>
        public enum Toggle
        {
            On = 1,
            Off = 0
        }

        /// <summary>
        /// Static copy of the generated-configs setting, read once in Awake. Because the entry says
        /// a restart is needed, later edits to the file do not update this copy.
        /// </summary>
        internal static bool EnableGeneratedConfigs = false;
        /// <summary>
        /// Bound directly with Config.Bind and not passed to ConfigSync, so this entry stays local
        /// to each machine and is never server-synced.
        /// </summary>
        private ConfigEntry<Toggle> _enableGeneratedConfigs;

        /// <summary>
        /// The null-forgiving initializer only silences nullable warnings. The field is assigned
        /// through config() in Awake, before anything reads it.
        /// </summary>
        private static ConfigEntry<Toggle> _serverConfigLocked = null!;
        private static ConfigEntry<Toggle> _recipeIsActiveConfig = null!;

        /// <summary>
        /// Unity calls Awake once when the plugin component starts. Order matters here: config
        /// entries and the generated-config flag come before any piece or item is created, and
        /// patching and file watching come last.
        /// </summary>
        public void Awake()
        {
            // Runs first, before localization loading and before any config entry is bound.
            DeleteFolder.Run();
            // Loaded before any item or piece is constructed.
            LocalizationManager.Localizer.Load();

            // Lock the Configuration

            _serverConfigLocked = config("General", "Lock Configuration", Toggle.On,
                "If on, the configuration is locked and can be changed by server admins only.");
            // Registers the lock entry with ServerSync. Its value decides whether synced entries
            // can be edited locally or only by server admins.
            ConfigSync.AddLockingConfigEntry(_serverConfigLocked);

            // Load the Configuration

            _enableGeneratedConfigs = Config.Bind("General", "Enable Generated Configs", Toggle.Off, "Enables generated configuration entries for items and build pieces. Disabled by default to reduce game startup time and simplify updates. Enable if you want to customize item or build piece settings. Requires game restart.");
            // Converts the enum to a bool once. Only On enables generated configs, and Off or any
            // other stored value leaves them disabled.
            EnableGeneratedConfigs = _enableGeneratedConfigs.Value == Toggle.On;

            // Keeps the bundle handle for RegisterPrefab below. The BuildPiece and Item
            // constructors take the bundle name string instead, so the literal "eternal_legends"
            // must match in every call.
            var bundle = ItemManager.PrefabManager.RegisterAssetBundle("eternal_legends");

            // Set before the first BuildPiece is constructed, so the flag is already in place for
            // every piece declared below.
            PieceManager.BuildPiece.ConfigurationEnabled = EnableGeneratedConfigs;
            // Receives the main config file and ApplyAllConfigValuesAfterReset as its
            // onResetApplied callback. It runs after the flag is read and before any piece or item
            // registration.
            ConfigVersionManager.Initialize(
                modName: ModName,
                modVersion: ModVersion,
                mainConfig: Config,
                onResetApplied: ApplyAllConfigValuesAfterReset
            );

            // These two prefabs are registered on their own, with no recipe, drop or shader swap
            // attached.
            ItemManager.PrefabManager.RegisterPrefab(bundle, "sfx_thanatos_attack_DO");
            ItemManager.PrefabManager.RegisterPrefab(bundle, "vfx_thanatos_slow_DO");
            // Main forge piece. Its prefab name "CelestialForgeDO" is the string that every armor
            // and weapon recipe below passes to Crafting.Add, so renaming it breaks every one of
            // those links.
            BuildPiece CelestialForge_DO = new("eternal_legends", "CelestialForgeDO");
            // Each piece ingredient passes true as the third argument. The forge needs one
            // CrystalDualisDO, which among these registrations comes only from the GoblinKing
            // drop.
            CelestialForge_DO.RequiredItems.Add("CrystalDualisDO", 1, true);
            CelestialForge_DO.RequiredItems.Add("Bronze", 20, true);
            CelestialForge_DO.RequiredItems.Add("BlackMarble", 20, true);
            CelestialForge_DO.RequiredItems.Add("Eitr", 6, true);
            CelestialForge_DO.Category.Set("Distant Origins");
            // Only the main forge sets a crafting station, here the vanilla Forge. The four
            // extension pieces set only their cost and category.
            CelestialForge_DO.Crafting.Set(PieceManager.CraftingTable.Forge);
            PieceManager.MaterialReplacer.RegisterGameObjectForShaderSwap(CelestialForge_DO.Prefab,
                MaterialReplacer.ShaderType.UseUnityShader);

            // First extension piece: one BlackCore, 30 BlackMetal, 20 BlackMarble and 6 Bronze.
            // Like the forge, it goes in the "Distant Origins" build category.
            BuildPiece CelestialForgeExt1_DO = new("eternal_legends", "CelestialForgeExt1DO");
            CelestialForgeExt1_DO.RequiredItems.Add("BlackCore", 1, true);
            CelestialForgeExt1_DO.RequiredItems.Add("BlackMetal", 30, true);
            CelestialForgeExt1_DO.RequiredItems.Add("BlackMarble", 20, true);
            CelestialForgeExt1_DO.RequiredItems.Add("Bronze", 6, true);
            CelestialForgeExt1_DO.Category.Set("Distant Origins");
            PieceManager.MaterialReplacer.RegisterGameObjectForShaderSwap(CelestialForgeExt1_DO.Prefab,
                PieceManager.MaterialReplacer.ShaderType.UseUnityShader);

            // Second extension piece: one red gem, 40 Grausten, 6 SulfurStone and one Morgen
            // trophy.
            BuildPiece CelestialForgeExt2_DO = new("eternal_legends", "CelestialForgeExt2DO");
            CelestialForgeExt2_DO.RequiredItems.Add("GemstoneRed", 1, true);
            CelestialForgeExt2_DO.RequiredItems.Add("Grausten", 40, true);
            CelestialForgeExt2_DO.RequiredItems.Add("SulfurStone", 6, true);
            CelestialForgeExt2_DO.RequiredItems.Add("TrophyMorgen", 1, true);
            CelestialForgeExt2_DO.Category.Set("Distant Origins");
            PieceManager.MaterialReplacer.RegisterGameObjectForShaderSwap(CelestialForgeExt2_DO.Prefab,
                MaterialReplacer.ShaderType.UseUnityShader);

            // Third extension piece: one green gem, 10 FlametalNew, 2 MorgenSinew and 2
            // CelestialFeather.
            BuildPiece CelestialForgeExt3_DO = new("eternal_legends", "CelestialForgeExt3DO");
            CelestialForgeExt3_DO.RequiredItems.Add("GemstoneGreen", 1, true);
            CelestialForgeExt3_DO.RequiredItems.Add("FlametalNew", 10, true);
            CelestialForgeExt3_DO.RequiredItems.Add("MorgenSinew", 2, true);
            CelestialForgeExt3_DO.RequiredItems.Add("CelestialFeather", 2, true);
            CelestialForgeExt3_DO.Category.Set("Distant Origins");
            PieceManager.MaterialReplacer.RegisterGameObjectForShaderSwap(CelestialForgeExt3_DO.Prefab,
                MaterialReplacer.ShaderType.UseUnityShader);

            // Fourth extension piece: one blue gem, 14 FlametalNew, 8 CharcoalResin and 4
            // MoltenCore.
            BuildPiece CelestialForgeExt4_DO = new("eternal_legends", "CelestialForgeExt4DO");
            CelestialForgeExt4_DO.RequiredItems.Add("GemstoneBlue", 1, true);
            CelestialForgeExt4_DO.RequiredItems.Add("FlametalNew", 14, true);
            CelestialForgeExt4_DO.RequiredItems.Add("CharcoalResin", 8, true);
            CelestialForgeExt4_DO.RequiredItems.Add("MoltenCore", 4, true);
            CelestialForgeExt4_DO.Category.Set("Distant Origins");
            PieceManager.MaterialReplacer.RegisterGameObjectForShaderSwap(CelestialForgeExt4_DO.Prefab,
                MaterialReplacer.ShaderType.UseUnityShader);

            // Drop-only material with no recipe, used as the single special ingredient of the
            // forge.
            ItemManager.Item CrystalDualis_DO = new("eternal_legends", "CrystalDualisDO");
            // Chance 1 with a minimum and maximum of 1 gives exactly one crystal per roll. This is
            // the only drop entry that passes a fifth argument, true.
            CrystalDualis_DO.DropsFrom.Add("GoblinKing", 1f, 1, 1, true);
            PieceManager.MaterialReplacer.RegisterGameObjectForShaderSwap(CrystalDualis_DO.Prefab,
                PieceManager.MaterialReplacer.ShaderType.UseUnityShader);



            // Horus scarab drop table. Arguments are creature prefab, chance, minimum and maximum,
            // so "Tick", 0.1f, 1, 1 is a 10% chance of one scarab.
            ItemManager.Item ScarabHorus_DO = new("eternal_legends", "ScarabHorusDO");
            ScarabHorus_DO.DropsFrom.Add("Tick", 0.1f, 1, 1);
            ScarabHorus_DO.DropsFrom.Add("Seeker", 0.15f, 1, 1);
            ScarabHorus_DO.DropsFrom.Add("Seeker_Brood", 0.1f, 1, 1);
            ScarabHorus_DO.DropsFrom.Add("SeekerBrute", 0.25f, 1, 2);
            // Gjall has the highest chance among the regular creatures here, 0.35, with between 1
            // and 4 scarabs.
            ScarabHorus_DO.DropsFrom.Add("Gjall", 0.35f, 1, 4);
            // Chance 1 with 5 to 8 scarabs, so each SeekerQueen roll yields at least 5. That alone
            // covers most of one 6-scarab armor piece.
            ScarabHorus_DO.DropsFrom.Add("SeekerQueen", 1f, 5, 8);
            PieceManager.MaterialReplacer.RegisterGameObjectForShaderSwap(ScarabHorus_DO.Prefab,
                PieceManager.MaterialReplacer.ShaderType.UseUnityShader);



            // Uses the same six creatures, chances and amounts as the Horus scarab, so both
            // scarabs drop side by side. Changing one table does not change the other.
            ItemManager.Item ScarabAnubis_DO = new("eternal_legends", "ScarabAnubisDO");
            ScarabAnubis_DO.DropsFrom.Add("Tick", 0.1f, 1, 1);
            ScarabAnubis_DO.DropsFrom.Add("Seeker", 0.15f, 1, 1);
            ScarabAnubis_DO.DropsFrom.Add("Seeker_Brood", 0.1f, 1, 1);
            ScarabAnubis_DO.DropsFrom.Add("SeekerBrute", 0.25f, 1, 2);
            ScarabAnubis_DO.DropsFrom.Add("Gjall", 0.35f, 1, 4);
            ScarabAnubis_DO.DropsFrom.Add("SeekerQueen", 1f, 5, 8);
            PieceManager.MaterialReplacer.RegisterGameObjectForShaderSwap(ScarabAnubis_DO.Prefab,
                PieceManager.MaterialReplacer.ShaderType.UseUnityShader);



            // Eleven creatures drop this feather, at chances from 0.05 (Volture) to 0.35
            // (FallenValkyrie). Each regular entry yields 1 to 2 or 1 to 3 feathers.
            ItemManager.Item FeatherThanatos_DO = new("eternal_legends", "FeatherThanatosDO");
            FeatherThanatos_DO.DropsFrom.Add("Volture", 0.05f, 1, 2);
            FeatherThanatos_DO.DropsFrom.Add("BlobLava", 0.1f, 1, 2);
            FeatherThanatos_DO.DropsFrom.Add("Charred_Twitcher", 0.1f, 1, 2);
            FeatherThanatos_DO.DropsFrom.Add("Charred_Melee", 0.1f, 1, 2);
            FeatherThanatos_DO.DropsFrom.Add("Charred_Archer", 0.1f, 1, 2);
            FeatherThanatos_DO.DropsFrom.Add("Charred_Mage", 0.15f, 1, 2);
            FeatherThanatos_DO.DropsFrom.Add("Asksvin", 0.1f, 1, 2);
            FeatherThanatos_DO.DropsFrom.Add("BonemawSerpent", 0.3f, 1, 3);
            FeatherThanatos_DO.DropsFrom.Add("Morgen", 0.25f, 1, 2);
            FeatherThanatos_DO.DropsFrom.Add("FallenValkyrie", 0.35f, 1, 3);
            // The Fader entry mirrors the SeekerQueen one: chance 1 with 5 to 8 feathers.
            FeatherThanatos_DO.DropsFrom.Add("Fader", 1f, 5, 8);
            PieceManager.MaterialReplacer.RegisterGameObjectForShaderSwap(FeatherThanatos_DO.Prefab,
                PieceManager.MaterialReplacer.ShaderType.UseUnityShader);



            //Main Armor Pieces:
            //-------Horus-------
            ItemManager.Item ArmorHorusChest_DO = new("eternal_legends", "ArmorHorusChestDO");
            // Ties this recipe to the forge piece by its prefab name string. The second argument
            // is 1 for every Horus and Anubis item and 2 for every Thanatos item.
            ArmorHorusChest_DO.Crafting.Add("CelestialForgeDO", 1);
            ArmorHorusChest_DO.RequiredItems.Add("Carapace", 16);
            ArmorHorusChest_DO.RequiredItems.Add("ScarabHorusDO", 6);
            ArmorHorusChest_DO.RequiredItems.Add("Eitr", 8);
            ArmorHorusChest_DO.RequiredItems.Add("ScaleHide", 4);
            // The upgrade cost is separate from the crafting cost. For this chest it is half the
            // crafting scarabs and Eitr, 3 of 6 and 4 of 8.
            ArmorHorusChest_DO.RequiredUpgradeItems.Add("ScarabHorusDO", 3);
            ArmorHorusChest_DO.RequiredUpgradeItems.Add("Eitr", 4);
            // Each craft gives one item. The same assignment follows every other gear recipe.
            ArmorHorusChest_DO.CraftAmount = 1;
            PieceManager.MaterialReplacer.RegisterGameObjectForShaderSwap(ArmorHorusChest_DO.Prefab,
                PieceManager.MaterialReplacer.ShaderType.UseUnityShader);

            // Legs use exactly the chest's crafting and upgrade costs.
            ItemManager.Item ArmorHorusLegs_DO = new("eternal_legends", "ArmorHorusLegsDO");
            ArmorHorusLegs_DO.Crafting.Add("CelestialForgeDO", 1);
            ArmorHorusLegs_DO.RequiredItems.Add("Carapace", 16);
            ArmorHorusLegs_DO.RequiredItems.Add("ScarabHorusDO", 6);
            ArmorHorusLegs_DO.RequiredItems.Add("Eitr", 8);
            ArmorHorusLegs_DO.RequiredItems.Add("ScaleHide", 4);
            ArmorHorusLegs_DO.RequiredUpgradeItems.Add("ScarabHorusDO", 3);
            ArmorHorusLegs_DO.RequiredUpgradeItems.Add("Eitr", 4);
            ArmorHorusLegs_DO.CraftAmount = 1;
            PieceManager.MaterialReplacer.RegisterGameObjectForShaderSwap(ArmorHorusLegs_DO.Prefab,
                PieceManager.MaterialReplacer.ShaderType.UseUnityShader);

            // The helmet also repeats the chest's costs, so chest, legs and helmet each take 16
            // Carapace and 6 scarabs.
            ItemManager.Item ArmorHorusHelmet_DO = new("eternal_legends", "ArmorHorusHelmetDO");
            ArmorHorusHelmet_DO.Crafting.Add("CelestialForgeDO", 1);
            ArmorHorusHelmet_DO.RequiredItems.Add("Carapace", 16);
            ArmorHorusHelmet_DO.RequiredItems.Add("ScarabHorusDO", 6);
            ArmorHorusHelmet_DO.RequiredItems.Add("Eitr", 8);
            ArmorHorusHelmet_DO.RequiredItems.Add("ScaleHide", 4);
            ArmorHorusHelmet_DO.RequiredUpgradeItems.Add("ScarabHorusDO", 3);
            ArmorHorusHelmet_DO.RequiredUpgradeItems.Add("Eitr", 4);
            ArmorHorusHelmet_DO.CraftAmount = 1;
            PieceManager.MaterialReplacer.RegisterGameObjectForShaderSwap(ArmorHorusHelmet_DO.Prefab,
                PieceManager.MaterialReplacer.ShaderType.UseUnityShader);

            ItemManager.Item ArmorHorusCape_DO = new("eternal_legends", "ArmorHorusCapeDO");
            ArmorHorusCape_DO.Crafting.Add("CelestialForgeDO", 1);
            ArmorHorusCape_DO.RequiredItems.Add("Carapace", 16);
            ArmorHorusCape_DO.RequiredItems.Add("ScarabHorusDO", 6);
            ArmorHorusCape_DO.RequiredItems.Add("Eitr", 8);
            // The cape differs from the other Horus pieces only here, using 16 Feathers instead of
            // 4 ScaleHide.
            ArmorHorusCape_DO.RequiredItems.Add("Feathers", 16);
            ArmorHorusCape_DO.RequiredUpgradeItems.Add("ScarabHorusDO", 3);
            ArmorHorusCape_DO.RequiredUpgradeItems.Add("Eitr", 4);
            ArmorHorusCape_DO.CraftAmount = 1;
            PieceManager.MaterialReplacer.RegisterGameObjectForShaderSwap(ArmorHorusCape_DO.Prefab,
                PieceManager.MaterialReplacer.ShaderType.UseUnityShader);

            // The belt adds no upgrade items, and its craft cost is higher in scarabs: 10 against
            // 6. A full Horus set therefore needs 6 × 4 + 10 = 34 ScarabHorusDO before upgrades.
            ItemManager.Item ArmorHorusBelt_DO = new("eternal_legends", "ArmorHorusBeltDO");
            ArmorHorusBelt_DO.Crafting.Add("CelestialForgeDO", 1);
            ArmorHorusBelt_DO.RequiredItems.Add("ScarabHorusDO", 10);
            ArmorHorusBelt_DO.RequiredItems.Add("BlackCore", 1);
            ArmorHorusBelt_DO.RequiredItems.Add("Eitr", 12);
            ArmorHorusBelt_DO.RequiredItems.Add("TrophySeeker", 2);
            ArmorHorusBelt_DO.CraftAmount = 1;
            PieceManager.MaterialReplacer.RegisterGameObjectForShaderSwap(ArmorHorusBelt_DO.Prefab,
                PieceManager.MaterialReplacer.ShaderType.UseUnityShader);




            //-------Anubis-------
            ItemManager.Item ArmorAnubisChest_DO = new("eternal_legends", "ArmorAnubisChestDO");
            // The Anubis armor mirrors the Horus armor piece for piece, with ScarabAnubisDO in
            // place of ScarabHorusDO.
            ArmorAnubisChest_DO.Crafting.Add("CelestialForgeDO", 1);
            ArmorAnubisChest_DO.RequiredItems.Add("Carapace", 16);
            ArmorAnubisChest_DO.RequiredItems.Add("ScarabAnubisDO", 6);
            ArmorAnubisChest_DO.RequiredItems.Add("Eitr", 8);
            ArmorAnubisChest_DO.RequiredItems.Add("ScaleHide", 4);
            ArmorAnubisChest_DO.RequiredUpgradeItems.Add("ScarabAnubisDO", 3);
            ArmorAnubisChest_DO.RequiredUpgradeItems.Add("Eitr", 4);
            ArmorAnubisChest_DO.CraftAmount = 1;
            PieceManager.MaterialReplacer.RegisterGameObjectForShaderSwap(ArmorAnubisChest_DO.Prefab,
                PieceManager.MaterialReplacer.ShaderType.UseUnityShader);

            ItemManager.Item ArmorAnubisLegs_DO = new("eternal_legends", "ArmorAnubisLegsDO");
            ArmorAnubisLegs_DO.Crafting.Add("CelestialForgeDO", 1);
            ArmorAnubisLegs_DO.RequiredItems.Add("Carapace", 16);
            ArmorAnubisLegs_DO.RequiredItems.Add("ScarabAnubisDO", 6);
            ArmorAnubisLegs_DO.RequiredItems.Add("Eitr", 8);
            ArmorAnubisLegs_DO.RequiredItems.Add("ScaleHide", 4);
            ArmorAnubisLegs_DO.RequiredUpgradeItems.Add("ScarabAnubisDO", 3);
            ArmorAnubisLegs_DO.RequiredUpgradeItems.Add("Eitr", 4);
            ArmorAnubisLegs_DO.CraftAmount = 1;
            PieceManager.MaterialReplacer.RegisterGameObjectForShaderSwap(ArmorAnubisLegs_DO.Prefab,
                PieceManager.MaterialReplacer.ShaderType.UseUnityShader);

            ItemManager.Item ArmorAnubisHelmet_DO = new("eternal_legends", "ArmorAnubisHelmetDO");
            ArmorAnubisHelmet_DO.Crafting.Add("CelestialForgeDO", 1);
            ArmorAnubisHelmet_DO.RequiredItems.Add("Carapace", 16);
            ArmorAnubisHelmet_DO.RequiredItems.Add("ScarabAnubisDO", 6);
            ArmorAnubisHelmet_DO.RequiredItems.Add("Eitr", 8);
            ArmorAnubisHelmet_DO.RequiredItems.Add("ScaleHide", 4);
            ArmorAnubisHelmet_DO.RequiredUpgradeItems.Add("ScarabAnubisDO", 3);
            ArmorAnubisHelmet_DO.RequiredUpgradeItems.Add("Eitr", 4);
            ArmorAnubisHelmet_DO.CraftAmount = 1;
            PieceManager.MaterialReplacer.RegisterGameObjectForShaderSwap(ArmorAnubisHelmet_DO.Prefab,
                PieceManager.MaterialReplacer.ShaderType.UseUnityShader);

            ItemManager.Item ArmorAnubisCape_DO = new("eternal_legends", "ArmorAnubisCapeDO");
            ArmorAnubisCape_DO.Crafting.Add("CelestialForgeDO", 1);
            ArmorAnubisCape_DO.RequiredItems.Add("Carapace", 16);
            ArmorAnubisCape_DO.RequiredItems.Add("ScarabAnubisDO", 6);
            ArmorAnubisCape_DO.RequiredItems.Add("Eitr", 8);
            // The Anubis cape takes 16 GiantBloodSack where the Horus cape takes Feathers.
            ArmorAnubisCape_DO.RequiredItems.Add("GiantBloodSack", 16);
            ArmorAnubisCape_DO.RequiredUpgradeItems.Add("ScarabAnubisDO", 3);
            ArmorAnubisCape_DO.RequiredUpgradeItems.Add("Eitr", 4);
            ArmorAnubisCape_DO.CraftAmount = 1;
            PieceManager.MaterialReplacer.RegisterGameObjectForShaderSwap(ArmorAnubisCape_DO.Prefab,
                PieceManager.MaterialReplacer.ShaderType.UseUnityShader);

            // Like the Horus belt, it has no upgrade list and costs 10 scarabs, 1 BlackCore and 12
            // Eitr.
            ItemManager.Item ArmorAnubisBelt_DO = new("eternal_legends", "ArmorAnubisBeltDO");
            ArmorAnubisBelt_DO.Crafting.Add("CelestialForgeDO", 1);
            ArmorAnubisBelt_DO.RequiredItems.Add("ScarabAnubisDO", 10);
            ArmorAnubisBelt_DO.RequiredItems.Add("BlackCore", 1);
            ArmorAnubisBelt_DO.RequiredItems.Add("Eitr", 12);
            // Asks for a single Gjall trophy where the Horus belt asks for two Seeker trophies.
            ArmorAnubisBelt_DO.RequiredItems.Add("TrophyGjall", 1);
            ArmorAnubisBelt_DO.CraftAmount = 1;
            PieceManager.MaterialReplacer.RegisterGameObjectForShaderSwap(ArmorAnubisBelt_DO.Prefab,
                PieceManager.MaterialReplacer.ShaderType.UseUnityShader);




            //---------Thanatos----------
            ItemManager.Item ArmorThanatosChest_DO = new("eternal_legends", "ArmorThanatosChestDO");
            // Thanatos gear passes 2 as the forge argument, unlike the Horus and Anubis gear.
            ArmorThanatosChest_DO.Crafting.Add("CelestialForgeDO", 2);
            ArmorThanatosChest_DO.RequiredItems.Add("FlametalNew", 25);
            ArmorThanatosChest_DO.RequiredItems.Add("FeatherThanatosDO", 8);
            ArmorThanatosChest_DO.RequiredItems.Add("Eitr", 10);
            ArmorThanatosChest_DO.RequiredItems.Add("AskHide", 12);
            // Upgrades take 4 feathers and 12 FlametalNew against the 8 and 25 used to craft. Eitr
            // and AskHide are not part of the upgrade.
            ArmorThanatosChest_DO.RequiredUpgradeItems.Add("FeatherThanatosDO", 4);
            ArmorThanatosChest_DO.RequiredUpgradeItems.Add("FlametalNew", 12);
            ArmorThanatosChest_DO.CraftAmount = 1;
            PieceManager.MaterialReplacer.RegisterGameObjectForShaderSwap(ArmorThanatosChest_DO.Prefab,
                PieceManager.MaterialReplacer.ShaderType.UseUnityShader);

            // Legs repeat the Thanatos chest costs exactly.
            ItemManager.Item ArmorThanatosLegs_DO = new("eternal_legends", "ArmorThanatosLegsDO");
            ArmorThanatosLegs_DO.Crafting.Add("CelestialForgeDO", 2);
            ArmorThanatosLegs_DO.RequiredItems.Add("FlametalNew", 25);
            ArmorThanatosLegs_DO.RequiredItems.Add("FeatherThanatosDO", 8);
            ArmorThanatosLegs_DO.RequiredItems.Add("Eitr", 10);
            ArmorThanatosLegs_DO.RequiredItems.Add("AskHide", 12);
            ArmorThanatosLegs_DO.RequiredUpgradeItems.Add("FeatherThanatosDO", 4);
            ArmorThanatosLegs_DO.RequiredUpgradeItems.Add("FlametalNew", 12);
            ArmorThanatosLegs_DO.CraftAmount = 1;
            PieceManager.MaterialReplacer.RegisterGameObjectForShaderSwap(ArmorThanatosLegs_DO.Prefab,
                PieceManager.MaterialReplacer.ShaderType.UseUnityShader);

            // The helmet also repeats the chest costs.
            ItemManager.Item ArmorThanatosHelmet_DO = new("eternal_legends", "ArmorThanatosHelmetDO");
            ArmorThanatosHelmet_DO.Crafting.Add("CelestialForgeDO", 2);
            ArmorThanatosHelmet_DO.RequiredItems.Add("FlametalNew", 25);
            ArmorThanatosHelmet_DO.RequiredItems.Add("FeatherThanatosDO", 8);
            ArmorThanatosHelmet_DO.RequiredItems.Add("Eitr", 10);
            ArmorThanatosHelmet_DO.RequiredItems.Add("AskHide", 12);
            ArmorThanatosHelmet_DO.RequiredUpgradeItems.Add("FeatherThanatosDO", 4);
            ArmorThanatosHelmet_DO.RequiredUpgradeItems.Add("FlametalNew", 12);
            ArmorThanatosHelmet_DO.CraftAmount = 1;
            PieceManager.MaterialReplacer.RegisterGameObjectForShaderSwap(ArmorThanatosHelmet_DO.Prefab,
                PieceManager.MaterialReplacer.ShaderType.UseUnityShader);

            ItemManager.Item ArmorThanatosCape_DO = new("eternal_legends", "ArmorThanatosCapeDO");
            // The cape drops AskHide for 2 Volture trophies and needs fewer metals (12
            // FlametalNew) but more feathers (10) and Eitr (12).
            ArmorThanatosCape_DO.Crafting.Add("CelestialForgeDO", 2);
            ArmorThanatosCape_DO.RequiredItems.Add("FlametalNew", 12);
            ArmorThanatosCape_DO.RequiredItems.Add("FeatherThanatosDO", 10);
            ArmorThanatosCape_DO.RequiredItems.Add("Eitr", 12);
            ArmorThanatosCape_DO.RequiredItems.Add("TrophyVolture", 2);
            // The cape is upgraded with feathers and Eitr (5 and 6), not with FlametalNew as the
            // other Thanatos armor is.
            ArmorThanatosCape_DO.RequiredUpgradeItems.Add("FeatherThanatosDO", 5);
            ArmorThanatosCape_DO.RequiredUpgradeItems.Add("Eitr", 6);
            ArmorThanatosCape_DO.CraftAmount = 1;
            PieceManager.MaterialReplacer.RegisterGameObjectForShaderSwap(ArmorThanatosCape_DO.Prefab,
                PieceManager.MaterialReplacer.ShaderType.UseUnityShader);






            //Melee Weapons:
            //-------Horus-------
            ItemManager.Item AtgeirHorus_DO = new("eternal_legends", "AtgeirHorusDO");
            // Atgeir needs YggdrasilWood instead of the LinenThread the other Horus weapons use,
            // and is also upgraded with it (8 of 16).
            AtgeirHorus_DO.Crafting.Add("CelestialForgeDO", 1);
            AtgeirHorus_DO.RequiredItems.Add("ScarabHorusDO", 6);
            AtgeirHorus_DO.RequiredItems.Add("BlackMetal", 18);
            AtgeirHorus_DO.RequiredItems.Add("YggdrasilWood", 16);
            AtgeirHorus_DO.RequiredUpgradeItems.Add("ScarabHorusDO", 3);
            AtgeirHorus_DO.RequiredUpgradeItems.Add("YggdrasilWood", 8);
            AtgeirHorus_DO.CraftAmount = 1;
            PieceManager.MaterialReplacer.RegisterGameObjectForShaderSwap(AtgeirHorus_DO.Prefab,
                PieceManager.MaterialReplacer.ShaderType.UseUnityShader);

            // Sword: 6 scarabs, 24 BlackMetal and 8 LinenThread. Its upgrade is half of the
            // scarabs and metal.
            ItemManager.Item SwordHorus_DO = new("eternal_legends", "SwordHorusDO");
            SwordHorus_DO.Crafting.Add("CelestialForgeDO", 1);
            SwordHorus_DO.RequiredItems.Add("ScarabHorusDO", 6);
            SwordHorus_DO.RequiredItems.Add("BlackMetal", 24);
            SwordHorus_DO.RequiredItems.Add("LinenThread", 8);
            SwordHorus_DO.RequiredUpgradeItems.Add("ScarabHorusDO", 3);
            SwordHorus_DO.RequiredUpgradeItems.Add("BlackMetal", 12);
            SwordHorus_DO.CraftAmount = 1;
            PieceManager.MaterialReplacer.RegisterGameObjectForShaderSwap(SwordHorus_DO.Prefab,
                PieceManager.MaterialReplacer.ShaderType.UseUnityShader);

            // The shield dagger and the dagger below cost the same (4 scarabs, 12 BlackMetal, 4
            // LinenThread) and upgrade with 2 and 6.
            ItemManager.Item ShieldDaggerHorus_DO = new("eternal_legends", "ShieldDaggerHorusDO");
            ShieldDaggerHorus_DO.Crafting.Add("CelestialForgeDO", 1);
            ShieldDaggerHorus_DO.RequiredItems.Add("ScarabHorusDO", 4);
            ShieldDaggerHorus_DO.RequiredItems.Add("BlackMetal", 12);
            ShieldDaggerHorus_DO.RequiredItems.Add("LinenThread", 4);
            ShieldDaggerHorus_DO.RequiredUpgradeItems.Add("ScarabHorusDO", 2);
            ShieldDaggerHorus_DO.RequiredUpgradeItems.Add("BlackMetal", 6);
            ShieldDaggerHorus_DO.CraftAmount = 1;
            PieceManager.MaterialReplacer.RegisterGameObjectForShaderSwap(ShieldDaggerHorus_DO.Prefab,
                PieceManager.MaterialReplacer.ShaderType.UseUnityShader);

            ItemManager.Item DaggerHorus_DO = new("eternal_legends", "DaggerHorusDO");
            DaggerHorus_DO.Crafting.Add("CelestialForgeDO", 1);
            DaggerHorus_DO.RequiredItems.Add("ScarabHorusDO", 4);
            DaggerHorus_DO.RequiredItems.Add("BlackMetal", 12);
            DaggerHorus_DO.RequiredItems.Add("LinenThread", 4);
            DaggerHorus_DO.RequiredUpgradeItems.Add("ScarabHorusDO", 2);
            DaggerHorus_DO.RequiredUpgradeItems.Add("BlackMetal", 6);
            DaggerHorus_DO.CraftAmount = 1;
            PieceManager.MaterialReplacer.RegisterGameObjectForShaderSwap(DaggerHorus_DO.Prefab,
                PieceManager.MaterialReplacer.ShaderType.UseUnityShader);

            // The mace is the dearest Horus weapon in metal: 26 BlackMetal, upgraded with 13.
            ItemManager.Item MaceHorus_DO = new("eternal_legends", "MaceHorusDO");
            MaceHorus_DO.Crafting.Add("CelestialForgeDO", 1);
            MaceHorus_DO.RequiredItems.Add("ScarabHorusDO", 6);
            MaceHorus_DO.RequiredItems.Add("BlackMetal", 26);
            MaceHorus_DO.RequiredItems.Add("LinenThread", 6);
            MaceHorus_DO.RequiredUpgradeItems.Add("ScarabHorusDO", 3);
            MaceHorus_DO.RequiredUpgradeItems.Add("BlackMetal", 13);
            MaceHorus_DO.CraftAmount = 1;
            PieceManager.MaterialReplacer.RegisterGameObjectForShaderSwap(MaceHorus_DO.Prefab,
                PieceManager.MaterialReplacer.ShaderType.UseUnityShader);




            //-------Anubis-------
            ItemManager.Item DaggerAnubis_DO = new("eternal_legends", "DaggerAnubisDO");
            // Same costs as DaggerHorusDO, paid in Anubis scarabs instead.
            DaggerAnubis_DO.Crafting.Add("CelestialForgeDO", 1);
            DaggerAnubis_DO.RequiredItems.Add("ScarabAnubisDO", 4);
            DaggerAnubis_DO.RequiredItems.Add("BlackMetal", 12);
            DaggerAnubis_DO.RequiredItems.Add("LinenThread", 4);
            DaggerAnubis_DO.RequiredUpgradeItems.Add("ScarabAnubisDO", 2);
            DaggerAnubis_DO.RequiredUpgradeItems.Add("BlackMetal", 6);
            DaggerAnubis_DO.CraftAmount = 1;
            PieceManager.MaterialReplacer.RegisterGameObjectForShaderSwap(DaggerAnubis_DO.Prefab,
                PieceManager.MaterialReplacer.ShaderType.UseUnityShader);

            // The dual daggers and the fist claw below share one cost: 6 scarabs, 20 BlackMetal
            // and 8 LinenThread, upgraded with 3 and 10.
            ItemManager.Item DaggerDualAnubis_DO = new("eternal_legends", "DaggerDualAnubisDO");
            DaggerDualAnubis_DO.Crafting.Add("CelestialForgeDO", 1);
            DaggerDualAnubis_DO.RequiredItems.Add("ScarabAnubisDO", 6);
            DaggerDualAnubis_DO.RequiredItems.Add("BlackMetal", 20);
            DaggerDualAnubis_DO.RequiredItems.Add("LinenThread", 8);
            DaggerDualAnubis_DO.RequiredUpgradeItems.Add("ScarabAnubisDO", 3);
            DaggerDualAnubis_DO.RequiredUpgradeItems.Add("BlackMetal", 10);
            DaggerDualAnubis_DO.CraftAmount = 1;
            PieceManager.MaterialReplacer.RegisterGameObjectForShaderSwap(DaggerDualAnubis_DO.Prefab,
                PieceManager.MaterialReplacer.ShaderType.UseUnityShader);

            // The battle axe and the bastard sword below share the highest Anubis metal cost: 30
            // BlackMetal, upgraded with 15.
            ItemManager.Item BattleAxeAnubis_DO = new("eternal_legends", "BattleAxeAnubisDO");
            BattleAxeAnubis_DO.Crafting.Add("CelestialForgeDO", 1);
            BattleAxeAnubis_DO.RequiredItems.Add("ScarabAnubisDO", 6);
            BattleAxeAnubis_DO.RequiredItems.Add("BlackMetal", 30);
            BattleAxeAnubis_DO.RequiredItems.Add("LinenThread", 8);
            BattleAxeAnubis_DO.RequiredUpgradeItems.Add("ScarabAnubisDO", 3);
            BattleAxeAnubis_DO.RequiredUpgradeItems.Add("BlackMetal", 15);
            BattleAxeAnubis_DO.CraftAmount = 1;
            PieceManager.MaterialReplacer.RegisterGameObjectForShaderSwap(BattleAxeAnubis_DO.Prefab,
                PieceManager.MaterialReplacer.ShaderType.UseUnityShader);

            ItemManager.Item FistClawAnubis_DO = new("eternal_legends", "FistClawAnubisDO");
            FistClawAnubis_DO.Crafting.Add("CelestialForgeDO", 1);
            FistClawAnubis_DO.RequiredItems.Add("ScarabAnubisDO", 6);
            FistClawAnubis_DO.RequiredItems.Add("BlackMetal", 20);
            FistClawAnubis_DO.RequiredItems.Add("LinenThread", 8);
            FistClawAnubis_DO.RequiredUpgradeItems.Add("ScarabAnubisDO", 3);
            FistClawAnubis_DO.RequiredUpgradeItems.Add("BlackMetal", 10);
            FistClawAnubis_DO.CraftAmount = 1;
            PieceManager.MaterialReplacer.RegisterGameObjectForShaderSwap(FistClawAnubis_DO.Prefab,
                PieceManager.MaterialReplacer.ShaderType.UseUnityShader);

            ItemManager.Item BastardAnubis_DO = new("eternal_legends", "BastardAnubisDO");
            BastardAnubis_DO.Crafting.Add("CelestialForgeDO", 1);
            BastardAnubis_DO.RequiredItems.Add("ScarabAnubisDO", 6);
            BastardAnubis_DO.RequiredItems.Add("BlackMetal", 30);
            BastardAnubis_DO.RequiredItems.Add("LinenThread", 8);
            BastardAnubis_DO.RequiredUpgradeItems.Add("ScarabAnubisDO", 3);
            BastardAnubis_DO.RequiredUpgradeItems.Add("BlackMetal", 15);
            BastardAnubis_DO.CraftAmount = 1;
            PieceManager.MaterialReplacer.RegisterGameObjectForShaderSwap(BastardAnubis_DO.Prefab,
                PieceManager.MaterialReplacer.ShaderType.UseUnityShader);




            //---------Thanatos----------
            ItemManager.Item ScytheThanatos_DO = new("eternal_legends", "ScytheThanatosDO");
            // The scythe and the bastard sword below share one cost: 6 feathers, 24 FlametalNew
            // and 8 AskHide, upgraded with 3 feathers and 12 metal.
            ScytheThanatos_DO.Crafting.Add("CelestialForgeDO", 2);
            ScytheThanatos_DO.RequiredItems.Add("FeatherThanatosDO", 6);
            ScytheThanatos_DO.RequiredItems.Add("FlametalNew", 24);
            ScytheThanatos_DO.RequiredItems.Add("AskHide", 8);
            ScytheThanatos_DO.RequiredUpgradeItems.Add("FeatherThanatosDO", 3);
            ScytheThanatos_DO.RequiredUpgradeItems.Add("FlametalNew", 12);
            ScytheThanatos_DO.CraftAmount = 1;
            PieceManager.MaterialReplacer.RegisterGameObjectForShaderSwap(ScytheThanatos_DO.Prefab,
                PieceManager.MaterialReplacer.ShaderType.UseUnityShader);

            // The mace takes less metal than the scythe: 16 FlametalNew, upgraded with 8.
            ItemManager.Item MaceThanatos_DO = new("eternal_legends", "MaceThanatosDO");
            MaceThanatos_DO.Crafting.Add("CelestialForgeDO", 2);
            MaceThanatos_DO.RequiredItems.Add("FeatherThanatosDO", 6);
            MaceThanatos_DO.RequiredItems.Add("FlametalNew", 16);
            MaceThanatos_DO.RequiredItems.Add("AskHide", 8);
            MaceThanatos_DO.RequiredUpgradeItems.Add("FeatherThanatosDO", 3);
            MaceThanatos_DO.RequiredUpgradeItems.Add("FlametalNew", 8);
            MaceThanatos_DO.CraftAmount = 1;
            PieceManager.MaterialReplacer.RegisterGameObjectForShaderSwap(MaceThanatos_DO.Prefab,
                PieceManager.MaterialReplacer.ShaderType.UseUnityShader);

            // The shield uses 8 Blackwood in place of AskHide and the least metal of the Thanatos
            // weapons, 14, upgraded with 7.
            ItemManager.Item ShieldThanatos_DO = new("eternal_legends", "ShieldThanatosDO");
            ShieldThanatos_DO.Crafting.Add("CelestialForgeDO", 2);
            ShieldThanatos_DO.RequiredItems.Add("FeatherThanatosDO", 6);
            ShieldThanatos_DO.RequiredItems.Add("FlametalNew", 14);
            ShieldThanatos_DO.RequiredItems.Add("Blackwood", 8);
            ShieldThanatos_DO.RequiredUpgradeItems.Add("FeatherThanatosDO", 3);
            ShieldThanatos_DO.RequiredUpgradeItems.Add("FlametalNew", 7);
            ShieldThanatos_DO.CraftAmount = 1;
            PieceManager.MaterialReplacer.RegisterGameObjectForShaderSwap(ShieldThanatos_DO.Prefab,
                PieceManager.MaterialReplacer.ShaderType.UseUnityShader);

            // Repeats the scythe's crafting and upgrade costs exactly.
            ItemManager.Item BastardThanatos_DO = new("eternal_legends", "BastardThanatosDO");
            BastardThanatos_DO.Crafting.Add("CelestialForgeDO", 2);
            BastardThanatos_DO.RequiredItems.Add("FeatherThanatosDO", 6);
            BastardThanatos_DO.RequiredItems.Add("FlametalNew", 24);
            BastardThanatos_DO.RequiredItems.Add("AskHide", 8);
            BastardThanatos_DO.RequiredUpgradeItems.Add("FeatherThanatosDO", 3);
            BastardThanatos_DO.RequiredUpgradeItems.Add("FlametalNew", 12);
            BastardThanatos_DO.CraftAmount = 1;
            PieceManager.MaterialReplacer.RegisterGameObjectForShaderSwap(BastardThanatos_DO.Prefab,
                PieceManager.MaterialReplacer.ShaderType.UseUnityShader);

            // Patches are applied only after every piece and item has been declared. PatchAll
            // picks up each Harmony patch class in this assembly.
            Assembly assembly = Assembly.GetExecutingAssembly();
            _harmony.PatchAll(assembly);
            // Watching starts last, so a file change cannot trigger a reload while entries are
            // still being bound above.
            SetupWatcher();

        }

        /// <summary>
        /// Unity calls this when the plugin object is destroyed.
        /// </summary>
        private void OnDestroy()
        {
            // Writes the current values of every bound entry, including ones changed in-game or
            // received from the server, back to the .cfg file.
            Config.Save();
        }

        /// <summary>
        /// Reloads the config whenever the .cfg file is changed, created or renamed. Deletions are
        /// not handled.
        /// </summary>
        private void SetupWatcher()
        {
            // The filter is the bare file name, so only that file in the config directory (and,
            // with the flag below, in its subdirectories) raises events.
            FileSystemWatcher watcher = new(Paths.ConfigPath, ConfigFileName);
            watcher.Changed += ReadConfigValues;
            watcher.Created += ReadConfigValues;
            watcher.Renamed += ReadConfigValues;
            watcher.IncludeSubdirectories = true;
            // Routes event callbacks through BepInEx's synchronizing object instead of the
            // watcher's own thread, so Config.Reload runs on the thread BepInEx provides.
            watcher.SynchronizingObject = ThreadingHelper.SynchronizingObject;
            // No events are raised until this is set, so it must come after the handlers are
            // attached.
            watcher.EnableRaisingEvents = true;
        }

        /// <summary>
        /// Shared handler for all three watcher events. The sender and event arguments are ignored,
        /// and the fixed ConfigFileFullPath is checked instead.
        /// </summary>
        private void ReadConfigValues(object sender, FileSystemEventArgs e)
        {
            // If a rename or save leaves the file missing for the moment, this returns without
            // reloading and without logging.
            if (!File.Exists(ConfigFileFullPath)) return;
            try
            {
                Eternal_LegendsLogger.LogDebug("ReadConfigValues called");
                // Reads the file back into the bound entries. Any exception is caught below, so a
                // malformed file logs two errors and leaves the plugin running.
                Config.Reload();
            }
            catch
            {
                // Only the file name is logged, not the exception, so the cause has to be found by
                // checking the file itself.
                Eternal_LegendsLogger.LogError($"There was an issue loading your {ConfigFileName}");
                Eternal_LegendsLogger.LogError("Please check your config entries for spelling and format!");
            }
        }

        /// <summary>
        /// Passed to ConfigVersionManager as onResetApplied. It only logs and applies no values
        /// itself.
        /// </summary>
        private void ApplyAllConfigValuesAfterReset()
        {
            // Logged at Info level with a bracketed prefix so the message can be traced to the
            // reset path.
            Eternal_LegendsLogger.LogInfo("[ConfigVersionManager] Config reset applied.");
        }

        #region ConfigOptions

        /// <summary>
        /// Binds an entry and registers it with ServerSync in one call. Example: "If on, the
        /// configuration is locked…" with the default true is stored as that text plus " [Synced
        /// with Server]".
        /// </summary>
        private ConfigEntry<T> config<T>(string group, string name, T value, ConfigDescription description,
            bool synchronizedSetting = true)
        {
            // Keeps the original acceptable values and tags, so any range or list on the
            // description still applies after the suffix is added.
            ConfigDescription extendedDescription =
                new(
                    description.Description +
                    (synchronizedSetting ? " [Synced with Server]" : " [Not Synced with Server]"),
                    description.AcceptableValues, description.Tags);
            // Config.Bind returns the existing entry when the group and name already exist, so the
            // value saved in the file wins over the default passed in.
            ConfigEntry<T> configEntry = Config.Bind(group, name, value, extendedDescription);
            // Every entry made here is registered with ServerSync, even when synchronizedSetting
            // is false. The flag below then decides whether the server value overrides the local
            // one.
            SyncedConfigEntry<T> syncedConfigEntry = ConfigSync.AddConfigEntry(configEntry);
            // When true, this entry follows the server's value and respects the lock entry. When
            // false, it stays local.
            syncedConfigEntry.SynchronizedConfig = synchronizedSetting;
            return configEntry;
        }

        /// <summary>
        /// Convenience overload that wraps a plain string in a ConfigDescription with no acceptable
        /// values or tags, then defers to the overload above.
        /// </summary>
        private ConfigEntry<T> config<T>(string group, string name, T value, string description,
            bool synchronizedSetting = true) =>
            config(group, name, value, new ConfigDescription(description), synchronizedSetting);

        /// <summary>
        /// Holds optional display hints for entries shown in a configuration manager UI. Every
        /// field is nullable, so any hint left unset stays null.
        /// </summary>
        private class ConfigurationManagerAttributes
        {
            /// <summary>
            /// UsedImplicitly tells JetBrains analyzers these fields are read indirectly, so they
            /// are not flagged for having no direct reads.
            /// </summary>
            [UsedImplicitly] public int? Order;
            [UsedImplicitly] public bool? Browsable;
            [UsedImplicitly] public string? Category;
            [UsedImplicitly] public Action<ConfigEntryBase>? CustomDrawer;
        }

        #endregion
    }
}
