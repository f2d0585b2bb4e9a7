/*
 * Serializable catalogue data for one item: name, type, grade, prefab, sprite.
 */
using UnityEngine;

[System.Serializable]
public class ItemStats
{
    public string itemName;
    public ItemType type;
    public itemsGrade Grade;
    public GameObject prefab;
    public Sprite sprite;
}
