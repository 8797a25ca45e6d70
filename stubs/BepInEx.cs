// Stand-in for the BepInEx plug-in loader: the plug-in attribute, the plug-in base class and its logger.
using System;
using System.Reflection;

namespace BepInEx
{
    public class BepInPlugin(string GUID, string Name, string Version) : Attribute
    {
        public string GUID { get; } = GUID;
        public string Name { get; } = Name;
    }

    public class PluginInfo { public string Location; }

    public class BaseUnityPlugin : UnityEngine.MonoBehaviour
    {
        public PluginInfo Info => new() { Location = GetType().Assembly.Location };
        public Logging.ManualLogSource Logger { get; }
        protected BaseUnityPlugin() => Logger = new(GetType().GetCustomAttribute<BepInPlugin>().Name);
    }
}

namespace BepInEx.Logging
{
    public class ManualLogSource(string sourceName)
    {
        /// <summary>
        /// Prints straight to the console in this stub, whereas BepInEx passes each entry to its
        /// log listeners.
        /// </summary>
        public void LogInfo(object data) => Console.WriteLine($"[Info   :{sourceName}] {data}");
    }
}
