/*
 * Empty settings type for the IAd provider, with no values.
 */
namespace CalbeVio.Ads.Multipurpose.IAd
{
    public class IAdSettings
    {
	    public IAdSettings()
	    {
            
	    }
    }
}
