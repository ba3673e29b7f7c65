/*
 * Wraps the Unibill purchasing library for a Unity app and reports every outcome through callbacks
 * on the registered settings and optional analytics events. RegisterSettings attaches Unibill's
 * event handlers, builds its JSON config and product list, and initialises it once. A completed
 * purchase is first stored as pending and handed to the host for saving. Its receipt is then
 * parsed for the Google Play order id and verified through the settings' network handler, after
 * which the pending entry is removed. Pending entries injected by the host are replayed once the
 * biller is ready, and the replays repeat on a coroutine while the settings give a positive
 * interval.
 */
using CalbeVio.Network.Request;
using CalbeVio.Singleton;
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using Uniject;
using Uniject.Impl;
using Unibill;
using Unibill.Impl;


namespace CalbeVio.Billing {
  using CalbeVio.Logging;

  public class BillingHandler : Singleton<BillingHandler> {
    /// <summary>
    /// When true, purchases are stored as pending and saved but never verified, so they stay
    /// pending until a replay runs with this flag cleared.
    /// </summary>
    public bool JustTestingDoNotUseSimulateVerifyNoResult = false;
    /// <summary>
    /// Passed as the last argument of every verification request.
    /// </summary>
    public bool JustTestingDoNotUseSandbox = false;

    private const string VERIFICATION_RESULT_OK = "OK";
    private const string VERIFICATION_RESULT_APPLE_SERVER_NOT_AVAILABLE = "21005";

    /// <summary>
    /// Guards RegisterSettings so Unibill handlers are attached and Initialise is called only on
    /// the first registration.
    /// </summary>
    private bool Initialized;
    private bool BillerReady;
    /// <summary>
    /// Set when injected state arrives before the biller is ready; HandleBillerReady then replays
    /// pending transactions once and clears it.
    /// </summary>
    private bool InvokePendingOnReady;

    protected BillingSettings Settings;
    protected BillingPersistentState PersistentState;

    public BillingHandler() {
      Initialized = false;
      BillerReady = false;
      InvokePendingOnReady = false;
      // Created here so the persistent state exists before RegisterSettings copies
      // MaxValidationTries into it.
      PersistentState = new BillingPersistentState(100);
    }

    /// <summary>
    /// If Settings is already set when Unity calls Start, it is registered here; otherwise
    /// RegisterSettings must run before Buy, Restore or the item lists, which all dereference
    /// Settings.
    /// </summary>
    void Start() {
      InitOnStart();
      if (Settings != null) {
        RegisterSettings(Settings);
      }
    }

    protected void InitOnStart() {
      if (Logging.IsDebugging) Logging.Info(this, "InitOnStart");
    }

    protected string GetPlatformItemIdentifier(string globalItemIdentifier) {
      return Settings.GetPlatformItemIdentifier(globalItemIdentifier);
    }

    /// <summary>
    /// Doubled braces are literal braces under string.Format. The {3} slot is inserted without
    /// quotes, so it must be a JSON boolean literal. Items and currencies stay empty because
    /// products are passed separately to Unibiller.Initialise.
    /// </summary>
    private const string  Config = "{{ \"iOSSKU\": \"{0}\", \"androidBillingPlatform\": \"{1}\",\"GooglePlayPublicKey\": \"{2}\",\"useAmazonSandbox\": {3},\"UseWP8MockingFramework\": false,\"useHostedConfig\": false,\"hostedConfigUrl\": null,\"UseWin8_1Sandbox\": true,\"purchasableItems\": {{}},\"currencies\": {{}}}}";

    private string GetAndroidBiller() {
      return BillingPlatform.GooglePlay.ToString();
    }

    /// <summary>
    /// Later calls replace Settings and the try limit, but handlers and products stay from the
    /// first call; the lambdas read the Settings field when an event fires, so they use the newest
    /// settings.
    /// </summary>
    public void RegisterSettings(BillingSettings settings) {
      if (Logging.IsDebugging) Logging.Info(this, "RegisterSettings");
      Settings = settings;
      PersistentState.MaxValidationTries = Settings.MaxValidationTries();
      if (!Initialized) {
        if (Logging.IsDebugging) {
          UnityLogger.DO_LOG = true;
        }
        Unibiller.onBillerReady += (UnibillState state) => {
          HandleBillerReady(state);
        };
        Unibiller.onPurchaseCompleteEvent += (PurchaseEvent completionInfo) => {
          HandleSuccessFromUnibill(FromPurchasableItem(completionInfo.PurchasedItem), completionInfo.Receipt, true);
        };
        Unibiller.onPurchaseFailed += (PurchaseFailedEvent failure) => {
          if (Logging.IsDebugging) Logging.Log(this, "onPurchaseFailed: " + failure.Reason);
          // Only a user cancel is reported as cancelled; every other failure reason is reported as
          // failed.
          if (failure.Reason == PurchaseFailureReason.UserCancelled) {
            Settings.InvokePurchaseCancelled(FromPurchasableItem(failure.PurchasedItem));
          }
          else {
            Settings.InvokePurchaseFailed(FromPurchasableItem(failure.PurchasedItem));
          }
        };
        Unibiller.onPurchaseRefunded += (PurchasableItem item) => {
          Settings.InvokePurchaseRefunded(FromPurchasableItem(item));
        };
        Unibiller.onTransactionsRestored += (bool success) => {
          Settings.InvokeTransactionsRestored(success);
        };
        // For example, with no iOS settings the SKU slot becomes empty, giving "iOSSKU": "".
        MyDummyLoader.Config = string.Format(Config, new object[] {
          Settings.IOSSettings != null ? Settings.IOSSettings.Sku : String.Empty,
          GetAndroidBiller(),
          Settings.GooglePlaySettings != null ? Settings.GooglePlaySettings.PublicKey : String.Empty,
          "false"
        });
        // Unibill gets platform identifiers, mapped from each definition's global identifier.
        List<ProductDefinition> definitions = new List<ProductDefinition>();
        foreach (ItemDefinition item in Settings.ItemDefinitions) {
          definitions.Add(new ProductDefinition(GetPlatformItemIdentifier(item.Identifier), ToPurchaseType(item.Type)));
        }
        Unibiller.Initialise(definitions);
        Initialized = true;
      }
    }

    /// <summary>
    /// Any ItemType other than Consumable maps to NonConsumable, and ToItemType maps back the same
    /// way.
    /// </summary>
    private PurchaseType ToPurchaseType(ItemType itemType) {
      if (itemType.Equals(ItemType.Consumable)) {
        return PurchaseType.Consumable;
      }
      return PurchaseType.NonConsumable;
    }

    private ItemType ToItemType(PurchaseType purchaseType) {
      if (purchaseType == PurchaseType.Consumable) {
        return ItemType.Consumable;
      }
      return ItemType.NonConsumable;
    }

    /// <summary>
    /// Keeps Unibill's platform id as the Item identifier. Empty title, description or price are
    /// filled from the item definition found via the global id, and that dictionary lookup throws
    /// if no definition exists.
    /// </summary>
    private Item FromPurchasableItem(PurchasableItem item) {      
      string title = item.localizedTitle;
      // A parenthesized suffix in the title gets removed
      if (!string.IsNullOrEmpty(title)) {
        int idxHooksOpen = title.IndexOf("(");
        int idxHooksClose = title.IndexOf(")");
        // Everything from the first "(" on is cut, so "Gold Pack (My Game)" becomes "Gold Pack "
        // with its trailing space. A title where ")" comes before "(" is kept whole.
        if (idxHooksOpen != -1 && idxHooksClose != -1 && idxHooksOpen < idxHooksClose) {
          title = title.Substring(0, idxHooksOpen);
        }
      }
      string description = item.localizedDescription;
      string price = item.localizedPriceString;
      if (string.IsNullOrEmpty(title)) {
        title = Settings.ItemDefinitionsDictionary[Settings.GetGlobalItemIdentifier(item.Id)].FallbackTitle;
      }
      if (string.IsNullOrEmpty(description)) {
        description = Settings.ItemDefinitionsDictionary[Settings.GetGlobalItemIdentifier(item.Id)].FallbackDescription;
      }
      if (string.IsNullOrEmpty(price)) {
        price = Settings.ItemDefinitionsDictionary[Settings.GetGlobalItemIdentifier(item.Id)].FallbackPrice;
      }
      return new Item(item.Id, ToItemType(item.PurchaseType), title, description, price);
    }

    /// <summary>
    /// The receipt is sent for verification, and receiptToMemorize is the key of the pending entry.
    /// A response error returns early and keeps the entry pending for a later replay. With a
    /// matching transaction id, the entry counts as verified if the result is in the success list
    /// and as possibly cracked otherwise, and a mismatched id is reported as an error. In these
    /// last cases the entry is removed and the state saved.
    /// </summary>
    private void Verify(Item item, string receipt, string receiptToMemorize, string transactionId, BillingSystems billingSystem, string[] resultsConsideredAsSuccess, bool isFirstHandling) {
      Settings.NetworkHandler.ExecuteIAPVerificationRequest(response => {
        if (response.HasError()) {
          Settings.InvokePurchaseError(item, response.Error.Code + " / " + response.Error.Message, isFirstHandling);
          LogIAPVerificationProblem(transactionId, item, response.Error.Code + " / " + response.Error.Message);
          return;
        }
        else if (transactionId.Equals(response.TransactionId)) {
          bool wasSuccess = false;
          foreach (string result in resultsConsideredAsSuccess) {
            if (result.Equals(response.VerificationResult)) {
              InvokePurchaseAndVerificationSucceeded(item, transactionId);
              wasSuccess = true;
              break;
            }
          }
          if (!wasSuccess) {
            Settings.InvokePurchaseSucceededButPotentiallyCracked(item, response.VerificationResult);
            // Also clears Unibill's locally recorded transactions after a rejected result.
            Unibiller.clearTransactions();
            LogIAPCracked(transactionId, item, response.VerificationResult);
          }
        }
        else {
          Settings.InvokePurchaseError(item, "Mismatch with transactions", isFirstHandling);
          LogIAPVerificationProblem(transactionId, item, "Mismatch with transactions: " + transactionId + " / " + response.TransactionId);
        }
        PersistentState.RemoveAsPending(receiptToMemorize, item.Identifier);
        SavePersistentState();
      }, billingSystem, transactionId, receipt, JustTestingDoNotUseSandbox);
    }

    private void HandleIOS(Item item, string receipt, bool isFirstHandling) {
    }

    private void HandleAmazon(Item item, string receipt, bool isFirstHandling) {
    }

    /// <summary>
    /// If the outer decode yields null, the inner decode gets an empty string. If the inner decode
    /// yields null, the id stays "unknown", and a receipt without orderId gives an empty id.
    /// </summary>
    private void HandleGooglePlay(Item item, string receipt, bool isFirstHandling) {
      // The receipt is json whose "json" field holds another json with the "orderId"
      string transactionId = "unknown";
      try {
        Dictionary<string, object> data = (Dictionary<string, object>)Unibill.Impl.MiniJSON.jsonDecode(receipt);
        string jsonReceipt = string.Empty;
        if (data != null) jsonReceipt = data.getString("json", string.Empty);
        Dictionary<string, object> jsonReceiptJson = (Dictionary<string, object>)Unibill.Impl.MiniJSON.jsonDecode(jsonReceipt);
        if (jsonReceiptJson != null) transactionId = jsonReceiptJson.getString("orderId", string.Empty);
        if (Logging.IsDebugging) Logging.Log(this, "HandleGooglePlay: " + item.Identifier + "/" + transactionId);
        if (!Settings.DoVerification()) {
          // With verification off, delivery happens straight away, and the entry stored as pending
          // is removed as after a verification.
          InvokePurchaseAndVerificationSucceeded(item, transactionId);
          PersistentState.RemoveAsPending(receipt, item.Identifier);
          SavePersistentState();
          return;
        }
        Verify(item, receipt, receipt, transactionId, BillingSystems.GooglePlay, new string[] { VERIFICATION_RESULT_OK }, isFirstHandling);
      }
      catch(Exception e) {
        Settings.InvokePurchaseError(item, e.Message, isFirstHandling);
        LogIAPVerificationProblem(transactionId, item, e.Message);
      }
    }

    /// <summary>
    /// Used for live completions (isFirstHandling true) and for replays (false). Storing before
    /// verification leaves the receipt for InvokePendingTransactions if the app stops or no
    /// response comes. Every receipt goes through the Google Play handling.
    /// </summary>
    private void HandleSuccessFromUnibill(Item item, string receipt, bool isFirstHandling) {
      if (Logging.IsDebugging) Logging.Log(this, "HandleSuccessFromUnibill: " + item.Identifier + "/" + receipt);
      PersistentState.StoreAsPending(receipt, item.Identifier);
      SavePersistentState();
      if (JustTestingDoNotUseSimulateVerifyNoResult) {
        return;
      }
      HandleGooglePlay(item, receipt, isFirstHandling);
    }

    private void HandleBillerReady(UnibillState state) {
      BillerReady = true;
      // SUCCESS_WITH_ERRORS also counts as a successful initialisation.
      Settings.InvokeInitialized(state == UnibillState.SUCCESS || UnibillState.SUCCESS_WITH_ERRORS == state);
      if (InvokePendingOnReady) {
        InvokePendingTransactions();
        InvokePendingOnReady = false;
      }
    }

    /// <summary>
    /// Each call converts every Unibill item again and searches linearly by platform identifier,
    /// which is the id stored with pending entries.
    /// </summary>
    private Item GetItem(string localIdentifier) {
      foreach (Item consumable in GetConsumables()) {
        if (consumable.Identifier.Equals(localIdentifier)) {
          return consumable;
        }
      }
      foreach (Item nonConsumable in GetNonConsumables()) {
        if (nonConsumable.Identifier.Equals(localIdentifier)) {
          return nonConsumable;
        }
      }
      return null;
    }

    /// <summary>
    /// Iterates a full copy because handling an entry can remove it from the live state. Entries
    /// whose item is not found are skipped but kept. The validation count rises only while the
    /// network is reachable, so offline replays do not use up tries.
    /// </summary>
    public void InvokePendingTransactions() {
      if (Logging.IsDebugging) Logging.Log(this, "InvokePendingTransactions ");
      PersistentState.RemovePendingTransactionsAfterSomeTries();
      foreach (TransactionPersistentState transaction in PersistentState.GetPendingTransactionsAsFullCopy()) {
        Item item = GetItem(transaction.ItemId);
        if (item != null) {
          if (Settings.NetworkHandler.IsNetworkReachable()) {
            PersistentState.IncreaseValidationCount(transaction.ResultFromUnibill, transaction.ItemId);
          }
          HandleSuccessFromUnibill(item, transaction.ResultFromUnibill, false);
        }
      }
      // Every call, including the one from the coroutine, starts a new coroutine, so each outside
      // call begins its own chain of replays.
      StartCoroutine("InvokePendingTransactionsDelayed");
    }

    /// <summary>
    /// With an interval of 60, waits 60 s and replays, and that replay schedules the next wait;
    /// zero or a negative value ends the chain.
    /// </summary>
    IEnumerator InvokePendingTransactionsDelayed() {
      int seconds = Settings.ValidationIntervalInSeconds();
      if (seconds > 0) {
        if (Logging.IsDebugging) Logging.Log(this, "InvokePendingTransactionsDelayed .. waiting for seconds " + seconds);
        yield return new WaitForSeconds((float)seconds);
        InvokePendingTransactions();
      }
      else {
        if (Logging.IsDebugging) Logging.Log(this, "InvokePendingTransactionsDelayed .. not required again.");
      }
    }

    public List<Item> GetConsumables() {
      List<Item> consumables = new List<Item>();
      foreach (PurchasableItem item in Unibiller.AllConsumablePurchasableItems) {
        Item purchasable = FromPurchasableItem(item);
        consumables.Add(purchasable);
      }
      return consumables;
    }

    public List<Item> GetNonConsumables() {
      List<Item> nonConsumables = new List<Item>();
      foreach (PurchasableItem item in Unibiller.AllNonConsumablePurchasableItems) {
        Item purchasable = FromPurchasableItem(item);
        nonConsumables.Add(purchasable);
      }
      return nonConsumables;
    }

    /// <summary>
    /// Becomes true once onBillerReady has fired, whatever state it reported.
    /// </summary>
    public bool IsAvailable() {
      return BillerReady;
    }

    public void Buy(string globalItemIdentifier) {
      if (Logging.IsDebugging) Logging.Log(this, "Buy: " + globalItemIdentifier + "/" + GetPlatformItemIdentifier(globalItemIdentifier));
      // A non-consumable that Unibill already counts as purchased is reported as succeeded without
      // a store purchase, verification or pending entry.
      if (Settings.SendSuccessWhenBuyingNonConsumableAndAlreadyKnown) {
        string platformItemIdentifier = Settings.GetPlatformItemIdentifier(globalItemIdentifier);
        Item item = FromPurchasableItem(Unibiller.GetPurchasableItemById(platformItemIdentifier));
        if (Unibiller.GetPurchaseCount(platformItemIdentifier) > 0 && item.Type == ItemType.NonConsumable) {
          Settings.InvokePurchaseAndVerificationSucceeded(item);
          return;
        }
      }
      // The dictionary indexer throws for a global identifier without a definition.
      Unibiller.initiatePurchase(GetPlatformItemIdentifier(globalItemIdentifier), Settings.ItemDefinitionsDictionary[globalItemIdentifier].DeveloperSecret);
    }

    public void Restore() {
      if (Logging.IsDebugging) Logging.Log(this, "Restore");
      if (Settings.ClearDatabaseBeforeRestore) {
        if (Logging.IsDebugging) Logging.Log(this, "Restore ... clearing DB");
        Unibiller.clearTransactions();
      }
      Unibiller.restoreTransactions();
    }

    /// <summary>
    /// The debug line lists each inner list's size, e.g. "/3/5". Replays start right away if the
    /// biller is ready, otherwise from HandleBillerReady.
    /// </summary>
    public void InjectPersistentState(List<List<string>> state) {
      if (Logging.IsDebugging) {
        string reportSize = string.Empty;
        if (state != null) {
          foreach (List<string> s in state) {
            reportSize += "/" + s.Count;
          }
        }
        Logging.Log(this, "injectPersistentState " + reportSize);
      }
      PersistentState.injectState(state);
      if (BillerReady) {
        InvokePendingTransactions();
      } else {
        InvokePendingOnReady = true;
      }
    }

    /// <summary>
    /// The host must persist the extracted state itself; this runs after every change to pending
    /// entries or paid-out consumables.
    /// </summary>
    protected void SavePersistentState() {
      List<List<string>> stateToSave;
      PersistentState.ExtractState(out stateToSave);
      Settings.InvokePersistRequested(stateToSave);
    }

    /// <summary>
    /// A consumable whose transaction id is recorded as paid out is skipped before any callback or
    /// analytics. After delivery its id is recorded and saved. Non-consumables are delivered on
    /// every call with no record.
    /// </summary>
    protected void InvokePurchaseAndVerificationSucceeded(Item item, string transactionId) {
      if (item.Type.Equals(ItemType.Consumable) && PersistentState.IsConsumableAlreadyPaidOut(transactionId)) {
        if (Logging.IsDebugging) Logging.Log(this, "InvokePurchaseSucceeded: do not deliver " + item.Identifier + ", as already paid out.");
        return;
      }
      Settings.InvokePurchaseAndVerificationSucceeded(item);
      LogIAPSuccess(transactionId, item);
      if (item.Type.Equals(ItemType.Consumable)) {
        PersistentState.ConsumableWasPaidOut(transactionId);
        SavePersistentState();
      }
    }

    /// <summary>
    /// Analytics is optional; each log helper returns at once when no handler is set.
    /// </summary>
    private void LogIAPSuccess(string transactionId, Item item) {
      if (Settings.AnalyticsHandler == null) return;
      string globalItemIdentifier = Settings.GetGlobalItemIdentifier(item.Identifier);
      Settings.AnalyticsHandler.LogInAppPurchase(transactionId, item.Description, globalItemIdentifier);
      Settings.AnalyticsHandler.LogEvent("iap.succeeded", transactionId, item.Identifier + "/" + globalItemIdentifier, 0);
    }

    private void LogIAPCracked(string transactionId, Item item, string verificationResult) {
      if (Settings.AnalyticsHandler == null) return;
      Settings.AnalyticsHandler.LogEvent("iap.cheat", transactionId, item.Identifier + "/" + verificationResult, 0);
    }

    private void LogIAPVerificationProblem(string transactionId, Item item, string message) {
      if (Settings.AnalyticsHandler == null) return;
      Settings.AnalyticsHandler.LogEvent("iap.verificationError", transactionId, item.Identifier + "/" + message, 0);
    }
  }
}
