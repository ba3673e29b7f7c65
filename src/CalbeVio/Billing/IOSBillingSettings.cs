using System.Collections.Generic;

namespace CalbeVio.Billing
{
    /// <summary>
    /// Billing settings for this store: the app's SKU (its bundle identifier) and the item
    /// mapping, passed to the base unchanged.
    /// </summary>
    public class IOSBillingSettings : PlatformBillingSettingsBase
    {
        public IOSBillingSettings(string sku, Dictionary<string, string> itemMapping)
            : base(itemMapping)
        {
            Sku = sku;
        }

        public string Sku { get; private set; }
    }
}
