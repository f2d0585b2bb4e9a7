/*
 * Using an item places its prefab three units ahead of the player, facing the player's yaw,
 * registers it with BuildSaver, then consumes one.
 */
using UnityEngine;

[System.Serializable]
public class InventoryItem
{
    public ItemType type;

    public void Use()
    {
        Transform player = GameController.Instance.pltr;
        Vector3 position = player.position + player.forward * 3;
        GameObject go = Object.Instantiate(ItemsSetup.Instance.GetStats(type).prefab, position, Quaternion.Euler(0, player.eulerAngles.y, 0));
        BuildSaver.Instance.Add(type, go);
        GameController.Instance.ConsumeItem(type);
    }
}
