/*
 * ScriptableObject asset that stores car data as an array of strings.
 */
using UnityEngine;

public class CheDataAsset : ScriptableObject
{
    public string[] carData;

}
