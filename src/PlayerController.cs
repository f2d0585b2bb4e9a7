/*
 * Tracks the CraftingObjects whose triggers the player is inside, and finds the first one of a
 * given type.
 */
using System.Collections.Generic;
using UnityEngine;

public class PlayerController : MonoBehaviour
{
    public List<CraftingObject> craftingObjects = new List<CraftingObject>();

    void OnTriggerEnter(Collider other)
    {
        CraftingObject co = other.GetComponent<CraftingObject>();
        // The Contains check keeps one entry per object even if enter fires again.
        if (co && !craftingObjects.Contains(co))
            craftingObjects.Add(co);
    }

    void OnTriggerExit(Collider other)
    {
        CraftingObject co = other.GetComponent<CraftingObject>();
        if (co)
            craftingObjects.Remove(co);
    }

    public int GetCraftingObject(ItemType type)
    {
        for (int i = 0; i < craftingObjects.Count; i++)
            if (craftingObjects[i] && craftingObjects[i].currentType == type)
                return i;
        return -1;
    }
}
