/*
 * Tests saving: a full round trip through one save folder, new-player defaults, the NewGame button
 * wiping saves, and XP level thresholds. Dir returns a random temp folder; passing that same
 * folder to two NewGame calls makes the second load what the first saved.
 */
using System.IO;
using UnityEngine;
using Xunit;

public class SaveTests
{
    const string Gc = "send GameController ", Ui = "click GameGUI/PlayingPanel/";

    static string Dir() => Path.Combine(Path.GetTempPath(), Path.GetRandomFileName());

    [Fact]
    public void SaveThenLoad()
    {
        var save = Dir();
        Play.NewGame(save);
        const string market = Ui + "Market", tab = "click GameGUI/MarketWindow/Tabs/", win = "click GameGUI/InventoryPanel/", bar = "GameGUI/SavingBar";
        Play.Do(Gc + "LootTheItem Wood 8 false", Gc + "GimmeMoney 50", market, tab + "Animals/Brick_free/DebugBuy", tab + "Animals/Brick_free/Select",
            Gc + "LoadWear Jacket", "send StarPoint ChangeTo Collected");
        var gc = GameController.Instance;
        var pd = gc.playerData;
        (pd.healthCurrent, pd.energyCurrent, pd.fulnessCurrent, pd.warm2Current) = (55, 40, 70, 12);
        pd.PlayerXPAdd(20);
        gc.weaponController.weapons[1].isEnchanted = true;
        gc.missionController.missions[0].subMissions[0].doneChecks = 3;
        gc.fog.mask.SetPixel(1, 1, Color.white);
        gc.pltr.position = new Vector3(7, 1, -3);
        gc.daynight.currentDay = 3;
        // Waits up to 150 steps of 0.5 s, 75 s in all, for the saving bar to appear; the next
        // assert fails if it never does.
        for (int i = 0; i < 150 && !GameObject.Find(bar); i++)
            Play.Do("wait 0.5");
        Assert.True(GameObject.Find(bar));
        Play.Do("enter Workshop", Ui + "TapButton", win + "CraftWindow/Grid/Wood wall LVL 1RecipeItem(Clone)", win + "CraftWindow/Details/CraftButton",
            "wait 3", win + "Close", market, tab + "Buildings/WoodWall/Select", "wait 1.1", Gc + "GimmeMoney 5", Ui + "Save");
        Assert.Null(GameObject.Find(bar));
        // Read after Save; the loaded day time may be up to 0.2 later.
        var time = gc.daynight.stime;
        Play.NewGame(save);
        gc = GameController.Instance;
        pd = gc.playerData;
        Assert.Equal((7f, -3f, 3), (gc.pltr.position.x, gc.pltr.position.z, gc.daynight.currentDay));
        Assert.InRange(gc.daynight.stime, time, time + 0.2f);
        // Scores of 55 equal the 50 and 5 given, so buying Brick_free costs nothing. Level 2 with
        // 20 XP follows from the 15 XP threshold.
        Assert.Equal((2, 20, 55, 55f, 40f, 70f, 12f), (pd.playerLVL, pd.playerXP, pd.scores, pd.healthCurrent, pd.energyCurrent, pd.fulnessCurrent, pd.warm2Current));
        var axe = gc.weaponController.weapons[1];
        // 8 - 4 = 4 wood is left after crafting the wall.
        Assert.Equal((4, 50f, true), (InventoryBackpack.Instance.GetItemCount(ItemType.Wood), axe.durability, axe.isEnchanted));
        var bot = Assert.Single(gc.saver.botList);
        Assert.Equal((ItemType.Brick_free, "Spotted"), (bot.botType, bot.GetComponentInChildren<RandomMaterial>().target.material.name));
        // Crafting the wall is expected to give 2 steps, and 3 done checks to finish one
        // sub-mission.
        Assert.Equal((2, 1), (SkillController.Instance.skills[2].steps, gc.missionController.missions[0].doneSubmissions));
        Assert.Equal((Color.white, MapPointHolder.MapPointType.Collected), (gc.fog.mask.GetPixel(1, 1), Play.Get<MapPointHolder>("StarPoint").type));
        Assert.True(gc.clothController.worn.ContainsKey(Slot.Body) && GameObject.Find("WoodWall(Clone)"));
    }

    [Fact]
    public void NewPlayerDefaults()
    {
        Play.NewGame();
        var pd = GameController.Instance.playerData;
        var bag = InventoryBackpack.Instance;
        Assert.Equal((1, 0, 15, 1, 1, 1, 3), (pd.playerLVL, pd.playerXP, pd.playerXPtogetLVL, bag.GetItemCount(ItemType.Axe),
            bag.GetItemCount(ItemType.PickAxe), bag.GetItemCount(ItemType.Knife), InventoryHotPanel.Instance.itemsDictionary.Count));
    }

    [Fact]
    public void NewGameWipes()
    {
        var save = Dir();
        Play.NewGame(save);
        Play.Do(Gc + "GimmeMoney 50", Ui + "Save");
        var old = GameController.Instance;
        // At 0.6 s, fogOfWar.png and the scores key must be gone while the old GameController
        // remains. By 0.8 s, a new one must run at time scale 1 with no scores.
        Play.Do(Gc + "SetPause True", Ui + "NewGame", "wait 0.6");
        Assert.False(File.Exists(Path.Combine(save, "fogOfWar.png")) || PlayerPrefs.HasKey("scores") || old != GameController.Instance);
        Play.Do("wait 0.2");
        Assert.Equal((1f, 0, true), (Time.timeScale, GameController.Instance.playerData.scores, old != GameController.Instance));
    }

    /// <summary>
    /// 115 XP passes 15, 30 and 75 but not 120, giving level 4 between 75 and 120. A saved level 2
    /// with 40 XP loads as level 3 between 30 and 75.
    /// </summary>
    [Fact]
    public void LevelThresholds()
    {
        var pd = new PlayerData();
        pd.PlayerXPAdd(15);
        var l = pd.playerLVL;
        pd.PlayerXPAdd(100);
        Assert.Equal((2, 4, 75, 120), (l, pd.playerLVL, pd.playerXPtogetLVLprev, pd.playerXPtogetLVL));
        Play.Menu();
        PlayerPrefs.SetInt("playerLVL", 2);
        PlayerPrefs.SetInt("playerXP", 40);
        Play.Do("wait 0.1", "click Menu/Start", "wait 0.1");
        pd = GameController.Instance.playerData;
        Assert.Equal((3, 30, 75), (pd.playerLVL, pd.playerXPtogetLVLprev, pd.playerXPtogetLVL));
    }
}
