using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Makes each panel once from Resources "UIPrefab/&lt;type&gt;" under the "Canvas" object and keeps
/// it.
/// </summary>
public class UIManager
{
    private static UIManager _instance;
    public static UIManager Instance
    {
        get
        {
            if (_instance == null)
            {
                _instance = new UIManager();
            }
            return _instance;
        }
    }

    private Dictionary<PanelType, BasePanel> panels = new Dictionary<PanelType, BasePanel>();

    /// <summary>
    /// The panel of this type, made the first time it is asked for.
    /// </summary>
    public BasePanel GetPanel(PanelType type)
    {
        BasePanel panel;
        // A panel destroyed with its scene reads as null and is made again.
        if (panels.TryGetValue(type, out panel) && panel != null)
        {
            return panel;
        }
        GameObject prefab = Resources.Load<GameObject>(ResourceDefine.UIPath + type.ToString());
        if (prefab == null)
        {
            Debug.LogError("没有找到面板：" + type);
            return null;
        }
        GameObject canvas = GameObject.Find("Canvas");
        GameObject go = Object.Instantiate(prefab, canvas.transform);
        go.name = type.ToString();
        panel = go.GetComponent<BasePanel>();
        panels[type] = panel;
        return panel;
    }

    /// <summary>
    /// True once the panel of this type has been made (and is not destroyed).
    /// </summary>
    public bool IsGetPanel(PanelType type)
    {
        BasePanel panel;
        return panels.TryGetValue(type, out panel) && panel != null;
    }

    /// <summary>
    /// Every panel made so far.
    /// </summary>
    public List<BasePanel> GetCreatedPanels()
    {
        List<BasePanel> list = new List<BasePanel>();
        foreach (BasePanel panel in panels.Values)
        {
            if (panel != null)
            {
                list.Add(panel);
            }
        }
        return list;
    }
}
