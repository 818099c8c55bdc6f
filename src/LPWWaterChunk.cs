/*
 * Declares a component type that has no fields or methods of its own.
 */
using UnityEngine;

public class LPWWaterChunk : MonoBehaviour
{
}
