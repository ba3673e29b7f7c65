/// <summary>The outro scene: when it ends or is skipped, the game goes back to the main menu.</summary>
public class OutroManager : CutsceneManager<OutroManager>
{
	protected override void GoOn()
	{
		GameManager.LoadMainMenu(true);
	}
}
