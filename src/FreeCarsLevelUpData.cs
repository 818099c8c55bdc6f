/*
 * Table row keyed by minus_level that holds a chance value and plus_level, with
 * FreeCarsLevelUpDataObj as its Table2 container.
 */
using UnityEngine;

[System.Serializable]
public class FreeCarsLevelUpData : BaseData
{
  public int minus_level;
  public int freelevelup_chance;
  public int plus_level;
  public int UID{get{return minus_level;}}
  public void PostLoad(){}
}

[System.Serializable]
public class FreeCarsLevelUpDataObj : Table2<FreeCarsLevelUpData>
{
}
