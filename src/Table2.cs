using System.Collections.Generic;

/// <summary>
/// The rows of one table as kept in Resources/Tables/&lt;T&gt;.json.
/// </summary>
[System.Serializable]
public class Table2<T> where T : BaseData
{
    public List<T> rows = new List<T>();
}
