// Stand-in for the BepInEx plugin loader: a small working replacement that holds the members the
// plugin calls. The host example sets the paths and creates the plugin, as the loader does.
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Threading.Tasks;
using BepInEx.Configuration;
using UnityEngine;

namespace BepInEx
{
    [AttributeUsage(AttributeTargets.Class)]
    public class BepInPlugin : Attribute
    {
        public string GUID { get; }
        public string Name { get; }
        public string Version { get; }

        public BepInPlugin(string GUID, string Name, string Version)
        {
            this.GUID = GUID;
            this.Name = Name;
            this.Version = Version;
        }
    }

    /// <summary>
    /// The loader's folders: <game>/BepInEx/config and <game>/BepInEx/plugins, set by the host.
    /// </summary>
    public static class Paths
    {
        public static string ConfigPath { get; set; }
        public static string PluginPath { get; set; }
    }

    public abstract class BaseUnityPlugin : MonoBehaviour
    {
        private static readonly List<BaseUnityPlugin> Plugins = new();

        internal BepInPlugin Info { get; }

        public ConfigFile Config { get; }

        /// <summary>
        /// Reads the class's BepInPlugin and opens its config file, <ConfigPath>/<GUID>.cfg.
        /// </summary>
        protected BaseUnityPlugin()
        {
            Info = GetType().GetCustomAttribute<BepInPlugin>();
            Config = new ConfigFile(Path.Combine(Paths.ConfigPath, Info.GUID + ".cfg"), true);
            Plugins.Add(this);
        }

        /// <summary>
        /// The plugin that the given assembly holds.
        /// </summary>
        internal static BaseUnityPlugin Of(Assembly assembly) =>
            Plugins.First(plugin => plugin.GetType().Assembly == assembly);
    }

    public static class ThreadingHelper
    {
        public static ISynchronizeInvoke SynchronizingObject { get; } = new ImmediateInvoker();

        /// <summary>
        /// Runs each call at once, on the thread that makes it.
        /// </summary>
        private class ImmediateInvoker : ISynchronizeInvoke
        {
            public bool InvokeRequired => false;

            public IAsyncResult BeginInvoke(Delegate method, object[] args) =>
                Task.FromResult(method.DynamicInvoke(args));

            public object EndInvoke(IAsyncResult result) => ((Task<object>)result).Result;

            public object Invoke(Delegate method, object[] args) => method.DynamicInvoke(args);
        }
    }
}

namespace BepInEx.Logging
{
    public static class Logger
    {
        public static ManualLogSource CreateLogSource(string sourceName) => new(sourceName);
    }

    /// <summary>
    /// Writes each message to the console as one line: [Level:source] message.
    /// </summary>
    public class ManualLogSource
    {
        public string SourceName { get; }

        public ManualLogSource(string sourceName)
        {
            SourceName = sourceName;
        }

        public void LogDebug(object data) => Log("Debug", data);
        public void LogInfo(object data) => Log("Info", data);
        public void LogWarning(object data) => Log("Warning", data);
        public void LogError(object data) => Log("Error", data);

        private void Log(string level, object data) => Console.WriteLine($"[{level}:{SourceName}] {data}");
    }
}
