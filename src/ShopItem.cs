using UnityEngine;

/// <summary>
/// Shopitemet fortæller om det item som shoppen skal vise. Dens linkket til et item som sørger for hvad du modtager i dit 
/// lager. Attach denne til de predefinerede Items der skal være i shoppen.
/// </summary>
public class ShopItem : MonoBehaviour
{
    //parametre udfylder du i unity editor.
    [SerializeField]  
    private string itemName;

    [SerializeField]
    private string description;
    [SerializeField]
    private int price;

    //setters
    public void SetName(string name)
    {
        itemName = name;
    }
    //getters
    public string GetName()
    {
        return itemName;
    }
    public void SetDescription(string desc)
    {
        description = desc;
    }
    public string GetDescription()
    {
        return description;
    }
    public void SetPrice(int price)
    {
        this.price = price;
    }
    public int GetPrice()
    {
        return price;
    }
}
