/*
 * Tracks the clothing worn in each slot. PutOn ignores types without stats and replaces the slot's
 * item with a fresh one at 100 durability. It then saves the item's name under the slot name in
 * PlayerPrefs.
 */
using System.Collections.Generic;
using UnityEngine;

public class ClothController : MonoBehaviour
{
    public List<ClothesStats> clothes;
    public Dictionary<Slot, Cloth> worn = new Dictionary<Slot, Cloth>();

    public void PutOn(ItemType type)
    {
        ClothesStats stats = clothes.Find(c => c.type == type);
        if (stats == null)
            return;
        worn[stats.slot] = new Cloth { Stats = stats, Durability = 100 };
        PlayerPrefs.SetString(stats.slot.ToString(), ItemsSetup.Instance.GetName(type));
    }
}
