// Stand-in for the BepInEx mod loader: the plugin attribute and base class, with a logger that writes to the console.
using System;

namespace BepInEx
{
    [AttributeUsage(AttributeTargets.Class)]
    public class BepInPlugin : Attribute
    {
        public BepInPlugin(string guid, string name, string version) { }
    }

    public class BaseUnityPlugin : UnityEngine.MonoBehaviour
    {
        protected LogSource Logger { get; } = new LogSource();
    }

    public class LogSource
    {
        public void LogInfo(object data) => Console.WriteLine("[Info] " + data);

        public void LogError(object data) => Console.WriteLine("[Error] " + data);
    }
}
