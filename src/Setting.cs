/// <summary>
/// The switches of the setting pane, kept by DataManager.
/// </summary>
public enum Setting
{
    Se,
    Vibe
}
