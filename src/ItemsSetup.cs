/*
 * Item catalogue singleton. Lookups by type go through a dictionary built lazily from items, with
 * fallbacks when a type is missing, while GetType maps a display name back to its type.
 */
using System.Collections.Generic;
using UnityEngine;

public class ItemsSetup : MonoBehaviour
{
    private static ItemsSetup _instance;
    public static ItemsSetup Instance
    {
        get
        {
            if (_instance == null)
                _instance = FindObjectOfType<ItemsSetup>();
            return _instance;
        }
    }

    public List<ItemStats> items;
    public List<CraftingRecipe> recipes;

    Dictionary<ItemType, ItemStats> _itemsDictionary;
    public Dictionary<ItemType, ItemStats> itemsDictionary
    {
        get
        {
            // Built once on first access; later edits to items are not seen, and for a duplicated
            // type the last entry wins.
            if (_itemsDictionary == null)
            {
                _itemsDictionary = new Dictionary<ItemType, ItemStats>();
                foreach (ItemStats stats in items)
                    _itemsDictionary[stats.type] = stats;
            }
            return _itemsDictionary;
        }
    }

    public ItemStats GetStats(ItemType type)
    {
        ItemStats stats;
        itemsDictionary.TryGetValue(type, out stats);
        return stats;
    }

    public string GetName(ItemType type)
    {
        ItemStats stats = GetStats(type);
        // Unknown types show their enum name.
        return stats != null ? stats.itemName : type.ToString();
    }

    public Sprite GetItemSprite(ItemType type)
    {
        ItemStats stats = GetStats(type);
        return stats != null ? stats.sprite : null;
    }

    public ItemType GetType(string itemName)
    {
        foreach (ItemStats stats in items)
            if (stats.itemName == itemName)
                return stats.type;
        // Linear search; the first name match wins, and None means no item has that name.
        return ItemType.None;
    }
}
