/*
 * Settings type with no fields, so constructing it carries no configuration.
 */
using UnityEngine;

namespace CalbeVio.Ads.Interstitial.IAd
{
    public class IAdSettings
    {
        public IAdSettings()
        {
        }
    }
}
