using System.Collections.Generic;
using Backend;
using CalbeVio.Billing;
using CalbeVio.Network;
using Unibill;
using UnityEngine;
using Xunit;

namespace Game.Tests
{
    public class BillingTests
    {
        private static readonly ApplicationConfiguration App = new ApplicationConfiguration("spitrun", "APP_KEY", "APP_SECRET");
        private const string Stars = "ID1";
        private const string StarsOnGooglePlay = "com.example.starsbarrel";
        private const string Gem = "levelgem";

        private readonly List<string> Log = new List<string>();
        private List<List<string>> Persisted;

        private static string Receipt(string orderId)
        {
            return "{\"json\":\"{\\\"orderId\\\":\\\"" + orderId + "\\\",\\\"purchaseState\\\":0}\",\"signature\":\"S\"}";
        }

        private BillingSettings Billing(int maxTries = 100, int intervalSeconds = 0, List<List<string>> injected = null, bool verify = true)
        {
            var network = new NetworkSettings(App, null, Servers.Own, Protocols.Https);
            network.Init();
            var items = new List<ItemDefinition> {
                new ItemDefinition { Identifier = Stars, Type = ItemType.Consumable, FallbackTitle = "T1", FallbackDescription = "D1", FallbackPrice = "P1", DeveloperSecret = "S1" },
                new ItemDefinition { Identifier = Gem, Type = ItemType.NonConsumable, FallbackTitle = "T2", FallbackDescription = "D2", FallbackPrice = "P2", DeveloperSecret = "S2" } };
            var settings = new BillingSettings(items, network.GetNetwork(), null, true, true, () => maxTries, () => intervalSeconds, () => verify,
                new GooglePlayBillingSettings("KEY", new Dictionary<string, string> { { Stars, StarsOnGooglePlay } }),
                new AmazonBillingSettings(new Dictionary<string, string>()), new IOSBillingSettings("com.example", new Dictionary<string, string>()),
                ok => Log.Add("initialized " + ok), item => Log.Add("succeeded " + item.Identifier), (item, code) => Log.Add("cracked " + item.Identifier + " " + code),
                item => Log.Add("cancelled " + item.Identifier), item => Log.Add("failed " + item.Identifier), item => Log.Add("refunded " + item.Identifier),
                ok => Log.Add("restored " + ok), (item, message, first) => Log.Add("error " + item.Identifier + " " + first), state => Persisted = state);
            if (injected != null) settings.GetBilling().InjectPersistentState(injected);
            settings.Init();
            return settings;
        }

        [Fact]
        public void StoreListsTheMappedItemsWithFallbackTextsAndEveryPurchaseFailsUnpaid()
        {
            TestEngine.Reset(RuntimePlatform.Android);
            BillingHandler billing = Billing().GetBilling();

            billing.Buy(Stars);
            billing.Buy(Gem);
            billing.Restore();

            Item stars = Assert.Single(billing.GetConsumables());
            Assert.Equal(new[] { StarsOnGooglePlay, "T1", "D1", "P1" }, new[] { stars.Identifier, stars.Title, stars.Description, stars.Price });
            Assert.Equal(ItemType.NonConsumable, Assert.Single(billing.GetNonConsumables()).Type);
            Assert.True(billing.IsAvailable());
            Assert.Equal(new[] { "initialized True", "failed " + StarsOnGooglePlay, "failed " + Gem, "restored True" }, Log);
        }

        [Fact]
        public void VerifiedConsumableIsDeliveredOnceAndAnUnverifiedOneCountsAsCracked()
        {
            TestEngine.Reset();
            BackendServer.Register(App);
            BackendServer.SetVerificationResult("order1", "OK");
            Billing();

            Unibiller.CompletePurchaseForTest(Stars, Receipt("order1"));
            EngineDriver.RunFrames(5);
            Unibiller.CompletePurchaseForTest(Stars, Receipt("order1"));
            EngineDriver.RunFrames(5);
            Unibiller.CompletePurchaseForTest(Gem, Receipt("order2"));
            EngineDriver.RunFrames(5);

            Assert.Equal(new[] { "initialized True", "succeeded " + Stars, "cracked " + Gem + " NOT_VERIFIED" }, Log);
            Assert.Equal(new List<string> { "order1" }, Persisted[0]);
            Assert.Empty(Persisted[1]);
        }

        [Fact]
        public void WithVerificationOffTheReceiptIsDeliveredAtOnceAndNoLongerPending()
        {
            TestEngine.Reset();
            Billing(verify: false);

            Unibiller.CompletePurchaseForTest(Gem, Receipt("order1"));

            Assert.Equal(new[] { "initialized True", "succeeded " + Gem }, Log);
            Assert.Empty(Persisted[1]);
        }

        [Fact]
        public void UnverifiableReceiptStaysPendingIsRetriedEachIntervalAndDroppedAfterTheMaximumTries()
        {
            TestEngine.Reset();
            Billing(maxTries: 3, intervalSeconds: 10);

            Unibiller.CompletePurchaseForTest(Stars, Receipt("order1"));
            EngineDriver.RunFrames(5);
            Assert.Equal(new List<string> { Receipt("order1") }, Persisted[1]);
            Assert.Equal(new List<string> { "1" }, Persisted[3]);

            BillingHandler.Instance.InvokePendingTransactions();
            EngineDriver.RunFrames(5);
            EngineDriver.RunSeconds(10.5f);
            Assert.Equal(new List<string> { "3" }, Persisted[3]);
            EngineDriver.RunSeconds(21f);

            Assert.Equal(new[] { "initialized True", "error " + Stars + " True", "error " + Stars + " False", "error " + Stars + " False" }, Log);
        }

        [Fact]
        public void InjectedStateIsVerifiedWhenTheStoreIsReadyAndPaidOutOrdersAreNotPaidAgain()
        {
            TestEngine.Reset();
            BackendServer.Register(App);
            BackendServer.SetVerificationResult("order1", "OK");
            BackendServer.SetVerificationResult("order2", "OK");
            var saved = new List<List<string>> {
                new List<string> { "order1" }, new List<string> { Receipt("order2") }, new List<string> { Stars }, new List<string> { "4" } };

            Billing(injected: saved);
            EngineDriver.RunFrames(5);
            Unibiller.CompletePurchaseForTest(Stars, Receipt("order1"));
            EngineDriver.RunFrames(5);

            Assert.Equal(new[] { "initialized True", "succeeded " + Stars }, Log);
            Assert.Equal(new List<string> { "order1", "order2" }, Persisted[0]);
            Assert.Empty(Persisted[2]);
        }
    }
}
