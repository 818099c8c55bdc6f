/*
 * Row type for a table of five level-and-weight pairs keyed by id, with FreeCarsDataObj as its
 * Table2 container. Its fields match ADCarsData one for one.
 */
using UnityEngine;

[System.Serializable]
public class FreeCarsData : BaseData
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
public class FreeCarsDataObj : Table2<FreeCarsData>
{
}
