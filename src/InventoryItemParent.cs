/*
 * One inventory stack: item type, stacked count and a list of parts.
 */
using System.Collections.Generic;

[System.Serializable]
public class InventoryItemParent
{
    public ItemType type;
    public int count;
    public List<InventoryItem> parts = new List<InventoryItem>();
}
