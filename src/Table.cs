/*
 * Reads one JSON table per row type from Resources and caches it in static fields, which C# keeps
 * apart for each T. Rows loads on first access, and Find goes through Rows, so either call may
 * trigger the load.
 */
using System.Collections.Generic;
using Newtonsoft.Json;
using UnityEngine;

/// <summary>
/// Loads Resources/Tables/&lt;T&gt; once into its &lt;T&gt;Obj holder and finds rows by UID.
/// </summary>
public static class Table<T> where T : BaseData
{
    static Dictionary<int, T> rowsById;
    static List<T> rows;

    public static List<T> Rows
    {
        get
        {
            if (rows == null)
            {
                TextAsset asset = Resources.Load<TextAsset>(ResourceDefine.TablePath + typeof(T).Name);
                System.Type objType = typeof(T).Assembly.GetType(typeof(T).Name + "Obj");
                var table = (Table2<T>)JsonConvert.DeserializeObject(asset.text, objType);
                rows = table.rows;
                rowsById = new Dictionary<int, T>();
                foreach (T row in rows)
                {
                    row.PostLoad();
                    // Indexer assignment, so a repeated UID keeps the later row instead of
                    // throwing.
                    rowsById[row.UID] = row;
                }
            }
            return rows;
        }
    }

    public static T Find(int id)
    {
        T row;
        return Rows != null && rowsById.TryGetValue(id, out row) ? row : default(T);
    }
}
