/*
 * Backpack inventory kept as one stacked entry per item type, with a single capacity of maxSize
 * units shared across all types.
 */
using System.Collections.Generic;
using UnityEngine;

public class InventoryBackpack : MonoBehaviour
{
    private static InventoryBackpack _instance;
    public static InventoryBackpack Instance
    {
        get
        {
            if (_instance == null)
                _instance = FindObjectOfType<InventoryBackpack>();
            return _instance;
        }
    }

    public Dictionary<ItemType, InventoryItemParent> itemsDictionary = new Dictionary<ItemType, InventoryItemParent>();
    public int maxSize = 120;

    public bool AddItem(ItemType type, int count)
    {
        // Capacity is shared: FreeSpaceForItem ignores the type and returns maxSize minus all
        // counts. So with 100 held and maxSize 120, adding 20 succeeds and adding 30 fails.
        if (count > FreeSpaceForItem(type))
            return false;
        InventoryItemParent parent;
        if (!itemsDictionary.TryGetValue(type, out parent))
        {
            parent = new InventoryItemParent { type = type };
            // A new entry starts with one part and count zero before the count is added.
            parent.parts.Add(new InventoryItem { type = type });
            itemsDictionary.Add(type, parent);
        }
        parent.count += count;
        return true;
    }

    public void RemoveItem(ItemType type, int count)
    {
        InventoryItemParent parent;
        if (!itemsDictionary.TryGetValue(type, out parent))
            return;
        // Removing from an absent type does nothing; reaching zero or below drops the whole entry,
        // so over-removal just clears it.
        parent.count -= count;
        if (parent.count <= 0)
            itemsDictionary.Remove(type);
    }

    public bool HaveItem(ItemType type)
    {
        return itemsDictionary.ContainsKey(type);
    }

    public int GetItemCount(ItemType type)
    {
        InventoryItemParent parent;
        return itemsDictionary.TryGetValue(type, out parent) ? parent.count : 0;
    }

    public int FreeSpaceForItem(ItemType type)
    {
        int total = 0;
        foreach (InventoryItemParent parent in itemsDictionary.Values)
            total += parent.count;
        return maxSize - total;
    }
}
