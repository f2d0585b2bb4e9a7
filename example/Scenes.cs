/*
 * Builds the game's two scenes entirely in code: scene 0 is a menu with a Start button, and scene
 * 1 is the playable world. Game first fills an inactive "Prefabs" holder with template objects,
 * then configures item and recipe tables. It then lays out the player, camera, weapons, UI panels,
 * controllers, world objects and sound table, wiring buttons to component methods. The helper
 * methods at the bottom create bare objects, UI elements, blank sprites and meshes, and data
 * records. Register must run before a scene loads so that each scene index maps to its builder.
 */
using System;
using System.Collections.Generic;
using System.Reflection;
using UnityEditor.Events;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using UnityStandardAssets.Characters.FirstPerson;

public static class Scenes
{
    public static void Register()
    {
        // Scene 0 is built by Menu and scene 1 by Game; Program.Start calls this before
        // LoadScene(0).
        SceneManager.Register(0, Menu);
        SceneManager.Register(1, Game);
    }

    static void Menu()
    {
        var menu = Ui("Menu", null);
        var start = Button("Start", menu.transform, "Start");
        // This is a runtime listener, so pressing Start loads scene 1, which runs Game.
        start.onClick.AddListener(() => SceneManager.LoadScene(1));
        new GameObject("EXLLoader").AddComponent<EXLLoader>().startGame = start;
    }

    static void Game()
    {
        // The holder is inactive, so everything parented under it stays inactive and invisible to
        // GameObject.Find. These objects only serve as templates referenced by items, controllers
        // and UI containers.
        var assets = new GameObject("Prefabs");
        assets.SetActive(false);
        var prefabs = assets.transform;

        var death = Obj("DeathParticle", prefabs);
        death.AddComponent<StartParticleOnEnable>().deactivateAfter = 1f;
        death.AddComponent<DestroyMeAfter>().timer = 2f;
        // Building templates get a 2 x 2 x 0.2 box collider, a blank mesh and a
        // ReferenceOnMeshFilter.
        var wall = Building("WoodWall", prefabs);
        var workbenchBuilding = Building("WorkbenchBuilding", prefabs);
        workbenchBuilding.AddComponent<CraftingObject>().currentType = ItemType.Workbench;
        var campfireBuilding = Building("CampfireBuilding", prefabs);
        campfireBuilding.AddComponent<CampfireZone>();

        // Items that carry a prefab can be placed or spawned. BuildSaver.Start instantiates
        // GetStats(type).prefab for each saved build, so a buildable type needs a prefab here.
        var setup = Obj("ItemsSetup", null).AddComponent<ItemsSetup>();
        setup.items = new List<ItemStats>
        {
            Item(ItemType.Wood, "Wood", itemsGrade.Low), Item(ItemType.Stone, "Stone", itemsGrade.Low),
            Item(ItemType.Leaf, "Leaf", itemsGrade.Low), Item(ItemType.Rope, "Rope", itemsGrade.Normal),
            Item(ItemType.Meat, "Meat", itemsGrade.Normal), Item(ItemType.CookedMeat, "Cooked meat", itemsGrade.Normal),
            Item(ItemType.Jacket, "Jacket", itemsGrade.Rare), Item(ItemType.Map, "Map", itemsGrade.Map),
            Item(ItemType.Axe, "Axe", itemsGrade.Rare), Item(ItemType.PickAxe, "Pickaxe", itemsGrade.Rare),
            Item(ItemType.Knife, "Knife", itemsGrade.Rare), Item(ItemType.FishingPole, "Fishing pole", itemsGrade.Rare),
            Item(ItemType.SkinRed, "Red skin", itemsGrade.Rare), Item(ItemType.SkinBlue, "Blue skin", itemsGrade.Rare),
            Item(ItemType.WoodWall, "Wood wall", itemsGrade.Rare, wall),
            Item(ItemType.Workbench, "Workbench", itemsGrade.Rare, workbenchBuilding),
            Item(ItemType.Campfire, "Campfire", itemsGrade.Rare, campfireBuilding),
            Item(ItemType.Brick, "Brick", itemsGrade.Rare, Bot("Brick", prefabs)),
            Item(ItemType.Brick_free, "Spotted brick", itemsGrade.Rare, Bot("Brick_free", prefabs)),
            Item(ItemType.Chicken, "Chicken", itemsGrade.Rare, Bot("ChickenBot", prefabs)),
        };
        // The arguments are recipe list, result, level needed, craft time (0 becomes 2 seconds in
        // Recipe), one ingredient and any tools. For example, WoodWall costs 4 Wood at level 1 and
        // needs an Axe; Jacket needs a Workbench. Only CookedMeat is on the Cook list, with a time
        // of 1.
        setup.recipes = new List<CraftingRecipe>
        {
            Recipe(RecipeList.Crafting, ItemType.Rope, 1, 0, Need(ItemType.Leaf, 3)),
            Recipe(RecipeList.Crafting, ItemType.WoodWall, 1, 0, Need(ItemType.Wood, 4), ItemType.Axe),
            Recipe(RecipeList.Crafting, ItemType.Jacket, 1, 0, Need(ItemType.Rope, 2), ItemType.Workbench),
            Recipe(RecipeList.Crafting, ItemType.Map, 3, 0, Need(ItemType.Wood, 1)),
            Recipe(RecipeList.Cook, ItemType.CookedMeat, 1, 1, Need(ItemType.Meat, 1)),
        };
        var grades = setup.gameObject.AddComponent<GradeGenerator>();
        setup.gameObject.AddComponent<InventoryBackpack>();
        setup.gameObject.AddComponent<InventoryHotPanel>();
        var skills = setup.gameObject.AddComponent<SkillController>();
        // One Skill entry is added per Skills enum value, so the list covers every value in enum
        // order.
        foreach (Skills s in Enum.GetValues(typeof(Skills)))
            skills.skills.Add(new SkillController.Skill { skillType = s });

        var world = Obj("InitWorld", null).AddComponent<InitWorld>();
        world.prefabs = new UnityEngine.Object[] { Obj("Sky", prefabs) };
        var sun = Obj("DayNightSurvival", null).AddComponent<DayNightSurvival>();
        // The sun object is offset by 30 degrees; its stime starts at 0, and DayNightSurvival
        // rotates it from there.
        sun.offsetDayInGrad = 30f;

        // The player is named FPSController, which is the default second object for Program's
        // enter and exit commands. The Player tag marks it for lookups by tag.
        var player = Obj("FPSController", null);
        player.tag = "Player";
        player.transform.position = new Vector3(0, 1, 0);
        player.AddComponent<BoxCollider>().size = new Vector3(1, 2, 1);
        // A kinematic body is not moved by physics. Trigger and collision callbacks still need a
        // Rigidbody on one of the two objects.
        player.AddComponent<Rigidbody>().isKinematic = true;
        var playerController = player.AddComponent<PlayerController>();
        player.AddComponent<FirstPersonController>();
        player.AddComponent<SwimmingController>();
        Obj("Pointer", player.transform).AddComponent<Pointer>();
        var cam = Obj("FirstPersonCharacter", player.transform);
        // The MainCamera tag makes this the camera returned by Camera.main. It sits 0.8 units
        // above the player origin.
        cam.tag = "MainCamera";
        cam.AddComponent<Camera>();
        cam.transform.localPosition = new Vector3(0, 0.8f, 0);
        var weapons = Obj("WeaponController", null).AddComponent<WeaponController>();
        // Weapon order matters: index 0 is Fists and index 1 is the Axe, which is why weapons[1]
        // gets the crafted durability of 50 below.
        weapons.weapons = new[]
        {
            Weapon(ItemType.Fists, cam.transform), Weapon(ItemType.Axe, cam.transform), Weapon(ItemType.PickAxe, cam.transform),
            Weapon(ItemType.Knife, cam.transform), Weapon(ItemType.FishingPole, cam.transform),
        };
        weapons.weapons[1].durabilityOnCraft = 50;
        var holder = Obj("BowHolder", cam.transform);
        holder.transform.localPosition = new Vector3(0.3f, -0.2f, 0.5f);
        var arrow = Obj("Arrow", holder.transform);
        // The arrow starts with its collider and ConstantForce disabled on a kinematic body, so it
        // rides the bow holder without any physics acting on it.
        arrow.AddComponent<BoxCollider>().enabled = false;
        arrow.AddComponent<Rigidbody>().isKinematic = true;
        arrow.AddComponent<ConstantForce>().enabled = false;
        arrow.AddComponent<Arrow>();
        var magic = Obj("MagicParticles", null);
        magic.AddComponent<ParticleSystem>().Play();
        magic.AddComponent<MagicWeaponParticles>();

        var gui = Ui("GameGUI", null);
        var playing = Ui("PlayingPanel", gui.transform);
        var tap = Ui("TapButton", playing.transform);
        // TapButton has one PointerClick entry with no listeners and starts inactive. Program's
        // click command invokes all of its entries. Trigger() points ButtonTrigger at it by this
        // name.
        tap.AddComponent<EventTrigger>().triggers.Add(new EventTrigger.Entry { eventID = EventTriggerType.PointerClick });
        tap.SetActive(false);
        // The hint refers to the Workshop trigger placed at (5,0,0) further down.
        var hint = Label("Hint", playing.transform, "Walk to the workshop and tap the hand to craft");
        hint.gameObject.AddComponent<HideByTimer>().timer = 5f;
        var inventory = Ui("InventoryPanel", gui.transform);
        var craft = Ui("CraftWindow", inventory.transform);
        var bag = Ui("InventoryWindow", inventory.transform);
        var stats = bag.AddComponent<InventoryStats>();
        // The five stat labels start empty; InventoryStats receives them through its fields.
        stats.Health = Label("Health", bag.transform, "");
        stats.Energy = Label("Energy", bag.transform, "");
        stats.Food = Label("Food", bag.transform, "");
        stats.Oxygen = Label("Oxygen", bag.transform, "");
        stats.Gold = Label("Gold", bag.transform, "");
        // The inventory panel stays hidden until the Inventory button opens it.
        inventory.SetActive(false);

        var recipes = craft.AddComponent<RecipesWindow>();
        recipes.recipesGridTrf = Ui("Grid", craft.transform).transform;
        // The recipe row template lives under the inactive holder. Its click is wired as a
        // persistent listener, which is stored with the button's event, so instantiated copies
        // call ItemClick on their own copied RecipeItem. A runtime AddListener would not be
        // copied.
        var recipeItem = Ui("RecipeItem", prefabs);
        recipeItem.AddComponent<Image>();
        var recipeButton = recipeItem.AddComponent<Button>();
        Label("Text", recipeItem.transform, "");
        UnityEventTools.AddPersistentListener(recipeButton.onClick, recipeItem.AddComponent<RecipeItem>().ItemClick);
        recipes.recipeItemPrefab = recipeItem;
        var details = Ui("Details", craft.transform).AddComponent<RecipeDetails>();
        details.icon = Ui("Icon", details.transform).AddComponent<Image>();
        details.Recname = Label("Name", details.transform, "");
        details.ingredientContainer = Ui("Ingredients", details.transform).transform;
        // Four ingredient slots, Ingredient1 to Ingredient4, are built identically. Each has a
        // background Image, a child Image, a Text and a Line image held by IngredientItem.
        for (int i = 1; i <= 4; i++)
        {
            var ingredient = Ui("Ingredient" + i, details.ingredientContainer);
            ingredient.AddComponent<Image>();
            Ui("Image", ingredient.transform).AddComponent<Image>();
            Label("Text", ingredient.transform, "");
            ingredient.AddComponent<IngredientItem>().lineImage = Ui("Line", ingredient.transform).AddComponent<Image>();
        }
        var craftButton = Button("CraftButton", details.transform, "Craft");
        UnityEventTools.AddPersistentListener(craftButton.onClick, details.Craft);
        details.CraftButton = craftButton.GetComponent<Image>();
        // Passing true includes inactive children, so this finds the "Text" label that Button()
        // creates, even if that label is inactive.
        details.CraftButtonText = craftButton.GetComponentInChildren<Text>(true);
        // The attention label starts with the text "Not enough room".
        details.AttText = Label("Attention", details.transform, "Not enough room");
        details.soundCraft = details.gameObject.AddComponent<AudioSource>();
        details.earnButton = Button("EarnButton", details.transform, "Earn").gameObject;

        var market = Ui("MarketWindow", gui.transform);
        var container = gui.AddComponent<MarketContainer>();
        var tabs = Ui("Tabs", market.transform).transform;
        // Tab order: Buildings, Animals, Skins, Fish, Other.
        container.tabs = new[] { Ui("Buildings", tabs).transform, Ui("Animals", tabs).transform, Ui("Skins", tabs).transform, Ui("Fish", tabs).transform, Ui("Other", tabs).transform };
        container.marketItemPrefab = MarketItemPrefab(prefabs);
        var noMoney = Ui("NoMoney", market.transform).AddComponent<NoMoneyWindow>();
        noMoney.panel = Ui("Panel", noMoney.transform);
        noMoney.priceText = Label("Price", noMoney.panel.transform, "");
        // The two panel buttons call NoMoneyWindow methods through persistent listeners; the panel
        // starts hidden.
        UnityEventTools.AddPersistentListener(Button("Watch", noMoney.panel.transform, "Watch an ad").onClick, noMoney.TapRewardShop);
        UnityEventTools.AddPersistentListener(Button("Close", noMoney.panel.transform, "Close").onClick, noMoney.CloseWindow);
        noMoney.panel.SetActive(false);
        var colors = Ui("Colors", market.transform).AddComponent<DropDownMenu>();
        colors.panel = Ui("Panel", colors.transform);
        colors.title = Label("Title", colors.panel.transform, "");
        colors.panel.SetActive(false);

        var controller = Obj("GameController", null);
        var gc = controller.AddComponent<GameController>();
        var saver = controller.AddComponent<GameSaver>();
        // The market's Close button is created before the market is deactivated, so it stays
        // inside the market window.
        UnityEventTools.AddPersistentListener(Button("Close", market.transform, "Close").onClick, gc.CloseMarketWindow);
        market.SetActive(false);
        gc.weaponController = weapons;
        gc.playerController = playerController;
        gc.clothController = controller.AddComponent<ClothController>();
        // Only the Jacket is listed, in the Body slot with warmth 10. ClothController.PutOn
        // ignores any type not in this list.
        gc.clothController.clothes.Add(new ClothesStats { type = ItemType.Jacket, slot = Slot.Body, warmth = 10 });
        gc.missionController = controller.AddComponent<MissionController>();
        // There is one mission with one sub-mission that needs 3 checks.
        gc.missionController.missions.Add(new MissionController.Mission { subMissions = new List<MissionController.SubMission> { new MissionController.SubMission { needChecks = 3 } } });
        gc.daynight = sun;
        gc.fog = controller.AddComponent<FogOfWar>();
        gc.saver = saver;
        var builds = controller.AddComponent<BuildSaver>();
        // Each resource template gets a RandomMesh with two blank meshes, named A and B, aimed at
        // its Model child.
        gc.trees = new[] { Resource("Pine", prefabs), Resource("Oak", prefabs) };
        gc.rocks = new[] { Resource("Boulder", prefabs) };
        gc.bushes = new[] { Resource("Shrub", prefabs) };
        gc.flowers = new[] { Resource("Daisy", prefabs) };
        gc.deathParticlePrefab = death;
        gc.pltr = player.transform;
        gc.playingPanel = playing;
        gc.inventoryPanel = inventory;
        gc.craftwindow = craft;
        gc.inventorywindow = bag;
        gc.marketWindow = market;
        gc.ScreenGameGUI = gui;

        var cooldown = Ui("Cooldown", gui.transform).AddComponent<CooldownController>();
        cooldown.cooldown = Ui("Panel", cooldown.transform);
        cooldown.cooldownArrow = Ui("Arrow", cooldown.transform);
        cooldown.cooldown.SetActive(false);
        cooldown.cooldownArrow.SetActive(false);
        gc.cooldown = cooldown;

        // Both listeners sit on the same Save button event, so one click runs SaveAll and
        // SaveAllBuilds.
        var save = Button("Save", playing.transform, "Save").onClick;
        UnityEventTools.AddPersistentListener(save, saver.SaveAll);
        UnityEventTools.AddPersistentListener(save, builds.SaveAllBuilds);
        // DeleteAll receives a callback that reloads scene 1, which rebuilds the whole world
        // through Game.
        Button("NewGame", playing.transform, "New game").onClick.AddListener(() => saver.DeleteAll(() => SceneManager.LoadScene(1)));
        Button("Market", playing.transform, "Market").onClick.AddListener(() => market.SetActive(true));
        // Opening the inventory shows the bag view with the craft window hidden. Close reverses
        // this, shows the playing panel and unpauses with SetPause(false).
        Button("Inventory", playing.transform, "Inventory").onClick.AddListener(() =>
        {
            inventory.SetActive(true);
            craft.SetActive(false);
            bag.SetActive(true);
        });
        Button("Close", inventory.transform, "Close").onClick.AddListener(() =>
        {
            inventory.SetActive(false);
            playing.SetActive(true);
            gc.SetPause(false);
        });
        var savingBar = Ui("SavingBar", gui.transform).AddComponent<StatBar>();
        savingBar.fill = Ui("Fill", savingBar.transform).AddComponent<Image>();
        savingBar.gameObject.SetActive(false);
        saver.savingBar = savingBar;
        // The saving bar starts hidden; the saver gets it along with a save interval of 60.
        saver.saveEvery = 60f;

        var journal = Ui("LootJournal", gui.transform).AddComponent<LootJournal>();
        // The journal line template sits in the holder, with its icon Image nested inside a Frame
        // child.
        var line = Ui("JournalLine", prefabs);
        var lineItem = line.AddComponent<LootJournalItem>();
        var frame = Ui("Frame", line.transform);
        frame.AddComponent<Image>();
        lineItem.imag = Ui("Icon", frame.transform).AddComponent<Image>();
        lineItem.text = Label("Text", line.transform, "");
        journal.lootJournalItem = line;
        var floated = Ui("FloatedText", gui.transform).AddComponent<FloatedText>();
        // The floating text template is a bare label under the holder.
        var floatLine = Label("FloatLine", prefabs, "");
        floatLine.gameObject.AddComponent<FloatedTextItem>();
        floated.textPrefab = floatLine.gameObject;

        var resourceBar = Ui("ResourceBar", gui.transform).AddComponent<HealthBarResources>();
        resourceBar.bar = Ui("Bar", resourceBar.transform);
        resourceBar.ind = Ui("Fill", resourceBar.bar.transform).AddComponent<Image>();
        // The resource bar starts hidden, with placeholder text "Oak".
        resourceBar.text = Label("Text", resourceBar.bar.transform, "Oak");
        resourceBar.eliteImage = Ui("Elite", resourceBar.bar.transform);
        resourceBar.eliteImage.AddComponent<Image>();
        resourceBar.bar.SetActive(false);
        Label("Cheats", gui.transform, "Cheats").gameObject.AddComponent<SetOffOnFinal>();
        var minimap = Ui("Minimap", gui.transform);
        var cameraIcon = Ui("CameraIcon", minimap.transform);
        cameraIcon.AddComponent<Image>();
        var pointer = cameraIcon.AddComponent<CameraPointer>();
        // transform.Find returns the Pointer child created under the player earlier, so the
        // minimap icon follows that object.
        pointer.pointer = player.transform.Find("Pointer");
        pointer.cameraPointer = Ui("ViewCone", minimap.transform).transform;

        // The Workshop trigger at (5,0,0) serves the Crafting list, and the Campfire trigger at
        // (-5,0,0) serves the Cook list. These match the recipe lists set above.
        var workshop = Trigger("Workshop", new Vector3(5, 0, 0), RecipeList.Crafting);
        var workbench = Obj("Workbench", null);
        workbench.transform.position = new Vector3(5, 0, 2);
        workbench.AddComponent<BoxCollider>().isTrigger = true;
        // A trigger workbench at (5,0,2), beside the Workshop, provides the Workbench item that
        // the Jacket recipe requires.
        workbench.AddComponent<CraftingObject>().currentType = ItemType.Workbench;
        var campfire = Trigger("Campfire", new Vector3(-5, 0, 0), RecipeList.Cook);
        campfire.AddComponent<CampfireZone>();
        Obj("Flare", campfire.transform).AddComponent<FireFlare>();

        var chest = Obj("Chest", null).AddComponent<Chest>();
        chest.gameObject.AddComponent<BoxCollider>();
        // Each chest entry has a chance of 50: Wood comes in counts of 2 to 6, and Leaf in counts
        // of 1 to 4.
        chest.loot.Add(new Loot { name = "Wood", item = ItemType.Wood, minCount = 2, maxCount = 6, chance = 50 });
        chest.loot.Add(new Loot { name = "Leaf", item = ItemType.Leaf, minCount = 1, maxCount = 4, chance = 50 });
        var gradeChest = Obj("GradeChest", null).AddComponent<Chest>();
        gradeChest.gameObject.AddComponent<BoxCollider>();
        // The grade chest is set to generate loot of Normal grade with a capacity of 3 instead of
        // using a fixed list.
        gradeChest.generate = true;
        gradeChest.grade = itemsGrade.Normal;
        gradeChest.maxCapacitySize = 3;
        var berries = Obj("BerryBush", null).AddComponent<LootItem>();
        berries.gameObject.AddComponent<BoxCollider>();
        // The berry bush has a loot limiter of 5 and a generator entry of exactly 2 Leaf, with a
        // spawn time of 5.
        berries.lootCountLimiter = 5;
        var generator = berries.gameObject.AddComponent<ResourceGenerator>();
        generator.loots.Add(new Loot { name = "Leaf", item = ItemType.Leaf, minCount = 2, maxCount = 2 });
        generator.spawntime = 5f;
        var chicken = Bot("Chicken", null);
        chicken.transform.position = new Vector3(3, 0, 6);
        var carcass = chicken.AddComponent<LootItem>();
        // The chicken holds 1 Meat, the ingredient of the Cook recipe, and is flagged to be
        // destroyed once empty.
        carcass.destroyOnEmpty = true;
        carcass.loot.Add(new Loot { name = "Meat", item = ItemType.Meat, minCount = 1, maxCount = 1 });
        var deer = Bot("Deer", null);
        deer.transform.position = new Vector3(0, 1, 10);
        // The deer is tagged Animal and scaled to twice its height.
        deer.tag = "Animal";
        deer.transform.localScale = new Vector3(1, 2, 1);
        var rock = Obj("Rock", null);
        rock.transform.position = new Vector3(0, 1, -10);
        rock.AddComponent<BoxCollider>();

        // One ResourceObject is created for each of the four resource types, named Tree1, Rock1,
        // Bush1 and Flower1.
        foreach (var (name, type) in new[] { ("Tree1", ResourceType.Tree), ("Rock1", ResourceType.Rock), ("Bush1", ResourceType.Bush), ("Flower1", ResourceType.Flower) })
            Obj(name, null).AddComponent<ResourceObject>().type = type;
        var star = Obj("StarPoint", null).AddComponent<FlyingStarPoint>();
        star.ident = 1;
        star.mapaPoint = star.gameObject.AddComponent<MapPointHolder>();
        star.visual = Obj("Star", star.transform);
        var builder = Obj("Builder", null);
        var ghost = Obj("Ghost", builder.transform);
        // The Builder's Ghost child carries a trigger box and a CreatorCollider.
        ghost.AddComponent<BoxCollider>().isTrigger = true;
        ghost.AddComponent<CreatorCollider>();
        var fish = Obj("Fish", null).AddComponent<BotSimpleFish>();
        fish.transform.position = new Vector3(20, -1, 20);

        var sound = Obj("SoundManager", null).AddComponent<SoundManager>();
        // SoundManager's Sound type and its clips field are non-public, so the array is built
        // through reflection. The code creates three Sound instances, sets their name, clip and
        // loop fields, and stores the array in the private field.
        var soundType = typeof(SoundManager).GetNestedType("Sound", BindingFlags.NonPublic);
        var clips = Array.CreateInstance(soundType, 3);
        foreach (var (i, name, loop) in new[] { (0, "Chop", false), (1, "Craft", false), (2, "Fire", true) })
        {
            var clip = Activator.CreateInstance(soundType);
            soundType.GetField("name").SetValue(clip, name);
            // Each clip is a placeholder of one sample, one channel, at 44100 Hz, not streamed;
            // only Fire is set to loop.
            soundType.GetField("clip").SetValue(clip, AudioClip.Create(name, 1, 1, 44100, false));
            soundType.GetField("loop").SetValue(clip, loop);
            clips.SetValue(clip, i);
        }
        typeof(SoundManager).GetField("clips", BindingFlags.NonPublic | BindingFlags.Instance).SetValue(sound, clips);
    }

    /// <summary>
    /// Passing false keeps local transform values, so a new child sits at its parent's origin. A
    /// null parent leaves the object at the scene root.
    /// </summary>
    static GameObject Obj(string name, Transform parent)
    {
        var go = new GameObject(name);
        go.transform.SetParent(parent, false);
        return go;
    }

    /// <summary>
    /// The RectTransform is added at creation so the object can be laid out as UI.
    /// </summary>
    static GameObject Ui(string name, Transform parent)
    {
        var go = new GameObject(name, typeof(RectTransform));
        go.transform.SetParent(parent, false);
        return go;
    }

    static Text Label(string name, Transform parent, string text)
    {
        var label = Ui(name, parent).AddComponent<Text>();
        label.text = text;
        return label;
    }

    /// <summary>
    /// The result is an object with an Image, a child named "Text" holding the label, and the
    /// Button component, which is returned.
    /// </summary>
    static Button Button(string name, Transform parent, string text)
    {
        var go = Ui(name, parent);
        go.AddComponent<Image>();
        Label("Text", go.transform, text);
        return go.AddComponent<Button>();
    }

    static Sprite Blank(string name)
    {
        // The sprite uses a new 1x1 texture, with the rect covering the whole texture and the
        // pivot at the bottom-left corner.
        var sprite = Sprite.Create(new Texture2D(1, 1), new Rect(0, 0, 1, 1), Vector2.zero);
        sprite.name = name;
        return sprite;
    }

    static Mesh Blank3D(string name)
    {
        return new Mesh { name = name };
    }

    static ItemStats Item(ItemType type, string name, itemsGrade grade, GameObject prefab = null)
    {
        // Every item gets a blank sprite named after its display name; the prefab stays null
        // unless the item is placeable.
        return new ItemStats { type = type, itemName = name, Grade = grade, prefab = prefab, sprite = Blank(name) };
    }

    static CraftingIngredient Need(ItemType type, int count)
    {
        return new CraftingIngredient { type = type, count = count };
    }

    static CraftingRecipe Recipe(RecipeList list, ItemType result, int level, float time, CraftingIngredient ingredient, params ItemType[] tools)
    {
        // The recipe is named after the result's enum name. A time of 0 becomes 2 seconds, while
        // Cook's 1 is kept. The single ingredient is wrapped in an array, and the tools become
        // needItems, empty when none are passed.
        return new CraftingRecipe { name = result.ToString(), recList = list, result = result, LvlNeed = level, craftTime = time > 0 ? time : 2, ingredients = new[] { ingredient }, needItems = tools };
    }

    static Weapon Weapon(ItemType type, Transform hand)
    {
        // Weapon models are inactive children of the camera, each with a blank mesh named after
        // its item type.
        var model = Obj(type.ToString(), hand);
        model.AddComponent<MeshFilter>().mesh = Blank3D(type.ToString());
        model.SetActive(false);
        return new Weapon { itemType = type, weaponModelObject = model };
    }

    static GameObject Building(string name, Transform parent)
    {
        var go = Obj(name, parent);
        go.AddComponent<BoxCollider>().size = new Vector3(2, 2, 0.2f);
        go.AddComponent<MeshFilter>().mesh = Blank3D(name);
        go.AddComponent<ReferenceOnMeshFilter>();
        return go;
    }

    static GameObject Bot(string name, Transform parent)
    {
        // Bots get a box collider, a BotController and a Body child whose RandomMaterial holds two
        // Standard-shader materials, "Plain" and "Spotted", for its SkinnedMeshRenderer.
        var go = Obj(name, parent);
        go.AddComponent<BoxCollider>();
        go.AddComponent<BotController>();
        var body = Obj("Body", go.transform);
        var random = body.AddComponent<RandomMaterial>();
        random.target = body.AddComponent<SkinnedMeshRenderer>();
        random.mats = new[] { new Material(Shader.Find("Standard")) { name = "Plain" }, new Material(Shader.Find("Standard")) { name = "Spotted" } };
        return go;
    }

    static GameObject Resource(string name, Transform parent)
    {
        // RandomMesh sits on the root but targets the Model child, which holds the MeshFilter.
        var go = Obj(name, parent);
        var model = Obj("Model", go.transform);
        model.AddComponent<MeshFilter>();
        var random = go.AddComponent<RandomMesh>();
        random.array = new[] { Blank3D(name + "A"), Blank3D(name + "B") };
        random.target = model;
        return go;
    }

    static GameObject MarketItemPrefab(Transform parent)
    {
        // The template's Select and Watch buttons use persistent listeners so that copies call
        // their own MarketItem. Watch calls both OpenNoMoney and TapEarnedShop.
        var go = Ui("MarketItem", parent);
        var item = go.AddComponent<MarketItem>();
        item.itemName = Label("Name", go.transform, "");
        item.result = Ui("Result", go.transform).AddComponent<Image>();
        item.select = Button("Select", go.transform, "Select").gameObject;
        UnityEventTools.AddPersistentListener(item.select.GetComponent<Button>().onClick, item.Select);
        item.price = Ui("Price", go.transform);
        item.priceImage = Ui("Icon", item.price.transform).AddComponent<Image>();
        item.priceText = Label("Text", item.price.transform, "");
        item.reward = Ui("Reward", go.transform);
        item.rewardText = Label("Text", item.reward.transform, "Watch an ad");
        var watch = Button("Watch", item.reward.transform, "Watch");
        UnityEventTools.AddPersistentListener(watch.onClick, item.OpenNoMoney);
        UnityEventTools.AddPersistentListener(watch.onClick, item.TapEarnedShop);
        UnityEventTools.AddPersistentListener(Button("DebugBuy", go.transform, "Debug buy").onClick, item.Debug_buy);
        return go;
    }

    static GameObject Trigger(string name, Vector3 position, RecipeList list)
    {
        var go = Obj(name, null);
        go.transform.position = position;
        // The trigger collider lets the player's body enter the area. ButtonTrigger forwards its
        // tapEvent to CraftArea.Activate, and the area is given the recipe list to offer.
        go.AddComponent<BoxCollider>().isTrigger = true;
        var area = go.AddComponent<CraftArea>();
        area.recList = list;
        var trigger = go.AddComponent<ButtonTrigger>();
        trigger.mask = 1;
        trigger.orYouCanFindByName = "TapButton";
        UnityEventTools.AddPersistentListener(trigger.tapEvent, area.Activate);
        return go;
    }
}
