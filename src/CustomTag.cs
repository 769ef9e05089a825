/// <summary>
/// The kinds of tagged object.
/// </summary>
public enum CustomTag
{
    Checkpoint,
    Combination,
    Diamond,
    LastBox,
    EnemyBullet
}
