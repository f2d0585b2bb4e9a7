/*
 * Singleton holding a type-keyed dictionary of inventory entries.
 */
using System.Collections.Generic;
using UnityEngine;

public class InventoryHotPanel : MonoBehaviour
{
    private static InventoryHotPanel _instance;
    public static InventoryHotPanel Instance
    {
        get
        {
            if (_instance == null)
                _instance = FindObjectOfType<InventoryHotPanel>();
            return _instance;
        }
    }

    public Dictionary<ItemType, InventoryItemParent> itemsDictionary = new Dictionary<ItemType, InventoryItemParent>();

    public void AddItem(InventoryItemParent item)
    {
        // A type already present is ignored, so the first entry added for it stays; the entry
        // object itself is stored, not copied.
        if (!itemsDictionary.ContainsKey(item.type))
            itemsDictionary.Add(item.type, item);
    }
}
