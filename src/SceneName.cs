/// <summary>
/// The scenes AppManager.ChangeScene loads, named as the scenes are. The first scene, "Init", is
/// loaded by the player and never again.
/// </summary>
public enum SceneName
{
    Portal,
    Game
}
