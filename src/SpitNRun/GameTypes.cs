namespace SpitNRun
{
	public enum Gender
	{
		Boy,
		Girl,
	}

	/// <summary>
	/// World by world, as the achievements list them. The numbers name the level save files and the
	/// achievement ids, and the winter levels stand together (LevelData.isWinter).
	/// </summary>
	public enum LevelType
	{
		Uninitialized = 0,
		SelectLevel,
		LevelForrest_A,
		LevelForrest_B,
		LevelForrest_C,
		LevelForrest_D,
		LevelHorror_A,
		LevelHorror_B,
		LevelHorror_C,
		LevelHorror_D,
		LevelJungle_A,
		LevelJungle_B,
		LevelJungle_C,
		LevelJungle_D,
		LevelWildWest_A,
		LevelWildWest_B,
		LevelWildWest_C,
		LevelWildWest_D,
		LevelWinter_A,
		LevelWinter_B,
		LevelWinter_C,
		LevelWinter_D,
		LevelEnd_A,
	}

	/// <summary>Array indexes 0 to 2; Count ends the list.</summary>
	public enum GroundType
	{
		Ice,
		Snow,
		Sand,
		Count,
	}

	public enum PlayerState
	{
		Default = 0,
		Immune,
		Dead,
	}

	public enum CheckpointType
	{
		Default,
		Start,
		End,
		SuppressRespawn,
		DebugPlacement,
	}

	public enum SkillType
	{
		Health,
		Sleep,
		Reservoir,
		Refill,
	}
}
