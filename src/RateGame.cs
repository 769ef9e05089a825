using UnityEngine;

/// <summary>
/// Held by LevelManager.rateGame; rating itself is LevelManager.rate.
/// </summary>
public class RateGame : MonoBehaviour
{
}
