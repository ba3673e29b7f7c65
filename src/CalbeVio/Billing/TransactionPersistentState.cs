/*
 * Holds one pending purchase: the Unibill receipt, the platform item id and a validation count
 * that starts at 1 and only increases.
 */
using System;


namespace CalbeVio.Billing {
  public class TransactionPersistentState {
    public TransactionPersistentState(string resultFromUnibill, string itemId, int validationCount = 1) {
      ResultFromUnibill = resultFromUnibill;
      ItemId = itemId;
      ValidationCount = validationCount;
    }

    public string ResultFromUnibill { get; protected set; }
    public string ItemId { get; protected set; }
    public int ValidationCount { get; protected set; }

    public void IncreaseValidationCount() {
      ++ValidationCount;
    }

    /// <summary>
    /// Returns false whenever the stored receipt or item id is null.
    /// </summary>
    public bool IsConsideredSame(string resultFromUnibill, string itemId) {
      return ResultFromUnibill != null && ItemId != null &&
        ResultFromUnibill.Equals(resultFromUnibill) && ItemId.Equals(itemId);
    }
  }
}
