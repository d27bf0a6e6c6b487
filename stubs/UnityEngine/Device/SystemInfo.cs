// Stand-in for Unity's UnityEngine.SystemInfo (not the engine): facts about the machine the process runs on.
using System;
using System.Runtime.InteropServices;
using System.Security.Cryptography;
using System.Text;

namespace UnityEngine
{
    public static class SystemInfo
    {
        private static string _deviceUniqueIdentifier;

        /// <summary>A stable hex id for this machine and user, as Unity hashes a device id.</summary>
        public static string deviceUniqueIdentifier => _deviceUniqueIdentifier ??= Convert.ToHexString(
            SHA1.HashData(Encoding.UTF8.GetBytes(Environment.MachineName + "/" + Environment.UserName))).ToLowerInvariant();

        public static string operatingSystem => RuntimeInformation.OSDescription;
    }
}
