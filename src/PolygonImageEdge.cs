/*
 * A serializable list of float weights, one per edge; EdgeCount returns 0 when the list is null,
 * and Weights reads or replaces that list.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

[System.Serializable]
public class PolygonImageEdge
{
    [SerializeField]
    public List<float> m_Weights;

    public int EdgeCount
    {
        get
        {
            if (m_Weights == null)
            {
                return 0;
            }
            return m_Weights.Count;
        }
    }

    public List<float> Weights
    {
        get { return m_Weights; }
        set { m_Weights = value; }
    }
}
