/*
 * Shows a yes/no popup on the main menu whenever the mod version differs from the version stored
 * in a separate internal config file, and then either resets every main config entry to its
 * default or keeps the current values. Initialize must run first: it stores the mod info and main
 * ConfigFile, creates the internal file and binds the two tracking entries that the other methods
 * rely on. A Harmony postfix on FejdStartup.Update calls TryShowPrompt; its guards and the
 * _promptOpen flag let the popup be pushed once, and ApplyPopupVisualStyle then restyles it
 * through reflection. Each button's handler pops the popup, records the decision and current
 * version, and clears _promptOpen. DeleteFolder removes a fixed folder under the config directory.
 */
using BepInEx;
using BepInEx.Configuration;
using HarmonyLib;
using System;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

namespace Eternal_Legends
{
    public static class ConfigVersionManager
    {
        private const bool EnableLogs = false;

        /// <summary>
        /// Relative to BepInEx's config directory; Initialize creates this folder if absent and
        /// places &lt;modName&gt;_Internal.cfg inside it.
        /// </summary>
        private const string InternalFolderRelativePath = "SolvaVio/Internal";
        private const string SectionVersion = "Version";

        /// <summary>
        /// Both keys live in the Version section of the internal file, not in the main config, so
        /// ResetMainConfigToDefaults, which walks only the main config, leaves them untouched.
        /// </summary>
        private const string KeyLastHandledVersion = "LastHandledVersion";
        private const string KeyLastDecision = "LastDecision";

        /// <summary>
        /// Values written to LastDecision; nothing in this class branches on them, they are only
        /// stored and exposed through the LastDecision property.
        /// </summary>
        private const string DecisionResetToDefaults = "ResetToDefaults";
        private const string DecisionKeepCurrentSettings = "KeepCurrentSettings";

        // Translation keys for popup texts
        private const string PromptTitleKey = "$config_update_title_DO";
        private const string PromptLine1Key = "$config_update_line_1_DO";
        private const string PromptLine2Key = "$config_update_line_2_DO";
        private const string PromptLine3Key = "$config_update_line_3_DO";
        private const string PromptLine4Key = "$config_update_line_4_DO";
        private const string PromptLine5Key = "$config_update_line_5_DO";

        // Fallback texts if translation keys are missing
        private const string PromptTitleFallback = "{0} Updated";
        private const string PromptLine1Fallback = "{0} has been updated to version {1}.";
        private const string PromptLine2Fallback = "This update includes new config values.";
        private const string PromptLine3Fallback = "Reset the configs to the new default values?";
        private const string PromptLine4Fallback = "- YES - apply the recommended defaults.";
        private const string PromptLine5Fallback = "- NO - keep your current settings.";

        // Visual style for ConfigVersionManager popup only
        private const float HeaderFontSize = 26f;
        /// <summary>
        /// Body and button text auto-size between these bounds, whereas the header gets a fixed
        /// size with auto-sizing turned off.
        /// </summary>
        private const float BodyFontSizeMax = 17.8f;
        private const float BodyFontSizeMin = 9f;
        private const float ButtonFontSizeMax = 18f;
        private const float ButtonFontSizeMin = 10f;

        private const string HeaderColor = "#FFC654";
        private const string BodyLine1Color = "#DADADA";
        private const string BodyLine2Color = "#D2D2D2";

        // YES/NO question line
        private const string BodyLine3Color = "#FFC654";

        private const string BodyLine4Color = "#E6E6E6";
        private const string BodyLine5Color = "#E6E6E6";
        private const string ButtonColor = "#FFC654";
        /// <summary>
        /// _modName is used unchanged for the internal file name, while _modDisplayName has
        /// underscores replaced by spaces for popup text, e.g. My_Mod becomes My Mod.
        /// </summary>
        private static string _modName;
        private static string _modDisplayName;
        private static string _modVersion;

        private static ConfigFile _mainConfig;
        private static ConfigFile _internalConfig;

        private static ConfigEntry<string> _lastHandledVersion;
        private static ConfigEntry<string> _lastDecision;

        /// <summary>
        /// Optional callback run after a reset has saved the main config; an exception from it is
        /// caught and counted instead of propagating.
        /// </summary>
        private static Action _onResetApplied;

        private static bool _initialized;
        /// <summary>
        /// Set while this popup is on screen so TryShowPrompt, called each time the menu updates,
        /// does not push a second one; both button handlers clear it in finally.
        /// </summary>
        private static bool _promptOpen;

        private static void Log(string message)
        {
            if (!EnableLogs)
                return;
        }

        public static bool IsInitialized => _initialized;

        public static string CurrentModVersion => _modVersion;

        /// <summary>
        /// Both properties return an empty string before Initialize instead of throwing, unlike the
        /// methods that call EnsureInitialized.
        /// </summary>
        public static string LastHandledVersion
            => _lastHandledVersion == null ? string.Empty : _lastHandledVersion.Value;

        public static string LastDecision
            => _lastDecision == null ? string.Empty : _lastDecision.Value;

        /// <summary>
        /// Main initialization.
        /// Stores the mod info and main config and loads the internal version config.
        /// </summary>
        public static void Initialize(
            string modName,
            string modVersion,
            ConfigFile mainConfig,
            Action onResetApplied = null)
        {
            // A second call changes nothing, so the first call's name, version, config and
            // callback stay in effect.
            if (_initialized)
            {
                Log("Already initialized. Skipping.");
                return;
            }

            if (string.IsNullOrWhiteSpace(modName))
                throw new ArgumentException("Mod name cannot be empty.", nameof(modName));

            if (string.IsNullOrWhiteSpace(modVersion))
                throw new ArgumentException("Mod version cannot be empty.", nameof(modVersion));

            if (mainConfig == null)
                throw new ArgumentNullException(nameof(mainConfig));

            _modName = modName;
            _modDisplayName = GetDisplayModName(modName);
            _modVersion = modVersion;
            _mainConfig = mainConfig;
            _onResetApplied = onResetApplied;

            string internalPath = Path.Combine(Paths.ConfigPath, InternalFolderRelativePath);
            Directory.CreateDirectory(internalPath);

            // The true argument makes the file save on creation; the binds below default to empty
            // strings, so on a first run LastHandledVersion is empty and ShouldShowPrompt returns
            // true.
            _internalConfig = new ConfigFile(
                Path.Combine(internalPath, _modName + "_Internal.cfg"),
                true);

            _lastHandledVersion = _internalConfig.Bind(
                SectionVersion,
                KeyLastHandledVersion,
                "",
                "Last mod version where the configuration update prompt was handled.");

            _lastDecision = _internalConfig.Bind(
                SectionVersion,
                KeyLastDecision,
                "",
                "Last configuration update decision. Possible values: ResetToDefaults, KeepCurrentSettings.");

            // Writes the bound entries and their descriptions to disk now rather than waiting for
            // the first decision.
            _internalConfig.Save();

            // Set last, so a throw from an argument check or file error above leaves the manager
            // uninitialized and EnsureInitialized keeps rejecting calls.
            _initialized = true;

            Log($"Initialized. ModVersion={_modVersion}, LastHandledVersion={_lastHandledVersion.Value}");
        }

        /// <summary>
        /// Returns an empty string for null or blank input; Initialize has already rejected that,
        /// so in practice only the underscore replacement applies.
        /// </summary>
        private static string GetDisplayModName(string modName)
        {
            if (!string.IsNullOrWhiteSpace(modName))
                return modName.Replace("_", " ");

            return "";
        }

        /// <summary>
        /// Compares stored and current versions as plain strings ignoring case, not as version
        /// numbers: stored 1.2.0 against current 1.3.0 gives true, 1.3.0-RC against 1.3.0-rc gives
        /// false, and a downgrade also prompts because any difference counts.
        /// </summary>
        public static bool ShouldShowPrompt()
        {
            EnsureInitialized();

            return !string.Equals(
                _lastHandledVersion.Value,
                _modVersion,
                StringComparison.OrdinalIgnoreCase);
        }

        /// <summary>
        /// Attempts to show the prompt from FejdStartup.Update.
        /// The prompt is only shown when a popup is available and no other popup is visible.
        /// </summary>
        public static void TryShowPrompt()
        {
            // Returns quietly instead of calling EnsureInitialized, because this runs from the
            // Update postfix on every menu frame and must not throw there.
            if (!_initialized)
                return;

            if (_promptOpen)
                return;

            if (!ShouldShowPrompt())
                return;

            // While the popup system is unavailable or another popup is showing, nothing happens;
            // since the check repeats every frame, the prompt appears on the first frame where
            // both conditions clear.
            if (!UnifiedPopup.IsAvailable())
                return;

            if (UnifiedPopup.IsVisible())
                return;

            ShowPrompt();
        }

        private static void ShowPrompt()
        {
            EnsureInitialized();

            // Set before pushing so that a later TryShowPrompt call cannot push a second prompt
            // while this one is open.
            _promptOpen = true;

            string title = BuildPromptTitle();
            string body = BuildPromptBody();

            Log("Showing config update prompt.");

            // YES maps to OnResetSelected and NO to OnKeepSelected; the same handlers are attached
            // to the buttons again in ApplyPopupVisualStyle.
            UnifiedPopup.Push(new YesNoPopup(
                title,
                body,
                OnResetSelected,
                OnKeepSelected,
                false
            ));

            // Runs after Push and overwrites the shown popup's header, body, button labels and
            // button listeners with the styled versions.
            ApplyPopupVisualStyle();
        }

        private static string BuildPromptTitle()
        {
            string template = LocalizeOrFallback(PromptTitleKey, PromptTitleFallback);
            return SafeFormat(template, _modDisplayName);
        }

        private static string BuildPromptBody()
        {
            string line1Template = LocalizeOrFallback(PromptLine1Key, PromptLine1Fallback);
            string line2Template = LocalizeOrFallback(PromptLine2Key, PromptLine2Fallback);
            string line3Template = LocalizeOrFallback(PromptLine3Key, PromptLine3Fallback);
            string line4Template = LocalizeOrFallback(PromptLine4Key, PromptLine4Fallback);
            string line5Template = LocalizeOrFallback(PromptLine5Key, PromptLine5Fallback);

            string line1 = SafeFormat(line1Template, _modDisplayName, _modVersion);
            string line2 = SafeFormat(line2Template, _modDisplayName, _modVersion);
            string line3 = SafeFormat(line3Template, _modDisplayName, _modVersion);
            string line4 = SafeFormat(line4Template, _modDisplayName, _modVersion);
            string line5 = SafeFormat(line5Template, _modDisplayName, _modVersion);

            return
                $"<color={BodyLine1Color}>{line1}</color>\n" +
                $"<color={BodyLine2Color}>{line2}</color>\n\n" +
                $"<color={BodyLine3Color}>{line3}</color>\n" +
                $"<color={BodyLine4Color}>{line4}</color>\n" +
                $"<color={BodyLine5Color}>{line5}</color>";
        }

        private static string BuildYesButtonText()
        {
            // Uses the game's own yes/no keys when a localization instance exists, otherwise plain
            // English.
            string yesText = Localization.instance != null
                ? Localization.instance.Localize("$menu_yes")
                : "YES";

            return $"<color={ButtonColor}>{yesText}</color>";
        }

        private static string BuildNoButtonText()
        {
            string noText = Localization.instance != null
                ? Localization.instance.Localize("$menu_no")
                : "NO";

            return $"<color={ButtonColor}>{noText}</color>";
        }

        /// <summary>
        /// Treats three cases as a missing translation: no localization instance, a blank result,
        /// or the key returned unchanged; any exception also yields the fallback, so an
        /// untranslated key shows the English text instead of the raw key.
        /// </summary>
        private static string LocalizeOrFallback(string key, string fallback)
        {
            try
            {
                if (Localization.instance == null)
                    return fallback;

                string localized = Localization.instance.Localize(key);

                if (string.IsNullOrWhiteSpace(localized))
                    return fallback;

                // If localization returns the same key, Valheim/Localization did not find the translation.
                if (localized == key)
                    return fallback;

                return localized;
            }
            catch
            {
                return fallback;
            }
        }

        /// <summary>
        /// string.Format ignores unused arguments, so templates without placeholders pass through
        /// unchanged; a template referencing {2} or containing an unbalanced brace throws and is
        /// returned unformatted.
        /// </summary>
        private static string SafeFormat(string template, params object[] args)
        {
            try
            {
                return string.Format(template, args);
            }
            catch
            {
                // If the translation file has broken formatting, avoid breaking the popup.
                return template;
            }
        }

        private static void ApplyPopupVisualStyle()
        {
            try
            {
                // Reads UnifiedPopup's static instance and its private fields by name through
                // reflection; each lookup uses ?. and as, so a missing or differently typed field
                // yields null and only that part of the styling is skipped.
                FieldInfo instanceField = AccessTools.Field(typeof(UnifiedPopup), "instance");
                object popupInstance = instanceField?.GetValue(null);

                if (popupInstance == null)
                {
                    Log("UnifiedPopup instance not found. Visual style was not applied.");
                    return;
                }

                Button leftButton = AccessTools.Field(typeof(UnifiedPopup), "buttonLeft")?.GetValue(popupInstance) as Button;
                Button rightButton = AccessTools.Field(typeof(UnifiedPopup), "buttonRight")?.GetValue(popupInstance) as Button;

                TextMeshProUGUI headerText =
                    AccessTools.Field(typeof(UnifiedPopup), "headerText")?.GetValue(popupInstance) as TextMeshProUGUI;

                TextMeshProUGUI bodyText =
                    AccessTools.Field(typeof(UnifiedPopup), "bodyText")?.GetValue(popupInstance) as TextMeshProUGUI;

                TMP_Text leftButtonText =
                    AccessTools.Field(typeof(UnifiedPopup), "buttonLeftText")?.GetValue(popupInstance) as TMP_Text;

                TMP_Text rightButtonText =
                    AccessTools.Field(typeof(UnifiedPopup), "buttonRightText")?.GetValue(popupInstance) as TMP_Text;

                if (headerText != null)
                {
                    // Auto-sizing is turned off so the fixed header size applies; the title is
                    // rebuilt here and wrapped in the header color.
                    headerText.enableAutoSizing = false;
                    headerText.fontSize = HeaderFontSize;
                    headerText.richText = true;
                    headerText.text = $"<color={HeaderColor}>{BuildPromptTitle()}</color>";
                }

                if (bodyText != null)
                {
                    bodyText.enableAutoSizing = true;
                    bodyText.fontSizeMin = BodyFontSizeMin;
                    bodyText.fontSizeMax = BodyFontSizeMax;
                    bodyText.richText = true;
                    // The body is rebuilt rather than reused from the popup so its color tags
                    // render with richText enabled.
                    bodyText.text = BuildPromptBody();
                }

                if (leftButton != null)
                {
                    // Clearing existing listeners first leaves each button with exactly one
                    // handler; the left button is tied to reset and the right to keep, matching
                    // the YES and NO labels set below.
                    leftButton.onClick.RemoveAllListeners();
                    leftButton.onClick.AddListener(OnResetSelected);
                    leftButton.gameObject.SetActive(true);
                }

                if (rightButton != null)
                {
                    rightButton.onClick.RemoveAllListeners();
                    rightButton.onClick.AddListener(OnKeepSelected);
                    rightButton.gameObject.SetActive(true);
                }

                if (leftButtonText != null)
                {
                    leftButtonText.enableAutoSizing = true;
                    leftButtonText.fontSizeMin = ButtonFontSizeMin;
                    leftButtonText.fontSizeMax = ButtonFontSizeMax;
                    leftButtonText.richText = true;
                    leftButtonText.text = BuildYesButtonText();
                }

                if (rightButtonText != null)
                {
                    rightButtonText.enableAutoSizing = true;
                    rightButtonText.fontSizeMin = ButtonFontSizeMin;
                    rightButtonText.fontSizeMax = ButtonFontSizeMax;
                    rightButtonText.richText = true;
                    rightButtonText.text = BuildNoButtonText();
                }

                Log("Popup visual style applied.");
            }
            catch (Exception ex)
            {
                // Any reflection or UI error ends styling here and leaves the already pushed popup
                // in place.
                Log("Failed to apply popup visual style:\n" + ex);
            }
        }

        private static void OnResetSelected()
        {
            try
            {
                // Pops before resetting so the popup closes even if the reset then fails.
                UnifiedPopup.Pop();

                ResetMainConfigToDefaults();

                // Assigned before MarkCurrentVersionHandled because that call's Save writes the
                // whole internal file, storing the decision and version together.
                _lastDecision.Value = DecisionResetToDefaults;
                MarkCurrentVersionHandled();

                Log("Player selected reset to defaults.");
            }
            catch (Exception ex)
            {
                Log("Error while processing reset selection:\n" + ex);
            }
            finally
            {
                // If an exception skipped the recording above, the version stays unhandled, and
                // with the flag cleared here TryShowPrompt shows the prompt again on a later
                // frame.
                _promptOpen = false;
            }
        }

        /// <summary>
        /// Same sequence as the reset handler without touching the main config.
        /// </summary>
        private static void OnKeepSelected()
        {
            try
            {
                UnifiedPopup.Pop();

                _lastDecision.Value = DecisionKeepCurrentSettings;
                MarkCurrentVersionHandled();

                Log("Player selected keep current settings.");
            }
            catch (Exception ex)
            {
                Log("Error while processing keep selection:\n" + ex);
            }
            finally
            {
                _promptOpen = false;
            }
        }

        /// <summary>
        /// Walks every entry of the main config and assigns the default only where the boxed value
        /// differs, so entries already at default are counted but untouched. A failing entry is
        /// collected and the loop continues; the file is saved once after the loop and then the
        /// callback runs. Collected errors only feed the summary count and are not rethrown.
        /// </summary>
        public static void ResetMainConfigToDefaults()
        {
            EnsureInitialized();

            int changedCount = 0;
            int totalCount = 0;
            List<Exception> errors = new List<Exception>();

            foreach (KeyValuePair<ConfigDefinition, ConfigEntryBase> kv in _mainConfig)
            {
                totalCount++;

                ConfigEntryBase entry = kv.Value;

                try
                {
                    object currentValue = entry.BoxedValue;
                    object defaultValue = entry.DefaultValue;

                    // Equals(object, object) handles nulls and compares boxed values with their
                    // type's Equals, so a boxed 5 equals another boxed 5 and the entry is skipped.
                    if (Equals(currentValue, defaultValue))
                        continue;

                    entry.BoxedValue = defaultValue;
                    changedCount++;
                }
                catch (Exception ex)
                {
                    errors.Add(ex);
                    Log($"Failed to reset config entry: [{kv.Key.Section}] {kv.Key.Key}\n{ex}");
                }
            }

            _mainConfig.Save();

            try
            {
                _onResetApplied?.Invoke();
            }
            catch (Exception ex)
            {
                errors.Add(ex);
                Log("Failed to apply config values after reset:\n" + ex);
            }

            Log($"Reset finished. Changed={changedCount}, Total={totalCount}, Errors={errors.Count}");
        }

        /// <summary>
        /// Public so callers can suppress the prompt for the current version without showing it;
        /// saves immediately so this survives a restart.
        /// </summary>
        public static void MarkCurrentVersionHandled()
        {
            EnsureInitialized();

            _lastHandledVersion.Value = _modVersion;
            _internalConfig.Save();

            Log($"Marked version handled: {_modVersion}");
        }

        /// <summary>
        /// Guards the methods that need the bound entries; TryShowPrompt checks the flag itself
        /// instead so it stays silent.
        /// </summary>
        private static void EnsureInitialized()
        {
            if (_initialized)
                return;

            throw new InvalidOperationException(
                "ConfigVersionManager is not initialized. Call Initialize() first.");
        }


        /// <summary>
        /// The postfix runs after each FejdStartup.Update call, which is what repeats the
        /// TryShowPrompt checks every frame on the startup menu.
        /// </summary>
        [HarmonyPatch(typeof(FejdStartup), "Update")]
        private static class FejdStartup_Update_Patch
        {
            private static void Postfix()
            {
                ConfigVersionManager.TryShowPrompt();
            }
        }
    }

    /// <summary>
    /// Removes the Eternal_Legends folder under SolvaVioTranslations in the config directory, if it
    /// exists.
    /// </summary>
    public static class DeleteFolder
    {
        private const bool EnableLogs = false;

        /// <summary>
        /// Resolved once, when DeleteFolder is first used, from BepInEx's config directory.
        /// </summary>
        private static readonly string FolderToDelete =
            Path.Combine(
                Paths.ConfigPath,
                "SolvaVioTranslations",
                "Eternal_Legends");

        /// <summary>
        /// Deletes the folder with everything inside it; a missing folder just returns, and any IO
        /// or permission error is logged as a warning instead of propagating to the caller.
        /// </summary>
        public static void Run()
        {
            try
            {
                if (!Directory.Exists(FolderToDelete))
                {
                    Log("Old folder not found: " + FolderToDelete);
                    return;
                }

                Directory.Delete(FolderToDelete, true);

                Log("Deleted old folder: " + FolderToDelete);
            }
            catch (Exception ex)
            {
                Eternal_LegendsPlugin.Eternal_LegendsLogger.LogWarning(
                    $"[DeleteFolder] Failed to delete old folder: {FolderToDelete}\n{ex}");
            }
        }

        private static void Log(string message)
        {
            if (!EnableLogs)
                return;
        }
    }
}
