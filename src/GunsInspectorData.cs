/*
 * Table row of gun stats keyed by id, from damage to capacity, with GunsInspectorDataObj as its
 * Table2 container.
 */
using UnityEngine;

[System.Serializable]
public class GunsInspectorData : BaseData
{
  public int id;
  public int damage;
  public float recoil;
  public int fire;
  public int stability;
  public int capacity;
  public int UID{get{return id;}}
  public void PostLoad(){}
}

[System.Serializable]
public class GunsInspectorDataObj : Table2<GunsInspectorData>
{
}
