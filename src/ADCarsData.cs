/*
 * Row type for a table of five level-and-weight pairs keyed by id, with ADCarsDataObj as the
 * Table2 container holding these rows.
 */
using UnityEngine;

[System.Serializable]
public class ADCarsData : BaseData
{
  public int id;
  public int random_level_01;
  public int random_weight_01;
  public int random_level_02;
  public int random_weight_02;
  public int random_level_03;
  public int random_weight_03;
  public int random_level_04;
  public int random_weight_04;
  public int random_level_05;
  public int random_weight_05;
  public int UID{get{return id;}}
  public void PostLoad(){}
}

[System.Serializable]
public class ADCarsDataObj : Table2<ADCarsData>
{
}
