using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// One shooting level as kept in Resources/Level/&lt;n&gt;.json: where the player starts, and
/// the steps played in turn.
/// </summary>
[System.Serializable]
public class GameLevelData
{
    public Vector3 playerStartPosition;
    public Vector3 playerStartRotation;
    public List<GameLevelStep> steps;
}
