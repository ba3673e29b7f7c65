using System;
using System.IO;
using UnityEngine;

namespace Game.Tests
{
    /// <summary>A fresh engine for each test: nothing left from the last, its own persistentDataPath (or the last one's saves, for a program started again).</summary>
    public static class TestEngine
    {
        private static string lastPath;

        public static string Reset(RuntimePlatform platform = RuntimePlatform.WindowsPlayer, bool keepSaves = false)
        {
            EngineDriver.Reset();
            if (!keepSaves)
            {
                if (lastPath != null && Directory.Exists(lastPath))
                {
                    Directory.Delete(lastPath, true);
                }
                lastPath = Path.Combine(Path.GetTempPath(), "game-tests", Guid.NewGuid().ToString("N"));
                Directory.CreateDirectory(lastPath);
            }
            EngineDriver.PersistentDataPath = lastPath;
            EngineDriver.Platform = platform;
            return lastPath;
        }
    }
}
