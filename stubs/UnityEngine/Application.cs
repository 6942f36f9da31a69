// Stand-in for UnityEngine.Application. The folders it hands out sit under the directory named by
// the UNITY_STANDIN_DATA environment variable (a temporary folder when it is not set).
using System;
using System.IO;

namespace UnityEngine
{
    public static class Application
    {
        internal static string DataRoot
        {
            get
            {
                string root = Environment.GetEnvironmentVariable("UNITY_STANDIN_DATA");
                if (string.IsNullOrEmpty(root)) root = Path.Combine(Path.GetTempPath(), "unity-standin");
                return root;
            }
        }
    }
}
