/// <summary>
/// The sound effects. AudioManager keeps one clip for each, indexed by this value.
/// </summary>
public enum SeData
{
    Click,
    HitItem,
    Alert,
    Bomb,
    HitDebri,
    Coin
}
