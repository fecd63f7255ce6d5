/// <summary>
/// The difficulties in order from the easiest; DifficultyData steps through them by their values
/// 0..3.
/// </summary>
public enum Difficulty
{
    Easy,
    Normal,
    Hard,
    Deadly
}
