using System.Collections.Generic;
using CalbeVio.ExpansionFiles;
using UnityEngine;
using Xunit;

namespace Game.Tests
{
    public class ExpansionFilesTests
    {
        private readonly List<string> Errors = new List<string>();

        private ExpansionFilesHandler ExpansionFiles()
        {
            EngineDriver.RegisterScene("Next", () => new GameObject("next"));
            var settings = new ExpansionFilesSettings("Next", "LICENCE_KEY", Errors.Add, null, "Error loading asset bundle!");
            settings.Init();
            return settings.GetExpansionFiles();
        }

        [Fact]
        public void OffAndroidThereAreNoExpansionFilesAndTheNextSceneLoads()
        {
            TestEngine.Reset();

            ExpansionFiles().DoWorkInOnGUI();
            EngineDriver.Step();

            Assert.Equal("Next", Application.loadedLevelName);
            Assert.Empty(Errors);
        }

        [Fact]
        public void OnAndroidTheRefusedDownloadIsReportedOnceAndTheGameGoesNoFurther()
        {
            TestEngine.Reset(RuntimePlatform.Android);
            ExpansionFilesHandler expansionFiles = ExpansionFiles();

            expansionFiles.DoWorkInOnGUI();
            EngineDriver.Step();
            expansionFiles.DoWorkInOnGUI();
            EngineDriver.Step();

            Assert.Equal(new[] { "Error loading asset bundle!" }, Errors);
            Assert.NotEqual("Next", Application.loadedLevelName);
        }
    }
}
