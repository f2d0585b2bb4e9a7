/*
 * Tests loot: taking items, journal and floating text, the stats panel, collected spots across
 * runs, count rolling, merging, graded loot and journal queueing. L builds a Loot entry, and N
 * flattens a LootItem's entries into min, max and chance triples. Add puts a new LootItem or Chest
 * with the given entries on a fresh object; tests wait 0.1 s before reading its results.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class LootTests
{
    static Loot L(ItemType item, int min, int max, int chance = 0)
    {
        return new Loot { item = item, minCount = min, maxCount = max, chance = chance };
    }

    static int[] N(LootItem i) => i.loot.SelectMany(l => new[] { l.minCount, l.maxCount, l.chance }).ToArray();

    static T Add<T>(params Loot[] loot) where T : LootItem
    {
        var item = new GameObject("Test").AddComponent<T>();
        item.loot.AddRange(loot);
        return item;
    }

    /// <summary>
    /// Emptying must untag the chest, destroy the chicken and drop it from lootsInRange. A
    /// self-destroying bush must show a death particle and still exist at 1.4 s, but not at 1.6 s.
    /// </summary>
    [Fact]
    public void TakingTheLastItemEmptiesTheLoot()
    {
        Play.NewGame();
        var chicken = GameObject.Find("Chicken");
        // Added by hand so its removal can be checked.
        GameController.Instance.lootsInRange.Add(chicken.GetComponent<Collider>());
        Play.Do("send Chest TakeItem 0", "send Chest TakeItem 0", "send Chicken TakeItem 0");
        Assert.Equal("Untagged", GameObject.Find("Chest").tag);
        Assert.False(chicken);
        Assert.Empty(GameController.Instance.lootsInRange);
        var bush = GameObject.Find("BerryBush");
        Play.Do("send BerryBush SelfDistruction", "wait 1.4");
        Assert.True(GameObject.Find("DeathParticle(Clone)") && bush);
        Play.Do("wait 0.2");
        Assert.False(bush);
    }

    /// <summary>
    /// Only one journal line, +3 Wood, is expected, though Stone is also looted with True. The
    /// money text must float down and fade, and be gone by 2.1 s.
    /// </summary>
    [Fact]
    public void LootShowsInJournalMoneyFloats()
    {
        Play.NewGame();
        Play.Do("send GameController LootTheItem Wood 3 false", "send GameController LootTheItem Stone 1 true", "send GameController GimmeMoney 10", "wait 1");
        var line = GameObject.Find("GameGUI/LootJournal").transform.GetChild(0);
        Assert.Equal("+3 Wood", line.Find("Text").GetComponent<Text>().text);
        Assert.Equal(1, line.parent.childCount);
        var floated = GameObject.Find("GameGUI/FloatedText").transform.GetChild(0);
        Assert.True(floated.localPosition.y < 0 && floated.GetComponent<Text>().color.a < 1);
        Play.Do("wait 1.1");
        Assert.False(floated);
    }

    /// <summary>
    /// Gold reads 0 at 2.9 s and 10 at 3.1 s, so the panel refreshes at 3 s.
    /// </summary>
    [Fact]
    public void StatsPanelRefreshesEveryThreeSeconds()
    {
        Play.NewGame();
        Play.Do("click GameGUI/PlayingPanel/Inventory", "send GameController GimmeMoney 10", "wait 2.9");
        var stats = Play.Get<InventoryStats>("GameGUI/InventoryPanel/InventoryWindow");
        Assert.Equal("100/100 100/100 100/100 100/100 0", string.Join(" ", new[] { stats.Health, stats.Energy, stats.Food, stats.Oxygen, stats.Gold }.Select(t => t.text)));
        Play.Do("wait 0.2");
        Assert.Equal("10", stats.Gold.text);
    }

    /// <summary>
    /// A spot emptied by Set 0 must stay empty in a new game on the same save folder until Set 1
    /// refills it.
    /// </summary>
    [Fact]
    public void TakenSpotStaysEmptyNextRun()
    {
        Play.NewGame();
        var save = Application.persistentDataPath;
        Play.Do("send Tree1 Set 0");
        Play.NewGame(save);
        Assert.Equal(0, GameObject.Find("Tree1").transform.childCount);
        Play.Do("send Tree1 Set 1");
        Assert.Equal(1, GameObject.Find("Tree1").transform.childCount);
    }

    /// <summary>
    /// With chance 100, the range 1..4 rolls to 4; with chance 0, the range 2..5 rolls to 2. Both
    /// counts are fixed and chance cleared, giving 4,4,0,2,2,0. An entry with isRandomized keeps
    /// 1,4,100.
    /// </summary>
    [Fact]
    public void CountsAreRolledByChanceOnce()
    {
        Play.NewGame();
        var rolled = Add<LootItem>(L(ItemType.Wood, 1, 4, 100), L(ItemType.Leaf, 2, 5));
        var kept = Add<LootItem>(L(ItemType.Wood, 1, 4, 100));
        kept.isRandomized = true;
        Play.Do("wait 0.1");
        Assert.Equal(new[] { 4, 4, 0, 2, 2, 0 }, N(rolled));
        Assert.Equal(new[] { 1, 4, 100 }, N(kept));
    }

    [Fact]
    public void GeneratedLootMergesUpToTheLimit()
    {
        Play.NewGame();
        var bush = Play.Get<LootItem>("BerryBush");
        // Assert.Equal enumerates the lazy Select, so each wait runs just before its read. The
        // third read is 5 rather than 6, the cap on merging.
        Assert.Equal(new[] { 2, 4, 5 }, new[] { 0, 0, 0 }.Select(_ => { Play.Do("wait 5"); return bush.loot.Single().maxCount; }));
        Play.Do("send BerryBush TakeItem 0");
        // Adding after emptying must retag the bush Loot and keep one entry with minCount 3.
        bush.AddLoot(L(ItemType.Stone, 1, 3, 100));
        Assert.Equal("Loot", bush.tag);
        Assert.Equal(3, bush.loot.Single().minCount);
    }

    /// <summary>
    /// Rare loot must be sorted by grade, with exactly two Low and at most one Rare among at most
    /// five entries. A chest with maxCapacitySize 1 keeps only its first entry, Wood.
    /// </summary>
    [Fact]
    public void GradeLootWithinCapacity()
    {
        Play.NewGame();
        var loot = GradeGenerator.Instance.GenerateLoot(itemsGrade.Rare);
        var grades = loot.Select(l => ItemsSetup.Instance.GetStats(l.item).Grade).ToList();
        Assert.Equal(grades.OrderBy(g => g), grades);
        Assert.Equal(2, grades.Count(g => g == itemsGrade.Low));
        Assert.True(grades.Count(g => g == itemsGrade.Rare) <= 1 && grades.Count <= 5);
        Assert.All(loot.Take(2), l => Assert.InRange(l.minCount, 2, 8));
        // Forty draws are used since one draw need not reach the upper bound 2.
        Assert.Contains(2, Enumerable.Range(0, 40).Select(_ => GradeGenerator.Instance.GenLoot(1, 2, new() { ItemType.Rope }).maxCount));
        Assert.InRange(Play.Get<Chest>("GradeChest").loot.Count, 2, 3);
        var small = Add<Chest>(L(ItemType.Wood, 1, 1), L(ItemType.Stone, 1, 1), L(ItemType.Leaf, 1, 1));
        small.maxCapacitySize = 1;
        Play.Do("wait 0.1");
        Assert.Equal(ItemType.Wood, small.loot.Single().item);
    }

    /// <summary>
    /// Of five lines, only three show at once and the rest wait inactive. After 3 s, two remain,
    /// and the second is the AddText line with its Frame hidden. All are gone by 6.1 s.
    /// </summary>
    [Fact]
    public void JournalQueuesLinesPastThree()
    {
        Play.NewGame();
        var journal = GameObject.Find("GameGUI/LootJournal").transform;
        foreach (var t in new[] { "Wood", "Stone", "Leaf", "Rope" })
            Play.Do("send GameController LootTheItem " + t + " 1 false");
        LootJournal.Instance.AddText("No icon");
        Play.Do("wait 0.1");
        Assert.Equal(new[] { true, true, true, false, false }, Enumerable.Range(0, 5).Select(i => journal.GetChild(i).gameObject.activeSelf));
        Play.Do("wait 3");
        Assert.Equal(2, journal.childCount);
        Assert.True(journal.GetChild(1).gameObject.activeSelf && !journal.GetChild(1).Find("Frame").gameObject.activeSelf);
        Play.Do("wait 3.1");
        Assert.Equal(0, journal.childCount);
    }
}
