/*
 * Central scene object that routes inventory, crafting, equipment, money, pause and PNG file work
 * to the other controllers and singletons. Looting adds to InventoryBackpack and reports through
 * LootJournal, remembering in canloot whether the items fit. Crafting reads that flag to decide
 * whether ingredients are spent. After Start it waits a frame, loads saved state through the
 * saver, then turns saving on.
 */
using System.Collections;
using System.Collections.Generic;
using System.IO;
using UnityEngine;

public class GameController : MonoBehaviour
{
    private static GameController _instance;
    public static GameController Instance
    {
        get
        {
            // Looked up once in the scene and cached; the search runs again only after the cached
            // object is destroyed or was never found.
            if (_instance == null)
                _instance = FindObjectOfType<GameController>();
            return _instance;
        }
    }

    public PlayerData playerData;
    public WeaponController weaponController;
    public PlayerController playerController;
    public ClothController clothController;
    public MissionController missionController;
    public DayNightSurvival daynight;
    public FogOfWar fog;
    public GameSaver saver;
    public CooldownController cooldown;

    [Header("Prefabs")]
    public GameObject[] trees;
    public GameObject[] rocks;
    public GameObject[] bushes;
    public GameObject[] flowers;
    public GameObject deathParticlePrefab;

    public List<Collider> lootsInRange = new List<Collider>();
    public Transform pltr;

    [Header("UI")]
    public GameObject playingPanel;
    public GameObject inventoryPanel;
    public GameObject craftwindow;
    public GameObject inventorywindow;
    public GameObject marketWindow;
    public GameObject ScreenGameGUI;

    public bool canloot;
    public bool canCook
    {
        get { return playerData.nearFire; }
    }

    void Start()
    {
        StartCoroutine(LoadAfterStart());
    }

    IEnumerator LoadAfterStart()
    {
        // Loading waits one frame after Start, and isSaving is set only after LoadAll has
        // returned, so saving is switched on once loading has finished.
        yield return null;
        saver.LoadAll();
        saver.isSaving = true;
    }

    public void LootTheItem(ItemType type, int count, bool hidden)
    {
        // Zero or negative counts return here without touching canloot, so it keeps its previous
        // value.
        if (count <= 0)
            return;
        canloot = InventoryBackpack.Instance.AddItem(type, count);
        // Hidden loot still updates the inventory and canloot but adds no journal line.
        if (hidden)
            return;
        if (canloot)
            LootJournal.Instance.AddText("+" + count + " " + ItemsSetup.Instance.GetName(type), ItemsSetup.Instance.GetItemSprite(type));
        else
            LootJournal.Instance.AddText("Inventory is full");
    }

    public void ConsumeItem(ItemType type)
    {
        InventoryBackpack.Instance.RemoveItem(type, 1);
        UpdateCraftWindow();
    }

    public void CraftItem(CraftingRecipe recipe)
    {
        LootTheItem(recipe.result, recipe.resultCount, false);
        // Ingredients are removed only when the result fitted into the backpack, as reported
        // through canloot by LootTheItem.
        if (canloot)
            foreach (CraftingIngredient ingredient in recipe.ingredients)
                InventoryBackpack.Instance.RemoveItem(ingredient.type, ingredient.count);
        UpdateCraftWindow();
    }

    void UpdateCraftWindow()
    {
        if (!craftwindow.activeInHierarchy)
            return;
        RecipeDetails.Instance.UpdateCount();
        RecipesWindow.Instance.UpdateAvailability();
    }

    public void Equip(ItemType type)
    {
        int n = weaponController.GetNumber(type);
        // GetNumber gives -1 for a type that is not a weapon, and then nothing changes.
        if (n < 0)
            return;
        weaponController.currentWeapon = weaponController.weapons[n];
        // Only the chosen weapon's model is shown; every other weapon model is hidden.
        foreach (Weapon w in weaponController.weapons)
            if (w.weaponModelObject)
                w.weaponModelObject.SetActive(w == weaponController.currentWeapon);
        if (MagicWeaponParticles.Instance)
            MagicWeaponParticles.Instance.ChangeWeaponTo(weaponController.currentWeapon);
        weaponController.UpdateInterface();
    }

    public void LoadWear(ItemType type)
    {
        clothController.PutOn(type);
    }

    public void GimmeMoney(int money)
    {
        playerData.scores += money;
        FloatedText.Instance.PrintText("+" + money + " gold");
    }

    public void SetPause(bool pause)
    {
        // Pausing freezes scaled time with timeScale 0; resuming always sets 1, not any earlier
        // value.
        Time.timeScale = pause ? 0 : 1;
    }

    public void CloseMarketWindow()
    {
        marketWindow.SetActive(false);
        SetPause(false);
    }

    string FilePath(string name)
    {
        // For example, name "fog" gives fog.png inside the persistent data folder.
        return Path.Combine(Application.persistentDataPath, name + ".png");
    }

    public Texture2D LoadTextureFromFile(string name)
    {
        if (!File.Exists(FilePath(name)))
            return null;
        // The 2 by 2 size is only a starting size; LoadImage resizes the texture to the stored
        // image.
        Texture2D texture = new Texture2D(2, 2);
        texture.LoadImage(File.ReadAllBytes(FilePath(name)));
        return texture;
    }

    public void SaveTextureToFile(Texture2D texture, string name)
    {
        File.WriteAllBytes(FilePath(name), texture.EncodeToPNG());
    }

    public void DeleteFileAt(string name)
    {
        File.Delete(FilePath(name));
    }

    public static Transform FindTransform(Transform root, string name)
    {
        // Depth-first search below root, with root itself excluded: each child is checked, then
        // its subtree, before the next sibling. The first match wins, and null means none.
        for (int i = 0; i < root.childCount; i++)
        {
            Transform child = root.GetChild(i);
            if (child.name == name)
                return child;
            Transform found = FindTransform(child, name);
            if (found != null)
                return found;
        }
        return null;
    }
}
