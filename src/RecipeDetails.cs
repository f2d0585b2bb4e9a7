/*
 * Shows one recipe in a details panel and runs the crafting of it. Set fills a fixed row of child
 * IngredientItem slots: the recipe's ingredients come first, in order, and the needItems slots
 * follow them. UpdateCount, CheckCanCraft and CraftTheItem all rely on that slot layout, and all
 * of them read recipe, so Set must run before them. Craft checks CheckCanCraft and then starts a
 * cooldown whose callback, CraftTheItem, creates the item, wears down a tool and awards skill
 * steps.
 */
using UnityEngine;
using UnityEngine.UI;

public class RecipeDetails : MonoBehaviour
{
    private static RecipeDetails _instance;

    [Header("References")]
    public Transform ingredientContainer;
    public Image icon;
    public Text Recname;
    public Image CraftButton;
    public Text CraftButtonText;
    public Text AttText;
    public AudioSource soundCraft;
    public GameObject earnButton;
    /// <summary>
    /// Finds the first RecipeDetails in the scene on first access and caches it.
    /// </summary>
    public static RecipeDetails Instance
    {
        get
        {
            if (_instance == null)
                _instance = GameObject.FindObjectOfType<RecipeDetails>();
            return _instance;
        }
    }

    IngredientItem[] _ingredients;
    /// <summary>
    /// The slot array is collected from the container once, on first access, and reused after that.
    /// </summary>
    public IngredientItem[] ingredients
    {
        get
        {
            if (_ingredients == null)
                _ingredients = ingredientContainer.GetComponentsInChildren<IngredientItem>();
            return _ingredients;
        }
    }

    public CraftingRecipe recipe;
    [HideInInspector]
    public ItemType neededItem;
    [HideInInspector]
    public int neededItemCount;
    public void Set(CraftingRecipe rcp)
    {
        recipe = rcp;
        icon.sprite = ItemsSetup.Instance.GetItemSprite(rcp.result);
        Recname.text = ItemsSetup.Instance.GetName(rcp.result);
        // Slot i shows ingredient i while i is below the ingredient count, and the remaining slots
        // are hidden. For example, with 2 ingredients and 5 slots, slots 0 and 1 are active.
        for (int i = 0; i < ingredients.Length; i++)
        {
            if (i < rcp.ingredients.Length)
            {
                ingredients[i].gameObject.SetActive(true);
                ingredients[i].Set(rcp.ingredients[i]);
            }
            else
                ingredients[i].gameObject.SetActive(false);
        }
        // j indexes needItems in the slots after the ingredients, and only j == 0 stays visible.
        // For example, with 2 ingredients, 3 needItems and 6 slots, slot 2 shows needItems[0],
        // slots 3 and 4 are filled but hidden, and slot 5 is hidden.
        int j = 0;
        for (int i = rcp.ingredients.Length; i < ingredients.Length; i++)
        {

            if (j < rcp.needItems.Length)
            {
                ingredients[i].gameObject.SetActive(true);
                ingredients[i].Set(rcp.needItems[j]);
            }
            else
                ingredients[i].gameObject.SetActive(false);
            if (j > 0)
                ingredients[i].gameObject.SetActive(false);
            ++j;
        }
        // it and count keep the last missing ingredient and its shortfall. For example, if the
        // recipe needs 5 wood and the backpack has 3, count becomes 2.
        int counter = 0;
        var it = ItemType.None;
        int count = 0;
        for (int i = 0; i < recipe.ingredients.Length; ++i)
        {
            if (ingredients[i].isEnough)
                ++counter;
            else
            {
                it = ingredients[i].Type;
                count = recipe.ingredients[i].count - InventoryBackpack.Instance.GetItemCount(it);
            }
        }
        // The earn button appears only when exactly one ingredient is short. When all ingredients
        // are present, counter equals Length, not Length - 1, so the button is hidden.
        if (counter == recipe.ingredients.Length - 1)
        {
          
            print("ShowButton " + it.ToString());
            earnButton.SetActive(true);
            earnButton.GetComponentInChildren<Text>().text = "Earn " + it.ToString();
            neededItem = it;
            neededItemCount = count;
        }
        else
            earnButton.SetActive(false);
        UpdateCount();
    }

    public void UpdateCount()
    {

        for (int i = 0; i < recipe.ingredients.Length; i++)
            ingredients[i].UpdateCount();
        // skip is the index of the first needItems slot. The first need item the player holds
        // becomes the only visible one, and if none is held, the visibility set by Set stays as it
        // was.
        var skip = recipe.ingredients.Length;
        for (int i = 0; i < recipe.needItems.Length; i++)
        {
            ingredients[i + skip].UpdateContains();
            if (ingredients[i + skip].isEnough)
            {
                for (int j = 0; j < recipe.needItems.Length; ++j)
                {
                    ingredients[j + skip].gameObject.SetActive(false);
                }
                ingredients[i + skip].gameObject.SetActive(true);
                break;
            }
        }
        // CheckCanCraft can enable AttText when the inventory is full. AttText is hidden again
        // only once crafting becomes possible.
        if (!CheckCanCraft())
            CraftButton.color = Color.red;
        else
        {
            AttText.enabled = false;
            CraftButton.color = Color.white;
        }
    }

    public void Craft()
    {
        if (CheckCanCraft())
        {

            soundCraft.Play();
            // CraftTheItem runs later as the cooldown callback, after recipe.craftTime, and it
            // does not call CheckCanCraft again.
            GameController.Instance.cooldown.StartCooldown(CraftTheItem, recipe.craftTime, true);
        }
    }

    void CraftTheItem()
    {
        GameController.Instance.CraftItem(recipe);

        if (GameController.Instance.canloot)
        {
            // The loop handles only the first needed item the player holds. If that item is not a
            // weapon, GetNumber returns -1, and the loop stops without reducing any durability.
            for (int i = 0; i < recipe.needItems.Length; ++i)
            {
                var it = recipe.needItems[i];
                if (InventoryBackpack.Instance.HaveItem(it))
                {
                    var arm = GameController.Instance.weaponController.GetNumber(it);
                    if (arm == -1)
                    {
                        arm = GameController.Instance.playerController.GetCraftingObject(it);
                        break; // если не оружие -> break;
                    }
                    var weapon = WeaponController.Instance.GetWeapon(arm);
                    weapon.durability -= weapon.durabilityOnCraft;

                    // For example, durability 3 with durabilityOnCraft 5 drops to -2 and the
                    // weapon breaks. It is reset to full, unenchanted, one copy is consumed, and
                    // Fists are equipped if it was the current weapon and none remain.
                    if (weapon.durability <= 0)
                    {

                        weapon.durability = weapon.durabilityMax;

                        weapon.isEnchanted = false;
                        GameController.Instance.ConsumeItem(weapon.itemType);
                        LootJournal.Instance.AddText(weapon.itemType.ToString() + " is broken", ItemsSetup.Instance.GetItemSprite(weapon.itemType));
                        if (WeaponController.Instance.currentWeapon.itemType == weapon.itemType)
                        {
                            if (!InventoryBackpack.Instance.itemsDictionary.ContainsKey(weapon.itemType))
                            {
                                GameController.Instance.Equip(ItemType.Fists);
                            }
                        }
                    }
                    break;
                }
            }
            // Buildings recipes give 3 steps, and the other listed categories give 2 each.
            // Categories not listed here award no skill.
            if (recipe.recList == RecipeList.Buildings)
                SkillController.Instance.AddStep(Skills.Building, 3);
            else if (recipe.recList == RecipeList.Crafting)
                SkillController.Instance.AddStep(Skills.Crafting, 2);
            else if (recipe.recList == RecipeList.Clothes)
                SkillController.Instance.AddStep(Skills.Clothier, 2);
            else if (recipe.recList == RecipeList.Weapons)
                SkillController.Instance.AddStep(Skills.Gunsmith, 2);
            else if (recipe.recList == RecipeList.Cook || recipe.recList == RecipeList.Chemistry)
                SkillController.Instance.AddStep(Skills.Cooking, 2);
            GameController.Instance.weaponController.UpdateInterface();
            AnalyticsManager.Instance.pSetEventKeyVal("Craft Item", recipe.result.ToString());
        }
    }
    /// <summary>
    /// Besides returning the verdict, this sets CraftButtonText and may enable AttText. The checks
    /// run in this order: level, backpack space, tool, ingredients, campfire.
    /// </summary>
    public bool CheckCanCraft()
    {
        bool result = true;
        if (GameController.Instance.playerData.playerLVL >= recipe.LvlNeed)
        {
            CraftButtonText.text = "Craft";
            // A full backpack still passes when it already has an entry for the result type.
            // AttText is enabled in either case.
            if (InventoryBackpack.Instance.FreeSpaceForItem(recipe.result) >= recipe.resultCount)
                result = true;
            else
            {
                result = false;
                AttText.enabled = true;
                if (InventoryBackpack.Instance.itemsDictionary.ContainsKey(recipe.result))
                    result = true;
                else
                    CraftButtonText.text = "Inventory    is full";
            }
            // Passes if any needItems slot is enough, or if the player controller finds a crafting
            // object for that slot's type. With no needItems the loop never runs, and result stays
            // true.
            if (result)
                for (int i = recipe.ingredients.Length; i < recipe.needItems.Length + recipe.ingredients.Length; ++i)
                {
                    result = false;
                    if (ingredients[i].isEnough)
                    {
                        result = true;
                        break;
                    }

                    if (GameController.Instance.playerController.GetCraftingObject(ingredients[i].Type) != -1)
                    {
                        result = true;
                        break;
                    }
                    
                }
            // Every ingredient slot must report isEnough.
            if (result)
                for (int i = 0; i < recipe.ingredients.Length; i++)
                    if (!ingredients[i].isEnough)
                    {
                        result = false;
                        break;
                    }
            // Cook recipes also need canCook. This can replace the "Craft" text even when all the
            // earlier checks passed.
            if (recipe.recList == RecipeList.Cook)
                if (!GameController.Instance.canCook ){
                result = false;
                CraftButtonText.text = "Campfire is required";

				}
        }
        else
        {
            result = false;
            CraftButtonText.text = "Level " + recipe.LvlNeed.ToString() + " is required";
        }
        return result;
    }
}
