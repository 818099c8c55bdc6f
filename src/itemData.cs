/*
 * Table row describing an item keyed by id, with itemDataObj as its Table2 container.
 */
using UnityEngine;

[System.Serializable]
public class itemData : BaseData
{
  public int id;
  public string name;
  public int level;
  public string desc;
  public int type;
  public int value;
  public float price;
  public string icon;
  public string active;
  public int UID{get{return id;}}
  public void PostLoad(){}
}

[System.Serializable]
public class itemDataObj : Table2<itemData>
{
}
