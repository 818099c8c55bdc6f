/// <summary>
/// One enemy of a step: the Resources path of its prefab, and its spawn and route as an
/// EnemyStep.
/// </summary>
[System.Serializable]
public class GameLevelEnemy : EnemyStep
{
    public string prefab;
}
