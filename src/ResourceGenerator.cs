using UnityEngine;
using System.Collections.Generic;

// Resources should be situated over some chest 
[RequireComponent(typeof(LootItem))]
public class ResourceGenerator : MonoBehaviour
{
    /// <summary>
    /// Items that will be added over time
    /// </summary>
    public List<Loot> loots;

    private float spawnTimer;
    public float spawntime = 5f;

    void Start()
    {
        spawnTimer = spawntime;
    }

    void Update()
    {
        spawnTimer -= Time.deltaTime;
        if (spawnTimer < 0)
        {
            spawnTimer = spawntime;
            AddResources();
        }
    }

    public void AddResources()
    {
        LootItem lootInstance = GetComponent<LootItem>();

        for (int itemIndex = 0; itemIndex < loots.Count; itemIndex++)
        {
            // Make copy of loot;
            Loot currentResource = loots[itemIndex].GetCopy();
            lootInstance.AddLoot(currentResource);
        }
    }
}
