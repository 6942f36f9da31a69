// Test helpers: the engine stand-in's data folder for this run, and pumping frames until a
// condition holds.
using System;
using System.IO;
using System.Runtime.CompilerServices;
using System.Threading;
using UnityEngine;

[assembly: Xunit.CollectionBehavior(DisableTestParallelization = true)]

namespace Tests
{
    public static class Engine
    {
        [ModuleInitializer]
        internal static void UseTemporaryDataFolder()
        {
            string root = Path.Combine(Path.GetTempPath(), "nfl-tests-" + Environment.ProcessId);
            Directory.CreateDirectory(root);
            Environment.SetEnvironmentVariable("UNITY_STANDIN_DATA", root);
        }

        /// <summary>Pumps frames of deltaTime until the condition holds; false after timeoutSeconds of real time.</summary>
        public static bool PumpUntil(Func<bool> condition, float deltaTime = 1f / 60f, double timeoutSeconds = 10)
        {
            DateTime end = DateTime.UtcNow.AddSeconds(timeoutSeconds);
            while (!condition())
            {
                if (DateTime.UtcNow > end) return false;
                FramePump.Tick(deltaTime);
                Thread.Sleep(1);
            }
            return true;
        }

        /// <summary>Pumps frames until the given engine seconds have passed.</summary>
        public static void PumpFor(float seconds, float deltaTime = 0.1f)
        {
            for (float t = 0f; t < seconds; t += deltaTime)
            {
                FramePump.Tick(deltaTime);
                Thread.Sleep(1);
            }
        }
    }
}
