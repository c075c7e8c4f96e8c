// Stand-in for BepInEx 5 (the plug-in loader): the plug-in base class and the attributes it reads.
using System;
using UnityEngine;

namespace BepInEx
{
    /// <summary>
    /// Empty in this stub, unlike BepInEx, whose base class gives each plug-in its Logger, Config
    /// and Info.
    /// </summary>
    public abstract class BaseUnityPlugin : MonoBehaviour
    {
    }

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

    [AttributeUsage(AttributeTargets.Class, AllowMultiple = true)]
    public class BepInDependency : Attribute
    {
        public enum DependencyFlags
        {
            HardDependency = 1,
            SoftDependency = 2
        }

        public string DependencyGUID { get; }
        public DependencyFlags Flags { get; }

        public BepInDependency(string DependencyGUID, DependencyFlags Flags = DependencyFlags.HardDependency)
        {
            this.DependencyGUID = DependencyGUID;
            this.Flags = Flags;
        }
    }
}

namespace BepInEx.Bootstrap
{
    // Only imported by the mod
    internal static class BootstrapNamespace
    {
    }
}

namespace BepInEx.Configuration
{
    // Only imported by the mod
    internal static class ConfigurationNamespace
    {
    }
}
