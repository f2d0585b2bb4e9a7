/*
 * Serializable recipe data: each recipe has counted ingredients, a result type and count, a craft
 * time, alternative tool items and a minimum player level.
 */
using UnityEngine;
using UnityEngine.UI;

[System.Serializable]
public class CraftingIngredient {
    public ItemType type;
    public int count;
}

[System.Serializable]
public class CraftingRecipe{
    public string name;
    public RecipeList recList;
    public ItemType result;
    public CraftingIngredient[] ingredients;
    public int resultCount = 1;
    public float craftTime = 2;
    public ItemType[] needItems;
    public int LvlNeed;
}
