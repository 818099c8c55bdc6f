using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// A car on a slot, or the floating copy that follows a drag.
/// </summary>
public class ItemUI : MonoBehaviour
{
    public Image carImg;
    public Text levelTxt;

    [HideInInspector]
    public CarItem item;

    /// <summary>
    /// Shows this car.
    /// </summary>
    public void SetItem(CarItem carItem)
    {
        item = carItem;
        carImg.sprite = Resources.Load<Sprite>(carItem.SpritePath);
        carImg.SetNativeSize();
        levelTxt.text = carItem.ID.ToString();
    }

    /// <summary>
    /// Shows the same car as another item.
    /// </summary>
    public void SetItem(ItemUI itemUI)
    {
        SetItem(itemUI.item);
    }

    /// <summary>
    /// Dims the car left on its slot while its copy is dragged.
    /// </summary>
    public void PickedState()
    {
        carImg.color = new Color(1, 1, 1, 0.5f);
    }

    public void RevertPickState()
    {
        carImg.color = Color.white;
    }

    public void SetLocalPosition(Vector2 localPos)
    {
        transform.localPosition = new Vector3(localPos.x, localPos.y, 0);
    }

    public void Show()
    {
        gameObject.SetActive(true);
    }

    public void Hide()
    {
        gameObject.SetActive(false);
    }
}
