/*
 * Models consumables as two lists. Consumables is the configured catalog, searched by category,
 * type or sort index. ConsumablesOwned is the user's inventory, where each owned unit is its own
 * Consumable entry, so counting means counting matching entries and using one means removing one.
 * Consumable holds the per-item data from XML attributes, plus the category names of the three
 * rings.
 */
using System;
using System.Collections.Generic;
using System.Xml.Serialization;
using UnityEngine;


[Serializable]
[XmlType("Consumables")]
public class Consumables : Serializable<Consumables>
{
    /// <summary>
    /// Starts as an empty list rather than null, so lookups on a new object run without error.
    /// </summary>
    [XmlElement("Consumable")]
    public List<Consumable> Items = new List<Consumable>();

    // Find an item by Category else null
    public Consumable FindByCategory(string category)
    {
        foreach (var item in Items)
        {
            if (item.Category == category)
                return item;
        }
        return null;
    }

    // Find an item by type else null
    public Consumable FindByType(ConsumableType type)
    {
        foreach (var item in Items)
        {
            if (item.Type == type)
                return item;
        }
        return null;
    }

    public Consumable GetBySortIndex(int iSortIndex)
    {
        foreach (Consumable item in Items)
        {
            if (item.SortIndex == iSortIndex)
            {
                return item;
            }
        }

        return null;
    }
}

[Serializable]
[XmlType("ConsumablesOwned")]

public class ConsumablesOwned : Serializable<ConsumablesOwned>
{
    [XmlElement("Consumable")]
    public List<Consumable> Items = new List<Consumable>();

    // Uses the first item found in category
    public bool Use(string Category)
    {
        var item = Items.Find(x => x.Category == Category);
        if (item != null)
            return Items.Remove(item);
        return false;
    }

    // Uses the first item found in a type
    public bool Use(ConsumableType type)
    {
        var item = Items.Find(x => x.Type == type);
        if (item != null)
            return Items.Remove(item);
        return false;
    }

    // Uses up to consumptionAmount items of a type
    public bool Use(ConsumableType type, int consumptionAmount = 1)
    {
        bool result = false; 
        Consumable item = null;
        int timesUsed = 0;

        for(timesUsed = 0; timesUsed < consumptionAmount; timesUsed++)
        {
            item = Items.Find(x => x.Type == type);
            if (item != null)
            {
                result = Items.Remove(item);
            }
            else
            {
                result = false;
                break;
            }
        }

        if (timesUsed != consumptionAmount)
        {  
            Debug.LogWarning("Use | Could not remove any more consumables from the user's ConsumablesOwned list because no more exist! The function was told to remove: " + consumptionAmount + " consumables of type: " + type + ", but we could only remove: " + timesUsed);
        }

        return result;
    }

    // How many of a category can be found
    public int HowManyOwned(string Category)
    {
        var item = Items.FindAll(x => x.Category == Category);
        if (item != null)
            return item.Count;
        return 0;
    }

    // How many of a type can be found
    public int HowManyOwned(ConsumableType type)
    {
        var item = Items.FindAll(x => x.Type == type);
        if (item != null)
            return item.Count;
        return 0;
    }

    /// <summary>
    /// Counts owned green, blue and purple rings together, matching by type.
    /// </summary>
    public int GetTotalNumberOfEliteDraftRelatedConsumables()
    {
        var item = Items.FindAll(x => x.Type == ConsumableType.GREEN_RING || x.Type == ConsumableType.BLUE_RING || x.Type == ConsumableType.PURPLE_RING);
        if (item != null)
            return item.Count;
        return 0;
    }
}

// serializable classes can have their attributes as public and with a get and set or just a get
[Serializable]
public class Consumable
{
    /// <summary>
    /// Category lookups compare these strings exactly, so they must match the Category text in the
    /// XML.
    /// </summary>
    public const string CONSUMABLE_CATEGORY_GREEN_RING = "Green Ring";
    public const string CONSUMABLE_CATEGORY_BLUE_RING = "Blue Ring";
    public const string CONSUMABLE_CATEGORY_PURPLE_RING = "Purple Ring";

    [XmlAttribute("Type")]
    public ConsumableType Type {get; set;}

    [XmlAttribute("Category")]
    public string Category { get; set; }

    [XmlAttribute("SortIndex")]
    public int SortIndex { get; set; }

    [XmlAttribute("MenuSection")]
    public string MenuSection { get; set; }

    [XmlAttribute("Description")]
    public string Description { get; set; }

    [XmlAttribute("Icon")]
    public string Icon { get; set; }
}
