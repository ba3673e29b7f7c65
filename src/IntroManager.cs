/// <summary>The intro scene: when it ends or is skipped, the game goes on to the level select.</summary>
public class IntroManager : CutsceneManager<IntroManager>
{
	protected override void GoOn()
	{
		GameManager.LoadLevel(SpitNRun.LevelType.SelectLevel);
	}
}
