using System.Collections.Generic;

/// <summary>
/// One step of a level: the player's route and the enemies spawned when the step starts.
/// </summary>
[System.Serializable]
public class GameLevelStep
{
    public PlayerStep playerStep;
    public List<GameLevelEnemy> enemies;
}
