/*
 * Plain shop entry data: ShopItem holds an id, a name key, a description key, a currency and a
 * cost, and FMShopItem adds a friendly monster type.
 */
using System;

public class ShopItem
{
    public string Name;

    public string Description;

    public string Id;

    public CurrencyType CurrencyType;

    public int Cost;

    /// <summary>
    /// The id comes first, then the name, which differs from the field order above. Passing the two
    /// the other way round would silently store a key as the id.
    /// </summary>
    public ShopItem(string _id, string _name, string _desc, CurrencyType _currType, int _cost)
    {
        Name = _name;
        Description = _desc;
        Id = _id;
        CurrencyType = _currType;
        Cost = _cost;
    }
}

public class FMShopItem : ShopItem
{
    public FriendlyMonsterType Type;

    public FMShopItem(string _id, string _name, string _desc, CurrencyType _currType, int _cost, FriendlyMonsterType _type)
        : base(_id, _name, _desc, _currType, _cost)
    {
        Type = _type;
    }
}
