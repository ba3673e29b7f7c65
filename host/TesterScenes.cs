using System;
using System.Collections.Generic;
using CalbeVio.Tests;
using UnityEngine;

namespace Host
{
	public static partial class Scenes
	{
		/// <summary>
		/// The tester scenes of CalbeVio.Tests: each holds its tester on one object (they draw with
		/// OnGUI and look nothing up). The scenes the testers load by name, then those no code loads,
		/// named after their tester; AllTesterLoader starts the chain and keeps itself into AllMainTest.
		/// </summary>
		public static readonly Dictionary<string, Type> Testers = new Dictionary<string, Type> {
			{ "AllMainTest", typeof(AllTesterMain) },
			{ "AllMainReloadSceneTest", typeof(AllTesterMainReload) },
			{ "LocalisationTest", typeof(LocalisationTester) },
			{ "RatingTest", typeof(RatingTester) },
			{ "VideoTest", typeof(VideoTester) },
			{ "BillingTest", typeof(BillingTester) },
			{ "NetworkTest", typeof(NetworkTester) },
			{ "InterstitialTest", typeof(InterstitialTester) },
			{ "SurveyTest", typeof(SurveyTester) },
			{ "SocialTest", typeof(SocialTester) },
			{ "AnalyticsTest", typeof(AnalyticsTester) },
			{ "OfferwallTest", typeof(OfferwallTester) },
			{ "PersistenceTest", typeof(PersistenceTester) },
			{ "MultiplayerTest", typeof(MultiplayerTester) },
			{ "TextTest", typeof(TextTester) },
			{ "AllTesterLoader", typeof(AllTesterLoader) },
			{ "ExpansionFilesTester", typeof(ExpansionFilesTester) },
			{ "BannerTester", typeof(BannerTester) },
		};

		static partial void RegisterTesters()
		{
			foreach (KeyValuePair<string, Type> scene in Testers)
			{
				Type tester = scene.Value;
				EngineDriver.RegisterScene(scene.Key, () => Build.Object(tester.Name, null, tester));
			}
		}
	}
}
