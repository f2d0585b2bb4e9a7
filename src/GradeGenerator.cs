/*
 * Builds random loot lists by item grade. On first access, Instance finds the scene object and
 * sorts the items known to ItemsSetup into per-grade lists. GenerateLoot takes a grade's table
 * from GetChance. For each slot it rolls a percentage to decide whether to add one random item
 * with a random stack size from the low, normal or rare list.
 */
using System.Collections.Generic;
using UnityEngine;

public class GradeGenerator : MonoBehaviour {
    static GradeGenerator _instance;
    /// <summary>
    /// For each tier (L, N, R) this holds the number of slots to roll and the inclusive range of
    /// stack sizes. LowK, NormalK and Rare are thresholds compared with a roll from 0 to 99.
    /// </summary>
    private struct Chance {
        public float LowK;
        public int countLSlot;
        public int countLObjmin;
        public int countLObjmax;

        public float NormalK;
        public int countNSlot;
        public int countNObjmin;
        public int countNObjmax;

        public float Rare;
        public int countRSlot;
        public int countRObjmin;
        public int countRObjmax;
    }
    /// <summary>
    /// CollectItems overwrites all four lists on first Instance access, so values set in the
    /// inspector do not survive.
    /// </summary>
    [SerializeField]
    List<ItemType> mapGradeItems;
    [SerializeField]
    List<ItemType> lowGradeItems;
    [SerializeField]
    List<ItemType> normalGradeItems;
    [SerializeField]
    List<ItemType> rareGradeItems;
    Dictionary<ItemType, ItemStats> items;
    /// <summary>
    /// Lazy lookup: the first access finds the scene object and collects its items once. With no
    /// GradeGenerator in the scene, the CollectItems call throws.
    /// </summary>
    public static GradeGenerator Instance {
        get {
            if(_instance == null) {
                _instance = FindObjectOfType<GradeGenerator>();
                _instance.CollectItems();
            }
            return _instance;
        }
    }
    /// <summary>
    /// A grade outside these four cases returns an all-zero table, which gives no slots and an
    /// empty loot list. Low grade has no rare slots and a threshold of -1.
    /// </summary>
    Chance GetChance(itemsGrade grade) {
        Chance chance = new Chance();

        switch(grade) {
            case itemsGrade.Map: {
                    chance.countLSlot = 1;
                    chance.countLObjmin = 2;
                    chance.countLObjmax = 8;

                    chance.countNSlot = 1;
                    chance.countNObjmin = 1;
                    chance.countNObjmax = 2;

                    chance.countRSlot = 1;
                    chance.countRObjmin = 1;
                    chance.countRObjmax = 2;

                    chance.LowK = 50;
                    chance.NormalK = 15;
                    chance.Rare = 5;
                };
                break;
            case itemsGrade.Low: {
                    chance.countLSlot = 2;
                    chance.countLObjmin = 2;
                    chance.countLObjmax = 8;

                    chance.countNSlot = 1;
                    chance.countNObjmin = 1;
                    chance.countNObjmax = 2;

                    chance.countRSlot = 0;
                    chance.countRObjmin = 0;
                    chance.countRObjmax = 0;

                    chance.LowK = 100;
                    chance.NormalK = 25;
                    chance.Rare = -1;
                }
                break;
            case itemsGrade.Normal: {
                    chance.countLSlot = 2;
                    chance.countLObjmin = 2;
                    chance.countLObjmax = 8;

                    chance.countNSlot = 1;
                    chance.countNObjmin = 1;
                    chance.countNObjmax = 2;

                    chance.countRSlot = 1;
                    chance.countRObjmin = 1;
                    chance.countRObjmax = 2;

                    chance.LowK = 100;
                    chance.NormalK = 75;
                    chance.Rare = 10;
                }
                break;
            case itemsGrade.Rare: {
                    chance.countLSlot = 2;
                    chance.countLObjmin = 2;
                    chance.countLObjmax = 8;

                    chance.countNSlot = 2;
                    chance.countNObjmin = 1;
                    chance.countNObjmax = 2;

                    chance.countRSlot = 1;
                    chance.countRObjmin = 1;
                    chance.countRObjmax = 2;

                    chance.LowK = 100;
                    chance.NormalK = 75;
                    chance.Rare = 50;
                }
                break;
        }

        return chance;
    }
    /// <summary>
    /// Items without an ItemsSetup entry are skipped, and grades other than the four listed are
    /// ignored.
    /// </summary>
    void CollectItems() {
        items = ItemsSetup.Instance.itemsDictionary;

        mapGradeItems = new List<ItemType>();
        lowGradeItems = new List<ItemType>();
        normalGradeItems = new List<ItemType>();
        rareGradeItems = new List<ItemType>();

        foreach(ItemType it in System.Enum.GetValues(typeof(ItemType))) {
            if(!items.ContainsKey(it))
                continue;

            if(items[it].Grade == itemsGrade.Map)
                mapGradeItems.Add(it);
            else if(items[it].Grade == itemsGrade.Low)
                lowGradeItems.Add(it);
            else if(items[it].Grade == itemsGrade.Normal)
                normalGradeItems.Add(it);
            else if(items[it].Grade == itemsGrade.Rare)
                rareGradeItems.Add(it);
        }
    }

    /// <summary>
    /// The list must not be empty, or the indexing throws. The integer Random.Range excludes its
    /// upper bound, hence max + 1: with min 2 and max 8 the stack is 2 to 8. minCount equals
    /// maxCount, so the amount is fixed.
    /// </summary>
    public Loot GenLoot(int min, int max, List<ItemType> list) {
        Loot loot = new Loot();

        loot.item = list[Random.Range(0, list.Count)];
        loot.name = loot.item.ToString();
        loot.maxCount = Random.Range(min, max + 1);
        loot.minCount = loot.maxCount;

        return loot;
    }
    public List<Loot> GenerateLoot(itemsGrade grade) {
        List<Loot> output = new List<Loot>();
        Chance chance = GetChance(grade);

        for(int i = 0; i < chance.countLSlot; i++) {
            // The roll is an integer from 0 to 99 and the test is <=. A threshold of 100 always
            // passes, 50 passes 51 of 100 rolls, and -1 never passes. Map grade draws from the
            // low, normal and rare lists too.
            if(Random.Range(0, 100) <= chance.LowK)
                output.Add(GenLoot(chance.countLObjmin, chance.countLObjmax, lowGradeItems));
        }
        for(int i = 0; i < chance.countNSlot; i++) {
            if(Random.Range(0, 100) <= chance.NormalK)
                output.Add(GenLoot(chance.countNObjmin, chance.countNObjmax, normalGradeItems));
        }
        for(int i = 0; i < chance.countRSlot; i++) {
            if(Random.Range(0, 100) <= chance.Rare)
                output.Add(GenLoot(chance.countRObjmin, chance.countRObjmax, rareGradeItems));
        }

        return output;
    }
}
