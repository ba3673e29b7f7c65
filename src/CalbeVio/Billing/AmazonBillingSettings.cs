/*
 * Amazon billing settings that only pass the item mapping to the shared platform base.
 */
using System.Collections.Generic;

namespace CalbeVio.Billing
{
    public class AmazonBillingSettings : PlatformBillingSettingsBase
    {
        public AmazonBillingSettings(Dictionary<string, string> itemMapping)
            : base(itemMapping)
        {
        }
    }
}
