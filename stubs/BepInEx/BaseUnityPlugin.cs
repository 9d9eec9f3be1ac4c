// Stand-in for BepInEx, the plug-in loader: the plug-in attributes, the base class that gives a
// plug-in its logger and info, and the config folder. It loads nothing; a host adds the plug-in.
using System;
using System.IO;
using BepInEx.Logging;
using UnityEngine;

namespace BepInEx
{
    [AttributeUsage(AttributeTargets.Class)]
    public class BepInPlugin : Attribute
    {
        public BepInPlugin(string GUID, string Name, string Version)
        {
            this.Name = Name;
        }

        public string Name { get; }
    }

    [AttributeUsage(AttributeTargets.Class, AllowMultiple = true)]
    public class BepInDependency : Attribute
    {
        public BepInDependency(string DependencyGUID)
        {
        }
    }

    public class PluginInfo
    {
    }

    public abstract class BaseUnityPlugin : MonoBehaviour
    {
        protected BaseUnityPlugin()
        {
            var metadata = (BepInPlugin)Attribute.GetCustomAttribute(GetType(), typeof(BepInPlugin));
            Logger = new ManualLogSource(metadata.Name);
        }

        public PluginInfo Info { get; } = new();

        protected ManualLogSource Logger { get; }
    }

    public static class Paths
    {
        /// <summary>
        /// BepInEx/config under the game's folder, here the folder the host runs from.
        /// </summary>
        public static string ConfigPath => Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "BepInEx", "config");
    }
}
