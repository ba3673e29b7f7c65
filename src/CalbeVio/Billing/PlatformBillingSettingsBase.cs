using System.Collections.Generic;

namespace CalbeVio.Billing
{
    /// <summary>
    /// Maps global item identifiers to this store's identifiers and back; an identifier the
    /// mapping does not name stays as it is.
    /// </summary>
    public abstract class PlatformBillingSettingsBase
    {
        protected PlatformBillingSettingsBase(Dictionary<string, string> itemMapping)
        {
            ItemMapping = itemMapping;
        }

        protected Dictionary<string, string> ItemMapping { get; private set; }

        public string GetPlatformItemIdentifier(string globalItemIdentifier)
        {
            string platformItemIdentifier;
            if (ItemMapping.TryGetValue(globalItemIdentifier, out platformItemIdentifier))
            {
                return platformItemIdentifier;
            }
            return globalItemIdentifier;
        }

        public string GetGlobalItemIdentifier(string platformItemIdentifier)
        {
            foreach (KeyValuePair<string, string> mapping in ItemMapping)
            {
                if (mapping.Value == platformItemIdentifier)
                {
                    return mapping.Key;
                }
            }
            return platformItemIdentifier;
        }
    }
}
