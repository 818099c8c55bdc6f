using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Radar chart of a gun's stats: one edge weight (0..1) for each stat.
/// </summary>
public class PolygonImage : Image
{
    public PolygonImageEdge edge = new PolygonImageEdge();

    /// <summary>
    /// Weights in the order damage, recoil, fire, stability, capacity, each stat / 100; null (a
    /// locked gun) gives all zeros.
    /// </summary>
    public void UpdatePolygon(GunsInspectorData data)
    {
        // A new edge each time, so a copy of this image never writes into its original's edge.
        edge = new PolygonImageEdge();
        if (data == null)
        {
            edge.Weights = new List<float> { 0, 0, 0, 0, 0 };
            return;
        }
        edge.Weights = new List<float>
        {
            Mathf.Clamp01(data.damage / 100f),
            Mathf.Clamp01(data.recoil / 100f),
            Mathf.Clamp01(data.fire / 100f),
            Mathf.Clamp01(data.stability / 100f),
            Mathf.Clamp01(data.capacity / 100f),
        };
    }
}
