// Stand-in for Unity's Application and NetworkReachability: quitting, the persistent-data folder and reachability, all host-settable.
using System;
using System.IO;
using System.Reflection;

namespace UnityEngine
{
    public enum NetworkReachability
    {
        NotReachable,
        ReachableViaLocalAreaNetwork,
    }

    public static class Application
    {
        private static string dataPath;

        // The folder the host sets (created when asked for, as Unity's always exists).
        public static string persistentDataPath
        {
            get
            {
                if (dataPath == null) dataPath = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData), "UnityStandIn");
                Directory.CreateDirectory(dataPath);
                return dataPath;
            }
            set { dataPath = value; }
        }

        // The product name of the program's build (the entry assembly's Product, as Unity's comes from the player settings).
        public static string productName
        {
            get
            {
                Assembly entry = Assembly.GetEntryAssembly();
                if (entry == null) return "";
                AssemblyProductAttribute product = entry.GetCustomAttribute<AssemblyProductAttribute>();
                return product != null ? product.Product : entry.GetName().Name;
            }
        }

        public static NetworkReachability internetReachability { get; set; } = NetworkReachability.ReachableViaLocalAreaNetwork;

        // The host stops (Engine.QuitRequested).
        public static void Quit()
        {
            Engine.QuitRequested = true;
        }
    }
}
