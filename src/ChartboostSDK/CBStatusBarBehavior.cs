/*
 * Names the three ways the status bar can be treated.
 */
namespace ChartboostSDK
{
	public enum CBStatusBarBehavior
	{
		Ignore			= 0,
		RespectButtons	= 1,
		Respect			= 2,
	}
}
