using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// One card of the gun carousel in SelectCarPanel: the gun's picture, dark and behind a lock until
/// the gun is reached.
/// </summary>
public class SelectItem : MonoBehaviour
{
    public Image carImg;
    public GameObject lockObj;
    public CarItem carItem;

    public void SetItem(Sprite sprite, bool unlocked, Vector2 pos, CarItem carItem)
    {
        this.carItem = carItem;
        carImg.sprite = sprite;
        GetComponent<RectTransform>().anchoredPosition = pos;
        if (unlocked)
        {
            UnLockCar();
        }
        else
        {
            carImg.color = Color.black;
            lockObj.SetActive(true);
        }
    }

    public void UnLockCar()
    {
        carImg.color = Color.white;
        lockObj.SetActive(false);
    }
}
