/*
 * Holds two fixed shop catalogues as static read-only dictionaries: auras keyed by PPG, and
 * friendly monsters keyed by FriendlyMonsterType. Each entry is built once, when the type is
 * initialized, through the ShopItem and FMShopItem constructors. Their first argument is the item
 * id; the second and third are key strings under ShopItems/ for the name and description. Every
 * entry costs 100 Gold. readonly fixes only the dictionary references, so the arrays and the items
 * inside them can still be changed by any caller, and such a change is seen by every reader.
 */
using System.Collections.Generic;

/// <summary>
/// All members are static, so callers read the tables through the type name.
/// </summary>
public class PlayerEquipsManager
{
    /// <summary>
    /// Three keys with ten items each. Because the constructor takes the id first, each item's Id
    /// is the plain string and its Name field holds the ShopItems/$ key. Looking up a PPG outside
    /// these three keys with the indexer throws KeyNotFoundException; TryGetValue avoids that.
    /// Within a key, array order is the only ordering, so any code that picks an item by position
    /// depends on it.
    /// </summary>
    public static readonly Dictionary<PPG, ShopItem[]> Auras = new Dictionary<PPG, ShopItem[]>
    {
        {
            PPG.Blossom,
            new ShopItem[10]
            {
                new ShopItem("Sponge", "ShopItems/$sponge", "ShopItems/$sponge_description", CurrencyType.Gold, 100),
                new ShopItem("Tape", "ShopItems/$tape", "ShopItems/$tape_description", CurrencyType.Gold, 100),
                new ShopItem("Vacuum", "ShopItems/$vacuum", "ShopItems/$vacuum_description", CurrencyType.Gold, 100),
                new ShopItem("Broom", "ShopItems/$broom", "ShopItems/$broom_description", CurrencyType.Gold, 100),
                new ShopItem("Dust Pan", "ShopItems/$dust_pan", "ShopItems/$dust_pan_description", CurrencyType.Gold, 100),
                new ShopItem("Glue", "ShopItems/$glue", "ShopItems/$glue_description", CurrencyType.Gold, 100),
                new ShopItem("Scrub Brush", "ShopItems/$scrub_brush", "ShopItems/$scrub_brush_description", CurrencyType.Gold, 100),
                new ShopItem("Spray Bottle", "ShopItems/$spray_bottle", "ShopItems/$spray_bottle_description", CurrencyType.Gold, 100),
                new ShopItem("Stapler", "ShopItems/$stapler", "ShopItems/$stapler_description", CurrencyType.Gold, 100),
                new ShopItem("Sticky Notes", "ShopItems/$sticky_notes", "ShopItems/$sticky_notes_description", CurrencyType.Gold, 100)
            }
        },
        {
            PPG.Bubbles,
            new ShopItem[10]
            {
                new ShopItem("Bunny", "ShopItems/$bunny", "ShopItems/$bunny_description", CurrencyType.Gold, 100),
                new ShopItem("Cat", "ShopItems/$cat", "ShopItems/$cat_description", CurrencyType.Gold, 100),
                new ShopItem("Giraffe", "ShopItems/$giraffe", "ShopItems/$giraffe_description", CurrencyType.Gold, 100),
                new ShopItem("Bear", "ShopItems/$bear", "ShopItems/$bear_description", CurrencyType.Gold, 100),
                new ShopItem("Monkey", "ShopItems/$monkey", "ShopItems/$monkey_description", CurrencyType.Gold, 100),
                new ShopItem("Piggie", "ShopItems/$piggie", "ShopItems/$piggie_description", CurrencyType.Gold, 100),
                new ShopItem("Porpoise", "ShopItems/$porpoise", "ShopItems/$porpoise_description", CurrencyType.Gold, 100),
                new ShopItem("Rhino", "ShopItems/$rhino", "ShopItems/$rhino_description", CurrencyType.Gold, 100),
                new ShopItem("Seal", "ShopItems/$seal", "ShopItems/$seal_description", CurrencyType.Gold, 100),
                new ShopItem("Kangaroo", "ShopItems/$kangaroo", "ShopItems/$kangaroo_description", CurrencyType.Gold, 100)
            }
        },
        {
            PPG.Buttercup,
            new ShopItem[10]
            {
                new ShopItem("Bomber", "ShopItems/$bomber", "ShopItems/$bomber_description", CurrencyType.Gold, 100),
                new ShopItem("Cannon", "ShopItems/$cannon", "ShopItems/$cannon_description", CurrencyType.Gold, 100),
                new ShopItem("Tank", "ShopItems/$tank", "ShopItems/$tank_description", CurrencyType.Gold, 100),
                new ShopItem("Grenade", "ShopItems/$grenade", "ShopItems/$grenade_description", CurrencyType.Gold, 100),
                new ShopItem("Helicopter", "ShopItems/$helicopter", "ShopItems/$helicopter_description", CurrencyType.Gold, 100),
                new ShopItem("Mace", "ShopItems/$mace", "ShopItems/$mace_description", CurrencyType.Gold, 100),
                new ShopItem("Missile Launcher", "ShopItems/$missile_launcher", "ShopItems/$missile_launcher_description", CurrencyType.Gold, 100),
                new ShopItem("Rocket", "ShopItems/$rocket", "ShopItems/$rocket_description", CurrencyType.Gold, 100),
                new ShopItem("Stealth Fighter", "ShopItems/$stealth_fighter", "ShopItems/$stealth_fighter_description", CurrencyType.Gold, 100),
                new ShopItem("Submarine", "ShopItems/$submarine", "ShopItems/$submarine_description", CurrencyType.Gold, 100)
            }
        }
    };

    /// <summary>
    /// Five types with six monsters each. Every FMShopItem repeats its dictionary key as its Type,
    /// so item.Type and the key agree for all 30 entries. All six monsters of a type share one
    /// description key, so descriptions differ only by type, while each monster has its own name
    /// key. A new entry must keep its Type equal to its key, since code holding only the item sees
    /// nothing but its Type.
    /// </summary>
    public static readonly Dictionary<FriendlyMonsterType, FMShopItem[]> FriendlyMonsters = new Dictionary<FriendlyMonsterType, FMShopItem[]>
    {
        {
            FriendlyMonsterType.Fighter,
            new FMShopItem[6]
            {
                new FMShopItem("Ciara", "ShopItems/$ciara", "ShopItems/$attack_monster_description", CurrencyType.Gold, 100, FriendlyMonsterType.Fighter),
                new FMShopItem("Sue", "ShopItems/$sue", "ShopItems/$attack_monster_description", CurrencyType.Gold, 100, FriendlyMonsterType.Fighter),
                new FMShopItem("Sim", "ShopItems/$sim", "ShopItems/$attack_monster_description", CurrencyType.Gold, 100, FriendlyMonsterType.Fighter),
                new FMShopItem("Lucian", "ShopItems/$lucian", "ShopItems/$attack_monster_description", CurrencyType.Gold, 100, FriendlyMonsterType.Fighter),
                new FMShopItem("Peep", "ShopItems/$peep", "ShopItems/$attack_monster_description", CurrencyType.Gold, 100, FriendlyMonsterType.Fighter),
                new FMShopItem("Pepe", "ShopItems/$pepe", "ShopItems/$attack_monster_description", CurrencyType.Gold, 100, FriendlyMonsterType.Fighter)
            }
        },
        {
            FriendlyMonsterType.Medic,
            new FMShopItem[6]
            {
                new FMShopItem("Piper", "ShopItems/$piper", "ShopItems/$heal_monster_description", CurrencyType.Gold, 100, FriendlyMonsterType.Medic),
                new FMShopItem("MJ", "ShopItems/$mj", "ShopItems/$heal_monster_description", CurrencyType.Gold, 100, FriendlyMonsterType.Medic),
                new FMShopItem("PJ", "ShopItems/$pj", "ShopItems/$heal_monster_description", CurrencyType.Gold, 100, FriendlyMonsterType.Medic),
                new FMShopItem("Mick", "ShopItems/$mick", "ShopItems/$heal_monster_description", CurrencyType.Gold, 100, FriendlyMonsterType.Medic),
                new FMShopItem("Tishbi", "ShopItems/$tishbi", "ShopItems/$heal_monster_description", CurrencyType.Gold, 100, FriendlyMonsterType.Medic),
                new FMShopItem("Rose", "ShopItems/$rose", "ShopItems/$heal_monster_description", CurrencyType.Gold, 100, FriendlyMonsterType.Medic)
            }
        },
        {
            FriendlyMonsterType.Sapper,
            new FMShopItem[6]
            {
                new FMShopItem("Hank", "ShopItems/$hank", "ShopItems/$stamina_monster_description", CurrencyType.Gold, 100, FriendlyMonsterType.Sapper),
                new FMShopItem("Alex", "ShopItems/$alex", "ShopItems/$stamina_monster_description", CurrencyType.Gold, 100, FriendlyMonsterType.Sapper),
                new FMShopItem("Munchy", "ShopItems/$munchy", "ShopItems/$stamina_monster_description", CurrencyType.Gold, 100, FriendlyMonsterType.Sapper),
                new FMShopItem("Sam", "ShopItems/$sam", "ShopItems/$stamina_monster_description", CurrencyType.Gold, 100, FriendlyMonsterType.Sapper),
                new FMShopItem("Poops", "ShopItems/$poops", "ShopItems/$stamina_monster_description", CurrencyType.Gold, 100, FriendlyMonsterType.Sapper),
                new FMShopItem("Frank", "ShopItems/$frank", "ShopItems/$stamina_monster_description", CurrencyType.Gold, 100, FriendlyMonsterType.Sapper)
            }
        },
        {
            FriendlyMonsterType.Guard,
            new FMShopItem[6]
            {
                new FMShopItem("Lu", "ShopItems/$lu", "ShopItems/$block_monster_description", CurrencyType.Gold, 100, FriendlyMonsterType.Guard),
                new FMShopItem("Jack", "ShopItems/$jack", "ShopItems/$block_monster_description", CurrencyType.Gold, 100, FriendlyMonsterType.Guard),
                new FMShopItem("Bits", "ShopItems/$bits", "ShopItems/$block_monster_description", CurrencyType.Gold, 100, FriendlyMonsterType.Guard),
                new FMShopItem("Linus", "ShopItems/$linus", "ShopItems/$block_monster_description", CurrencyType.Gold, 100, FriendlyMonsterType.Guard),
                new FMShopItem("Isabelle", "ShopItems/$isabelle", "ShopItems/$block_monster_description", CurrencyType.Gold, 100, FriendlyMonsterType.Guard),
                new FMShopItem("Archer", "ShopItems/$archer", "ShopItems/$block_monster_description", CurrencyType.Gold, 100, FriendlyMonsterType.Guard)
            }
        },
        {
            FriendlyMonsterType.Patron,
            new FMShopItem[6]
            {
                new FMShopItem("Tika", "ShopItems/$tika", "ShopItems/$gold_monster_description", CurrencyType.Gold, 100, FriendlyMonsterType.Patron),
                new FMShopItem("Fuzzy Pants", "ShopItems/$fuzzy_pants", "ShopItems/$gold_monster_description", CurrencyType.Gold, 100, FriendlyMonsterType.Patron),
                new FMShopItem("Ernie", "ShopItems/$ernie", "ShopItems/$gold_monster_description", CurrencyType.Gold, 100, FriendlyMonsterType.Patron),
                new FMShopItem("Asche", "ShopItems/$asche", "ShopItems/$gold_monster_description", CurrencyType.Gold, 100, FriendlyMonsterType.Patron),
                new FMShopItem("Ginger", "ShopItems/$ginger", "ShopItems/$gold_monster_description", CurrencyType.Gold, 100, FriendlyMonsterType.Patron),
                new FMShopItem("Mele", "ShopItems/$mele", "ShopItems/$gold_monster_description", CurrencyType.Gold, 100, FriendlyMonsterType.Patron)
            }
        }
    };
}
