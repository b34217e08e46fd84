/// <summary>
/// The menu screen now shown and the one shown before it; NONE while the game scene runs.
/// </summary>
public static class ManagerApp
{
	public static AppScene currentSceneID = AppScene.NONE;
	public static AppScene prevSceneID = AppScene.NONE;
}
