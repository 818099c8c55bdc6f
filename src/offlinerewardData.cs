/*
 * Table row with a time range and a revenue multiplier, keyed by min_time, with
 * offlinerewardDataObj as its Table2 container.
 */
using UnityEngine;

[System.Serializable]
public class offlinerewardData : BaseData
{
  public int min_time;
  public int max_time;
  public float revenue_multiple;
  public int UID{get{return min_time;}}
  public void PostLoad(){}
}

[System.Serializable]
public class offlinerewardDataObj : Table2<offlinerewardData>
{
}
