/*
 * Serializable loot entry: an item type with a count range and a percent chance, which can be
 * copied.
 */
using UnityEngine;
using System;

[System.Serializable]
public class Loot {

    public string name;
    public ItemType item;
    public int minCount;
    public int maxCount;
    /// <summary>
    /// Limits the inspector value to 0 to 100, matching the percent roll in RandomizeLoot.
    /// </summary>
    [Range(0, 100)]
    [SerializeField]
    public int chance;

    public Loot GetCopy()
    {
        Loot copy = new Loot();
        copy.item = this.item;
        copy.maxCount = this.maxCount;
        copy.minCount = this.minCount;
        copy.chance = this.chance;

        return copy;
    }
}
