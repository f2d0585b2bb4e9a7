/*
 * Drives the game through the Play helpers: it loads the menu or a new game, runs text commands
 * such as wait, click and enter, then checks scene objects, inventory, market tabs, controller
 * speeds and PlayerPrefs. The second test points SHEET_BOOKS_DIR at the temp directory and removes
 * it in finally, so tests that run after it do not inherit it.
 */
using System;
using System.IO;
using UnityEngine;
using UnityEngine.UI;
using UnityStandardAssets.Characters.FirstPerson;
using Xunit;
using Object = UnityEngine.Object;

public class StartTests
{
    [Fact]
    public void BookEnablesStartAndGameSceneLoadsWithMarketAndStats()
    {
        Play.Menu();
        var start = Play.Get<Button>("Menu/Start");
        // Start is disabled right after the menu loads and becomes interactable within a 0.1
        // second wait.
        Assert.False(start.interactable);
        Play.Do("wait 0.1");
        Assert.True(start.interactable);
        Play.Do("click Menu/Start", "wait 0.1");

        Assert.NotNull(GameObject.Find("Sky(Clone)"));
        foreach (var tool in new[] { ItemType.Axe, ItemType.PickAxe, ItemType.Knife })
        {
            Assert.Equal(1, InventoryBackpack.Instance.GetItemCount(tool));
            Assert.True(InventoryHotPanel.Instance.itemsDictionary.ContainsKey(tool));
        }
        var tabs = Object.FindObjectOfType<MarketContainer>().tabs;
        // Expects five market tabs holding 3, 2, 2, 0 and 0 children, in that order.
        Assert.Equal(new[] { 3, 2, 2, 0, 0 }, Array.ConvertAll(tabs, t => t.childCount));
        var fpc = Object.FindObjectOfType<FirstPersonController>();
        Assert.Equal(7f, fpc.m_JumpSpeed);
        Assert.Equal(12f, fpc.m_RunSpeed);
        Assert.Equal(new[] { 120, 200, 40 }, new[] { PlayerPrefs.GetInt("treeH"), PlayerPrefs.GetInt("rockH"), PlayerPrefs.GetInt("leafH") });
    }

    [Fact]
    public void MissingBookLeavesStartOff()
    {
        Environment.SetEnvironmentVariable("SHEET_BOOKS_DIR", Path.GetTempPath());
        try
        {
            Play.Menu();
            // The wait is five times the one in the first test, so Start staying off is not just a
            // slow load.
            Play.Do("wait 0.5");
            Assert.False(Play.Get<Button>("Menu/Start").interactable);
        }
        finally
        {
            Environment.SetEnvironmentVariable("SHEET_BOOKS_DIR", null);
        }
    }

    [Fact]
    public void IngredientCountsWhatWasLooted()
    {
        Play.NewGame();
        GameController.Instance.LootTheItem(ItemType.Leaf, 2, true);
        Play.Do("enter Workshop", "click GameGUI/PlayingPanel/TapButton", "wait 0.1");
        var ingredient = Play.Get<IngredientItem>("GameGUI/InventoryPanel/CraftWindow/Details/Ingredients/Ingredient1");
        // Two leaves were looted, so the text reads 2 of 3 and isEnough stays false.
        Assert.Equal("Leaf 2/3", ingredient.text.text);
        Assert.False(ingredient.isEnough);
    }
}
