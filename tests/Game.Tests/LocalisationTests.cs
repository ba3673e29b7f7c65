using CalbeVio.Localisation;
using UnityEngine;
using Xunit;

namespace Game.Tests
{
    public class LocalisationTests
    {
        [Fact]
        public void LooksUpAndFormatsEnglishTexts()
        {
            TestEngine.Reset();
            new LocalisationSettings(SystemLanguage.English, SystemLanguage.English).Init();
            LocalisationHandler texts = LocalisationHandler.Instance;

            Assert.Equal("Keys: 3 of 5", texts.GetString("_LevelGateKeys", 3, 5));
            Assert.Equal("Test two", texts.GetString("test2"));
            Assert.Equal("Remove\nads", texts.GetString("_MenuAds", "\n"));
        }

        [Fact]
        public void ALanguageWithoutTextsFallsBackToEnglishAndAnUnknownKeyGivesEmpty()
        {
            TestEngine.Reset();
            EngineDriver.SystemLanguage = SystemLanguage.German;
            new LocalisationSettings().Init();
            LocalisationHandler texts = LocalisationHandler.Instance;

            Assert.Equal("Skill found: Sleep", texts.GetString("_SkillFound", texts.GetString("_SkillNameSleep")));
            Assert.Equal("", texts.GetString("_NoSuchKey"));
        }
    }
}
