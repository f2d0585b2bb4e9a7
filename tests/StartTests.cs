using UnityEngine;
using Xunit;

public class StartTests
{
    [Fact]
    public void IngredientCountsWhatWasLooted()
    {
        Play.NewGame();
        GameController.Instance.LootTheItem(ItemType.Leaf, 2, true);
        Play.Do("enter Workshop", "click GameGUI/PlayingPanel/TapButton", "wait 0.1");
        var ingredient = Play.Get<IngredientItem>("GameGUI/InventoryPanel/CraftWindow/Details/Ingredients/Ingredient1");
        Assert.Equal("Leaf 2/3", ingredient.text.text);
        Assert.False(ingredient.isEnough);
    }
}
