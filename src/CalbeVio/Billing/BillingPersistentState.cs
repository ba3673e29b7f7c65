using System;
using System.Collections.Generic;


namespace CalbeVio.Billing {
  /// <summary>
  /// Purchases waiting for verification, with their try counts, and the transaction ids of
  /// consumables already paid out. The state is four lists: paid-out transaction ids, pending
  /// receipts, their item ids and their try counts.
  /// </summary>
  public class BillingPersistentState {
    private List<string> PaidOutConsumables = new List<string>();
    private List<TransactionPersistentState> PendingTransactions = new List<TransactionPersistentState>();

    public BillingPersistentState(int maxValidationTries) {
      MaxValidationTries = maxValidationTries;
    }

    public int MaxValidationTries { get; set; }

    /// <summary>
    /// A receipt already pending keeps its entry and try count.
    /// </summary>
    public void StoreAsPending(string resultFromUnibill, string itemId) {
      if (!PendingTransactions.Exists(t => t.IsConsideredSame(resultFromUnibill, itemId))) {
        PendingTransactions.Add(new TransactionPersistentState(resultFromUnibill, itemId));
      }
    }

    public void RemoveAsPending(string resultFromUnibill, string itemId) {
      PendingTransactions.RemoveAll(t => t.IsConsideredSame(resultFromUnibill, itemId));
    }

    public void IncreaseValidationCount(string resultFromUnibill, string itemId) {
      foreach (TransactionPersistentState transaction in PendingTransactions) {
        if (transaction.IsConsideredSame(resultFromUnibill, itemId)) {
          transaction.IncreaseValidationCount();
        }
      }
    }

    /// <summary>
    /// An entry tried MaxValidationTries times is dropped.
    /// </summary>
    public void RemovePendingTransactionsAfterSomeTries() {
      PendingTransactions.RemoveAll(t => t.ValidationCount >= MaxValidationTries);
    }

    public List<TransactionPersistentState> GetPendingTransactionsAsFullCopy() {
      return PendingTransactions.ConvertAll(t => new TransactionPersistentState(t.ResultFromUnibill, t.ItemId, t.ValidationCount));
    }

    public bool IsConsumableAlreadyPaidOut(string transactionId) {
      return PaidOutConsumables.Contains(transactionId);
    }

    public void ConsumableWasPaidOut(string transactionId) {
      if (!PaidOutConsumables.Contains(transactionId)) {
        PaidOutConsumables.Add(transactionId);
      }
    }

    /// <summary>
    /// Adds the entries of a saved state to those held; a null state adds nothing.
    /// </summary>
    public void injectState(List<List<string>> state) {
      if (state == null) {
        return;
      }
      foreach (string transactionId in state[0]) {
        ConsumableWasPaidOut(transactionId);
      }
      for (int i = 0; i < state[1].Count; i++) {
        if (!PendingTransactions.Exists(t => t.IsConsideredSame(state[1][i], state[2][i]))) {
          PendingTransactions.Add(new TransactionPersistentState(state[1][i], state[2][i], Convert.ToInt32(state[3][i])));
        }
      }
    }

    public void ExtractState(out List<List<string>> state) {
      state = new List<List<string>>() {
        new List<string>(PaidOutConsumables),
        PendingTransactions.ConvertAll(t => t.ResultFromUnibill),
        PendingTransactions.ConvertAll(t => t.ItemId),
        PendingTransactions.ConvertAll(t => "" + t.ValidationCount)
      };
    }
  }
}
