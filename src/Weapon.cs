/*
 * Serializable weapon entry: item type, model object, enchant flag and durability numbers.
 */
using UnityEngine;

[System.Serializable]
public class Weapon
{
    public ItemType itemType;
    public GameObject weaponModelObject;
    public bool isEnchanted;
    public float durability = 100;
    public float durabilityMax = 100;
    public float durabilityOnCraft = 10;
}
