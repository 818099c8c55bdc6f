/*
 * Holds only Inspector-exposed data, with no behaviour: a vector, an ID, names, a prefab, two
 * toggles and an enum whose values start at 1.
 */
using UnityEngine;

/// <summary>
/// 3月作业  
/// </summary>
public class Script_03_23 : MonoBehaviour {

    public Vector3 scrollPos;
    public int myId;
    public string myName;

    public string TwoName;
    public string Two3Name;
    public GameObject prefab;
    public bool toogle1;
    public bool toogle2;

    public enum MyEnum
    {
        One=1,
        Two=2,
    }

    public MyEnum myEnum=MyEnum.One;
}
