using UnityEngine;

/// <summary>
/// Names for the kill notices: random enemy names and the player's own.
/// </summary>
public static class NameCreater
{
    static readonly string[] names = { "Ghost", "Viper", "Falcon", "Raven", "Wolf", "Cobra", "Hunter", "Shadow", "Blaze", "Storm" };

    public static string GetRandomName()
    {
        return names[Random.Range(0, names.Length)] + Random.Range(10, 100);
    }

    public static string GetPlayerName()
    {
        return "Player";
    }
}
