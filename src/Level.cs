/// <summary>
/// Entry of LevelManager.levels; no script reads one.
/// </summary>
public class Level
{
}
