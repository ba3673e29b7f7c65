/*
 * Names Tapjoy display ad sizes and view types. Each size carries its dimensions in a Description
 * attribute.
 */
using System.ComponentModel;

public enum TapjoyDisplayAdSize
{
	/// <summary>
	/// The text can be read through the System.ComponentModel Description attribute by reflection,
	/// separate from the member name.
	/// </summary>
	[Description("320x50")]
	SIZE_320X50		= 0,
	[Description("640x100")]
	SIZE_640X100	= 1,
	[Description("768x90")]
	SIZE_768X90		= 2,
}

public enum TapjoyViewType
{
	OFFERWALL		= 0,
	FULL_SCREEN_AD	= 1,
	VIDEO_AD		= 2,
}
