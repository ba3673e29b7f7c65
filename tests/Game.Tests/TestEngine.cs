using System;
using System.IO;
using UnityEngine;

namespace Game.Tests
{
    /// <summary>A fresh engine for each test: nothing left from the last, its own persistentDataPath.</summary>
    public static class TestEngine
    {
        private static string lastPath;

        public static string Reset(RuntimePlatform platform = RuntimePlatform.WindowsPlayer)
        {
            EngineDriver.Reset();
            if (lastPath != null && Directory.Exists(lastPath))
            {
                Directory.Delete(lastPath, true);
            }
            string path = Path.Combine(Path.GetTempPath(), "game-tests", Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(path);
            EngineDriver.PersistentDataPath = path;
            EngineDriver.Platform = platform;
            return lastPath = path;
        }
    }
}
