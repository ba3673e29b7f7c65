////////////////////////////////////////////////////////////////////////////////////////////////////
///
////////////////////////////////////////////////////////////////////////////////////////////////////

public enum AudioPickSubItemMode
{
	Disabled					= 0,
	Random						= 1,
	RandomNotSameTwice			= 2,
	Sequence					= 3,
	SequenceWithRandomStart		= 4,
	AllSimultaneously			= 5,
	TwoSimultaneously			= 6,
	StartLoopSequenceWithFirst	= 7,
}

public enum AudioSubItemType
{
	Clip	= 0,
	Item	= 1,
}

/// <summary>
/// The values are single bits, 1, 2, 4 and 8, so they can be combined. Both is Top|Bottom = 3,
/// which covers only the vertical pair. Left|Right would be 12 and has no name. The enum has no
/// Flags attribute.
/// </summary>
public enum CrushDirection
{
	Top		= 2,
	Bottom	= 1,
	Left	= 8,
	Right	= 4,
	Both	= Top | Bottom,
}

public enum EnemyState
{
	Idle			= 0,
	Walk			= 1,
	Run				= 2,
	Jump			= 3,
	Attack			= 4,
	Dead			= 5,
	Laugh			= 6,
	Scare			= 7,
	Scream			= 8,
	Undefined		= 9,
	/// <summary>
	/// Equals the count of states before it: Idle (0) through Undefined (9) gives 10. That makes it
	/// usable as an array size.
	/// </summary>
	___numStates	= 10,
}

public enum HUDSTyle
{
	InGame		= 0,
	MainMenu	= 1,
}

/// <summary>
/// Powers of two (1, 2, 4), so several input kinds can be OR-ed into one value, for example
/// TouchScreen|Joystick = 5.
/// </summary>
public enum InputVersion
{
	TouchScreen	= 1,
	Keyboard	= 2,
	Joystick	= 4,
}

internal enum MatchState
{
	/// <summary>
	/// HasSymbolAndMatch = 3 is exactly HasSymbol (1) | HasMatch (2).
	/// </summary>
	HasSymbol			= 1,
	HasMatch			= 2,
	HasSymbolAndMatch	= 3,
}

internal enum PlayerAnimState
{
	Idle			= 0,
	IdleSpecial		= 1,
	Other			= 100,
	PrepareLanding	= 200,
}

internal enum RectCorner
{
	/// <summary>
	/// Values run clockwise on screen from top-left, 0 to 3.
	/// </summary>
	TopLeft		= 0,
	TopRight	= 1,
	BottomRight	= 2,
	BottomLeft	= 3,
}

public enum SpitSwitchDirection
{
	Left	= 0,
	Right	= 1,
	Down	= 2,
}

public enum UI3DElementType
{
	Star		= 0,
	Gem			= 1,
	Clock		= 2,
	SpitSplat	= 3,
	SpitSoda	= 4,
	Heart		= 5,
}
