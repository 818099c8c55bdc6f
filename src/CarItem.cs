/*
 * Holds one car's stats and prices. An object is built either empty with ID -1 or from the
 * sixteen-argument constructor, which also works out SpritePath and driftcontrol instead of taking
 * them as given.
 */
using UnityEngine;
using Newtonsoft.Json;

public class CarItem
{
    public int ID { get; set; }
    public string Name { get; set; }
    public float Speed { get; set; }
    public string Operation { get; set; }
    public string SpritePath { get; set; }
    public decimal Sell_Gold { get; set; }
    public decimal Buy_Gold { get; set; }
    public float Add_Gold { get; set; }
    public decimal OutputGold_second { get; set; }
    public int Merge_Exp { get; set; }

    public string desccontrol { get; set; }
    public float driftcontrol { get; set; }

    public int buy_diamond { get; set; }

    public int bonusCar_level { get; set; }

    public string car_path { get; set; }

    public int newcar_diamond { get; set; }
    public int newcar_addiamond { get; set; }

    public CarItem()
    {
        // ID -1 marks an item not filled from data; every other property keeps its default (null
        // or zero).
        ID = -1;
    }

    public CarItem(int id, string name, float speed, decimal sell_gold, decimal buy_gold, float add_gold, string operation, string spritePath, decimal output_gold, int merge_exp,string desccontrol, int buy_diamond, int bonusCar_level, string carpath, int diamond, int addiamond)
    {
        ID = id;
        Name = name;
        Speed = speed;
        Operation = operation;
        SpritePath = spritePath;
        Sell_Gold = sell_gold;
        Buy_Gold = buy_gold;
        Add_Gold = add_gold;
        OutputGold_second = output_gold;
        Merge_Exp = merge_exp;
        this.desccontrol = desccontrol;
        this.buy_diamond = buy_diamond;
        this.bonusCar_level = bonusCar_level;
        // Overwrites the spritePath argument assigned above, so the sprite path is always Car/
        // followed by the ID, e.g. ID 12 gives Car/12.
        SpritePath = "Car/" + ID.ToString();
        this.car_path = carpath;
        this.newcar_diamond = diamond;
        this.newcar_addiamond = addiamond;
        // Drops the last character of desccontrol and scales the rest by 0.01, e.g. "85%" gives
        // 0.85. desccontrol must be non-null with at least one character, and the text before its
        // last character must parse as a float, or the constructor throws.
        this.driftcontrol = float.Parse(desccontrol.Substring(0,desccontrol.Length -1))* 0.01f;
    }

    public void DebugToString()
    {
        // Logs only the first seven properties, joined by hyphens.
        Debug.Log($"{ID.ToString()}-{Name}-{Speed.ToString()}-{Operation}-{SpritePath}-{Sell_Gold.ToString()}-{Buy_Gold.ToString()}");
    }
}
