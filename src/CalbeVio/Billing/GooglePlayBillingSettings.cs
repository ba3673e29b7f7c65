using System.Collections.Generic;

namespace CalbeVio.Billing
{
    /// <summary>
    /// Billing settings for this store: the app's public key, which the store's purchase
    /// signatures are checked with, and the item mapping, passed to the base unchanged.
    /// </summary>
    public class GooglePlayBillingSettings : PlatformBillingSettingsBase
    {
        public GooglePlayBillingSettings(string publicKey, Dictionary<string, string> itemMapping)
            : base(itemMapping)
        {
            PublicKey = publicKey;
        }

        public string PublicKey { get; private set; }
    }
}
