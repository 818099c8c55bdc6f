using UnityEngine;

/// <summary>
/// Base of every panel that UIManager makes: entered, exited, told of coin changes, and shown or
/// hidden without closing.
/// </summary>
public class BasePanel : MonoBehaviour
{
    /// <summary>
    /// Opens the panel.
    /// </summary>
    public virtual void OnEnter()
    {
    }

    /// <summary>
    /// Closes the panel.
    /// </summary>
    public virtual void OnExit()
    {
    }

    /// <summary>
    /// The coin count changed (event_updatecoin).
    /// </summary>
    public virtual void UpdateCoin(double coinnum)
    {
    }

    /// <summary>
    /// Makes an open panel visible again.
    /// </summary>
    public virtual void ShowPanel()
    {
    }

    /// <summary>
    /// Keeps an open panel invisible.
    /// </summary>
    public virtual void HidePanel()
    {
    }
}
