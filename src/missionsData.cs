/*
 * Table row describing a mission keyed by ID, with names and descriptions in two forms, and
 * missionsDataObj as its Table2 container.
 */
using UnityEngine;

[System.Serializable]
public class missionsData : BaseData
{
  public int ID;
  public int task_id;
  public int task_type;
  public int task_subtype;
  public int task_logic;
  public string task_name;
  public string task_desc;
  public string accept_level;
  public string complete_condition;
  public string comm_award;
  public string mission_icon;
  public string task_name_eng;
  public string task_desc_eng;
  public int UID{get{return ID;}}
  public void PostLoad(){}
  
  /// <summary>
  /// Logs every field of the row, joined by hyphens.
  /// </summary>
  public void DebugInfo()
  {
    Debug.Log($"{ID.ToString()}-{task_id}-{task_type.ToString()}-{task_subtype}-{task_logic}-{task_name}" +
              $"-{task_desc}-{accept_level}-{complete_condition}-{comm_award}-{mission_icon}-{task_name_eng}-{task_desc_eng}");

  }
}

[System.Serializable]
public class missionsDataObj : Table2<missionsData>
{
}
