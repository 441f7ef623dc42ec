// Stand-in for Unity's SystemInfo and Handheld: a stable device id, and vibrations counted.
using System;
using System.Security.Cryptography;
using System.Text;

namespace UnityEngine
{
    public static class SystemInfo
    {
        private static string deviceId;

        // A hex hash of the machine and user names: the same on every run on this machine.
        public static string deviceUniqueIdentifier
        {
            get
            {
                if (deviceId == null)
                {
                    byte[] hash = SHA1.HashData(Encoding.UTF8.GetBytes(Environment.MachineName + "/" + Environment.UserName));
                    deviceId = Convert.ToHexString(hash).ToLowerInvariant();
                }
                return deviceId;
            }
        }
    }

    public static class Handheld
    {
        // Stand-in only: how many times Vibrate was called.
        public static int VibrateCount { get; set; }

        public static void Vibrate()
        {
            VibrateCount++;
        }
    }
}
