/// <summary>
/// Defines the scene kinds, plus static global state: intro and control flags and shared instance
/// references.
/// </summary>
public enum SceneType
{
    Menu,
    Game,
    Credits
}

public static class Main
{
    public static bool IntroShown = false;
	public static MainC Instance;
    public static GameC Game;
    public static bool ControlsEnabled = false;
}
