/*
 * ScriptableObject asset that stores level data as an array of strings.
 */
using UnityEngine;

public class LevelDataAsset : ScriptableObject
{
    public string[] levelData;
}
