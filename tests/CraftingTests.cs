/*
 * Tests crafting through the UI: loot items, open an area with the tap button, pick a recipe and
 * press Craft, then check bag counts, axe durability, skill steps and button text. Open loots 4 of
 * each listed item, so a type listed twice gives 8. Pick reaches only rows named with LVL 1.
 * Active counts a row as active when its normal colour is white.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class CraftingTests
{
    const string W = "GameGUI/InventoryPanel/CraftWindow/", Tap = "click GameGUI/PlayingPanel/TapButton";

    static GameController G => GameController.Instance;
    static InventoryBackpack Bag => InventoryBackpack.Instance;
    static Weapon Axe => WeaponController.Instance.weapons[1];
    static int Steps(Skills s) => SkillController.Instance.skills.First(k => k.skillType == s).steps;
    static string Button => RecipeDetails.Instance.CraftButtonText.text;

    static void Open(string area, params ItemType[] loot)
    {
        Play.NewGame();
        foreach (var t in loot)
            G.LootTheItem(t, 4, true);
        Play.Do("enter " + area, Tap, "wait 0.1");
    }

    static string Pick(string recipe) => Play.Do("click " + W + "Grid/" + recipe + " LVL 1RecipeItem(Clone)");

    static string Craft() => Play.Do("click " + W + "Details/CraftButton", "wait 3");

    static bool[] Active() => RecipesWindow.Instance.recipeItems.Select(i => i.button.colors.normalColor == Color.white).ToArray();

    static string[] Journal() => GameObject.Find("GameGUI/LootJournal").GetComponentsInChildren<LootJournalItem>().Select(i => i.text.text).ToArray();

    [Fact]
    public void CraftWoodWallWithTheAxeAtTheWorkshop()
    {
        Play.NewGame();
        Play.Do("send GameController LootTheItem Wood 8 false", "send GameController Equip Axe", "enter Workshop", Tap, "wait 0.1");
        Assert.Equal(0f, Time.timeScale);
        Assert.Equal(new[] { "Rope LVL 1", "Wood wall LVL 1", "Jacket LVL 1", "Map LVL 3" },
            RecipesWindow.Instance.recipeItems.Select(i => i.text.text));
        Pick("Wood wall");
        Assert.Equal("Wood wall", RecipeDetails.Instance.Recname.text);
        Assert.Equal("Wood 8/4", RecipeDetails.Instance.ingredients[0].text.text);
        Play.Do("click " + W + "Details/CraftButton", "wait 1");
        Assert.Equal(0.01f, Time.timeScale);
        Assert.NotEqual(0f, GameObject.Find("GameGUI/Cooldown/Arrow").transform.rotation.z);
        Play.Do("wait 2");
        Assert.Equal(4, Bag.GetItemCount(ItemType.Wood));
        Assert.Equal(1, Bag.GetItemCount(ItemType.WoodWall));
        Assert.Equal(50f, Axe.durability);
        Assert.Equal(2, Steps(Skills.Crafting));
        Play.Do("exit Workshop");
        Assert.Equal(RecipeList.None, G.playerData.recList);
    }

    [Fact]
    public void RecipesAreActiveOnlyWithIngredientsToolsObjectAndLevel()
    {
        Open("Workshop", ItemType.Leaf, ItemType.Wood, ItemType.Rope);
        Assert.Equal(new[] { true, true, false, false }, Active());
        Play.Do("click GameGUI/InventoryPanel/Close", "enter Workbench", "send GameController ConsumeItem Axe");
        // Set before the tap, so the window it opens is expected to see level 3.
        G.playerData.playerLVL = 3;
        Play.Do(Tap, "wait 0.1");
        Assert.Equal(new[] { true, false, true, true }, Active());
    }

    [Fact]
    public void CraftButtonTellsWhatIsMissing()
    {
        Open("Workshop", ItemType.Leaf);
        Assert.Equal("Craft", Button);
        Pick("Jacket");
        Assert.Equal(("Rope 0/2", "Earn Rope", "Workbench"), (RecipeDetails.Instance.ingredients[0].text.text,
            RecipeDetails.Instance.earnButton.GetComponentInChildren<Text>().text, RecipeDetails.Instance.ingredients[1].text.text));
        Play.Do("click " + W + "Grid/Map LVL 3RecipeItem(Clone)");
        Assert.Equal("Level 3 is required", Button);
        // Capping maxSize at the current total makes the bag exactly full, leaving no room for a
        // craft's result.
        Bag.maxSize = Bag.itemsDictionary.Values.Sum(p => p.count);
        Pick("Rope");
        Assert.Equal("Inventory    is full", Button);
        Open("Campfire", ItemType.Meat);
        Assert.Equal("Craft", Button);
        Play.Do("exit Campfire");
        Pick("Cooked meat");
        Assert.Equal("Campfire is required", Button);
    }

    /// <summary>
    /// Each craft is expected to cost 50 durability. From 50, the first craft breaks one of two
    /// axes and leaves the other at 100; the second breaks the last, falling back to Fists. Wood 4
    /// + 4 = 8 covers two crafts of 4, so the third adds no wall.
    /// </summary>
    [Fact]
    public void TheAxeWearsAndBreaks()
    {
        Open("Workshop", ItemType.Wood, ItemType.Wood);
        Play.Do("send GameController LootTheItem Axe 1 true", "send GameController Equip Axe");
        Pick("Wood wall");
        Axe.durability = 50;
        Craft();
        Assert.Equal((1, 100f, ItemType.Axe), (Bag.GetItemCount(ItemType.Axe), Axe.durability, WeaponController.Instance.currentWeapon.itemType));
        Axe.durability = 50;
        Craft();
        Assert.False(Bag.HaveItem(ItemType.Axe));
        Assert.Equal(ItemType.Fists, WeaponController.Instance.currentWeapon.itemType);
        Assert.Contains("Axe is broken", Journal());
        Craft();
        Assert.Equal(2, Bag.GetItemCount(ItemType.WoodWall));
    }

    /// <summary>
    /// Cooking must give Cooking, not Crafting, 2 steps, and adding 18 makes 20, expected as level
    /// 1 with 10 steps. A rope craft into a full bag must keep 4 leaves and 4 ropes, add no steps
    /// and log a full-inventory line.
    /// </summary>
    [Fact]
    public void StepsGoToTheListsSkillOnlyWhenTheResultFits()
    {
        Open("Campfire", ItemType.Meat);
        Craft();
        Assert.Equal((2, 0), (Steps(Skills.Cooking), Steps(Skills.Crafting)));
        SkillController.Instance.AddStep(Skills.Cooking, 18);
        Assert.Equal((1, 10), (SkillController.Instance.skills.First(k => k.skillType == Skills.Cooking).level, Steps(Skills.Cooking)));
        Open("Workshop", ItemType.Leaf, ItemType.Rope);
        Bag.maxSize = Bag.itemsDictionary.Values.Sum(p => p.count);
        Pick("Rope");
        Craft();
        Assert.Equal((4, 4, 0), (Bag.GetItemCount(ItemType.Leaf), Bag.GetItemCount(ItemType.Rope), Steps(Skills.Crafting)));
        Assert.Contains("Inventory is full", Journal());
    }
}
