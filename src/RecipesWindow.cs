/*
 * Lazily found singleton window listing recipes. On enable, changeReclist turns the player's
 * recipe list into a RecipeList value, destroys existing RecipeItem children, creates one item per
 * matching recipe from ItemsSetup, shows the first in the details panel and colours every item by
 * availability. UpdateAvailability can also be called alone to recolour the current items.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

public class RecipesWindow : MonoBehaviour
{
    static RecipesWindow _instance;
    public static RecipesWindow Instance
    {
        get
        {
            if (_instance == null)
                _instance = GameObject.FindObjectOfType<RecipesWindow>();
            return _instance;
        }
    }
    public GameObject recipeItemPrefab;
    public Transform recipesGridTrf;
    public List<RecipeItem> recipeItems;
    public Color activeColor = Color.white;
    public Color inactiveColor = Color.gray;
    bool isStarted;
    bool isInitialized;
    void Start()
    {
        isStarted = true;
    }

    public void DeleteChildrens(Transform tr)
    {
        foreach (var child in tr.GetComponentsInChildren<RecipeItem>())
            Destroy(child.gameObject);
    }

    void OnEnable()
    {
        changeReclist(GameController.Instance.playerData.recList);
    }
    public void changeReclist(RecipeList recipetype)
    {
        changeReclist(recipetype.ToString());
    }
    public void changeReclist(string recipetype)
    {
        RecipeList reclist = RecipeList.None;
        // Matches by enum name; a string that matches no value falls back to RecipeList.None.
        foreach (RecipeList n in System.Enum.GetValues(typeof(RecipeList)))
        {
            if (recipetype == n.ToString())
            {
                reclist = n;
                break;
            }
        }


        DeleteChildrens(recipesGridTrf);
        // Items are only rebuilt while isInitialized is false.
        if (!isInitialized)
        {
            recipeItems = new List<RecipeItem>();
            foreach (var k in ItemsSetup.Instance.recipes)
            {
                if (k.recList == reclist)
                {
                    var item = Instantiate(recipeItemPrefab).GetComponent<RecipeItem>();
                    item.craftingRecipe = k;
                    item.transform.SetParent(recipesGridTrf, false);
                    // Label such as 'Axe LVL 2'; it is also prepended to the object name.
                    item.text.text = ItemsSetup.Instance.GetName(k.result) + " LVL " + (k.LvlNeed).ToString();
                    item.name = item.text.text + item.name;
                    recipeItems.Add(item);
                }

            }
        }

        // Selecting the first item fills the details panel; with no matching recipes it is left as
        // is.
        if ((recipeItems != null) && (recipeItems.Count > 0))
        {
            recipeItems.First().ItemClick();
        }
        UpdateAvailability();
    }

    public void UpdateAvailability()
    {
        foreach (var recipeItem in recipeItems)
        {
            // A recipe is available only if every ingredient, every needed item and the level
            // check pass.
            bool attention = true;
            foreach (CraftingIngredient n in recipeItem.craftingRecipe.ingredients)
                if (!InventoryBackpack.Instance.itemsDictionary.ContainsKey(n.type) || n.count > InventoryBackpack.Instance.itemsDictionary[n.type].count)
                {
                    attention = false;
                    break;
                }
            if (attention)
                foreach (var n in recipeItem.craftingRecipe.needItems)
                {
                    var haveItem = InventoryBackpack.Instance.HaveItem(n);
                    var isWeapon = GameController.Instance.weaponController.GetNumber(n) >= 0;
                    var isCraftingObject = GameController.Instance.playerController.GetCraftingObject(n) >= 0;
                    // A needed item passes when the player has it as a crafting object, or when it
                    // is in the backpack and also has a weapon number.
                    if ((!haveItem || !isWeapon) && !isCraftingObject)
                    {
                        attention = false;
                        break;
                    }

                }

            attention = attention && (GameController.Instance.playerData.playerLVL >= recipeItem.craftingRecipe.LvlNeed);

            {
                var colors = recipeItem.button.colors;
                colors.normalColor = !attention ? inactiveColor : activeColor;

                // Highlighted copies normal so hovering keeps the tint; ColorBlock is a struct, so
                // the changed copy must be assigned back.
                colors.highlightedColor = colors.normalColor;
                recipeItem.button.colors = colors;
            }
        }
    }
}
