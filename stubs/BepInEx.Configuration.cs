// Stand-in for BepInEx.Configuration: a small working replacement where the plugin's settings
// really live. Entries are bound in memory and read from and written to a .cfg file.
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.IO;
using System.Linq;
using System.Text;

namespace BepInEx.Configuration
{
    public class ConfigFile : IEnumerable<KeyValuePair<ConfigDefinition, ConfigEntryBase>>
    {
        private readonly Dictionary<(string, string), ConfigEntryBase> _entries = new();

        // The values last read from the file, by section and key.
        private Dictionary<(string, string), string> _fileValues = new();

        public string ConfigFilePath { get; }

        public ConfigFile(string configPath, bool saveOnInit)
        {
            ConfigFilePath = configPath;
            if (File.Exists(ConfigFilePath))
                _fileValues = ReadFile();
            else if (saveOnInit)
                Save();
        }

        /// <summary>
        /// Gives the entry already bound under the section and key, else binds a new one that takes
        /// the file's value when the file has one, and writes the file.
        /// </summary>
        public ConfigEntry<T> Bind<T>(string section, string key, T defaultValue, ConfigDescription configDescription)
        {
            lock (_entries)
            {
                if (_entries.TryGetValue((section, key), out ConfigEntryBase bound))
                    return (ConfigEntry<T>)bound;

                ConfigEntry<T> entry = new(new ConfigDefinition(section, key), defaultValue, configDescription);
                if (_fileValues.TryGetValue((section, key), out string text))
                    entry.BoxedValue = FromText(text, typeof(T));
                _entries[(section, key)] = entry;
                Save();
                return entry;
            }
        }

        public ConfigEntry<T> Bind<T>(string section, string key, T defaultValue, string description) =>
            Bind(section, key, defaultValue, new ConfigDescription(description));

        /// <summary>
        /// Reads the file again and sets each bound entry that it holds. Throws when a value does
        /// not convert to its entry's type.
        /// </summary>
        public void Reload()
        {
            lock (_entries)
            {
                _fileValues = ReadFile();
                foreach (KeyValuePair<(string, string), ConfigEntryBase> entry in _entries)
                    if (_fileValues.TryGetValue(entry.Key, out string text))
                        entry.Value.BoxedValue = FromText(text, entry.Value.SettingType);
            }
        }

        /// <summary>
        /// Writes every entry under its [Section]: its description as a ## comment, then Key = value.
        /// </summary>
        public void Save()
        {
            lock (_entries)
            {
                StringBuilder text = new();
                foreach (IGrouping<string, ConfigEntryBase> section in _entries.Values.GroupBy(entry => entry.Definition.Section))
                {
                    text.AppendLine($"[{section.Key}]").AppendLine();
                    foreach (ConfigEntryBase entry in section)
                    {
                        string value = TypeDescriptor.GetConverter(entry.SettingType).ConvertToInvariantString(entry.BoxedValue);
                        // BepInEx also writes each entry's setting type and default value as #
                        // comments, but this stub writes only the description line.
                        text.AppendLine($"## {entry.Description.Description}");
                        text.AppendLine($"{entry.Definition.Key} = {value}").AppendLine();
                    }
                }

                Directory.CreateDirectory(Path.GetDirectoryName(ConfigFilePath));
                File.WriteAllText(ConfigFilePath, text.ToString());
            }
        }

        private Dictionary<(string, string), string> ReadFile()
        {
            Dictionary<(string, string), string> values = new();
            string section = "";
            foreach (string line in File.ReadAllLines(ConfigFilePath).Select(line => line.Trim()))
            {
                int split = line.IndexOf('=');
                if (line.StartsWith("[") && line.EndsWith("]"))
                    section = line.Substring(1, line.Length - 2);
                else if (!line.StartsWith("#") && split > 0)
                    values[(section, line.Substring(0, split).Trim())] = line.Substring(split + 1).Trim();
            }

            return values;
        }

        private static object FromText(string text, Type type) =>
            TypeDescriptor.GetConverter(type).ConvertFromInvariantString(text);

        public IEnumerator<KeyValuePair<ConfigDefinition, ConfigEntryBase>> GetEnumerator() =>
            _entries.Values.Select(entry => new KeyValuePair<ConfigDefinition, ConfigEntryBase>(entry.Definition, entry))
                .GetEnumerator();

        IEnumerator IEnumerable.GetEnumerator() => GetEnumerator();
    }

    public class ConfigDefinition
    {
        public string Section { get; }
        public string Key { get; }

        /// <summary>
        /// Unlike BepInEx, which throws when a section or key holds characters such as = or
        /// brackets, this stub checks neither.
        /// </summary>
        public ConfigDefinition(string section, string key)
        {
            Section = section;
            Key = key;
        }
    }

    public class ConfigDescription
    {
        public string Description { get; }
        public AcceptableValueBase AcceptableValues { get; }
        public object[] Tags { get; }

        public ConfigDescription(string description, AcceptableValueBase acceptableValues = null, params object[] tags)
        {
            Description = description;
            AcceptableValues = acceptableValues;
            Tags = tags;
        }
    }

    public abstract class AcceptableValueBase
    {
    }

    public abstract class ConfigEntryBase
    {
        public ConfigDefinition Definition { get; }
        public ConfigDescription Description { get; }
        public object DefaultValue { get; }
        public Type SettingType { get; }
        public abstract object BoxedValue { get; set; }

        protected ConfigEntryBase(ConfigDefinition definition, Type settingType, object defaultValue, ConfigDescription description)
        {
            Definition = definition;
            SettingType = settingType;
            DefaultValue = defaultValue;
            Description = description;
        }
    }

    public class ConfigEntry<T> : ConfigEntryBase
    {
        /// <summary>
        /// Unlike BepInEx, setting Value here raises no SettingChanged event, does not clamp to the
        /// description's AcceptableValues and does not save the file.
        /// </summary>
        public T Value { get; set; }

        public override object BoxedValue
        {
            get => Value;
            set => Value = (T)value;
        }

        internal ConfigEntry(ConfigDefinition definition, T defaultValue, ConfigDescription description)
            : base(definition, typeof(T), defaultValue, description)
        {
            Value = defaultValue;
        }
    }
}
