/*
 * A LootItem that can fill its loot from GradeGenerator by grade, runs the base Start, then trims
 * the list to capacity.
 */
using UnityEngine;

public class Chest : LootItem
{

    [Header("Chest")]
    public int maxCapacitySize = 100;
    public itemsGrade grade;
    public bool generate;

    protected override void Start()
    {
        if (generate)
        {
            loot = GradeGenerator.Instance.GenerateLoot(grade);
        }
        base.Start();

        if (loot.Count > maxCapacitySize)
        {
            print("too mush items in " + name);
            // Keeps the first maxCapacitySize entries; for example, 120 entries with capacity 100
            // drops the 20 from index 100.
            loot.RemoveRange(maxCapacitySize, loot.Count - maxCapacitySize);
        }
    }
}
