/*
 * Tests single behaviours by scripting the game through Play. Each test starts a new game, issues
 * command lines (enter, exit, click, hit, send, wait) that name objects by hierarchy path, and
 * then checks the scene. GameObject.Find skips inactive objects, so Assert.Null(F(...)) passes
 * whether an element is hidden or destroyed. Renaming or moving a scene object breaks these paths.
 */
using System;
using System.IO;
using UnityEngine;
using Xunit;

public class BehaviourTests
{
    static GameObject F(string path) => GameObject.Find(path);
    const string Tap = "GameGUI/PlayingPanel/TapButton", Bow = "FPSController/FirstPersonCharacter/BowHolder/Arrow";

    /// <summary>
    /// Entering the campfire must fire enterTriggerEvent once and allow cooking, and a tap must set
    /// the recipe list to Cook. Leaving must fire exitTriggerEvent, stop cooking and hide the tap
    /// button.
    /// </summary>
    [Fact]
    public void CampfireLetsCookWhileInside()
    {
        Play.NewGame();
        var trigger = Play.Get<ButtonTrigger>("Campfire");
        string events = "";
        trigger.enterTriggerEvent.AddListener(() => events += "enter ");
        trigger.exitTriggerEvent.AddListener(() => events += "exit");
        Play.Do("enter Campfire");
        Assert.Equal("enter ", events);
        Assert.True(GameController.Instance.canCook);
        Play.Do("click " + Tap);
        Assert.Equal(RecipeList.Cook, GameController.Instance.playerData.recList);
        Play.Do("exit Campfire");
        Assert.False(GameController.Instance.canCook);
        Assert.Null(F(Tap));
        Assert.Equal("enter exit", events);
    }

    /// <summary>
    /// The tap button follows a count of colliders inside the trigger. A plain enter, plus a deer
    /// that enters and leaves, keeps it shown, while a rock moved to layer 8 doesn't count.
    /// Disabling the trigger must hide the button and set inTriggers to 0.
    /// </summary>
    [Fact]
    public void TapButtonCountsCollidersOfItsLayers()
    {
        Play.NewGame();
        F("Rock").layer = 8;
        Play.Do("enter Campfire Rock");
        Assert.Null(F(Tap));
        Assert.False(GameController.Instance.canCook);
        Play.Do("enter Campfire", "enter Campfire Deer", "exit Campfire Deer");
        Assert.NotNull(F(Tap));
        Assert.True(GameController.Instance.canCook);
        Play.Do("exit Campfire");
        Assert.Null(F(Tap));
        Play.Do("enter Workshop", "enter Workshop Deer");
        var trigger = Play.Get<ButtonTrigger>("Workshop");
        trigger.enabled = false;
        Assert.Null(F(Tap));
        Assert.Equal(0, trigger.inTriggers);
    }

    /// <summary>
    /// An arrow that hits the deer must become its child Deer/Arrow and bring health into 80 to 84.
    /// It must survive 9.9 s and be gone by 10.1 s.
    /// </summary>
    [Fact]
    public void ArrowHurtsAndSticksToTheDeer()
    {
        Play.NewGame();
        Play.Do("wait 0.3", "send " + Bow + " Shoot", "hit Arrow Deer");
        // Found right after the hit so it can be tested after the waits; Unity's bool conversion
        // of a destroyed object is false.
        var arrow = F("Deer/Arrow");
        Assert.InRange(Play.Get<BotController>("Deer").health, 80f, 84f);
        Play.Do("wait 9.9");
        Assert.True(arrow);
        Play.Do("wait 0.2");
        Assert.False(arrow);
    }

    /// <summary>
    /// A hit 0.02 s in, before Shoot, must not count, and the arrow's forward must match (-0.3,
    /// 0.2, 9) normalized within 0.001. Hitting the player must not attach the arrow; hitting the
    /// rock must parent it there, set hasHit and make its body kinematic.
    /// </summary>
    [Fact]
    public void ArrowSkipsThePlayerAndEarlyHits()
    {
        Play.NewGame();
        Play.Get<BoxCollider>("FPSController").center = new Vector3(0, 0, 2);
        F("Deer").AddComponent<Rigidbody>();
        UnityEngine.Object.Destroy(Play.Get<Rigidbody>("FPSController"));
        Play.Do("wait 0.02", "hit " + Bow + " Rock", "send " + Bow + " Shoot");
        var arrow = Play.Get<Arrow>("Arrow");
        Assert.False(arrow.hasHit);
        Assert.True(Vector3.Distance(arrow.transform.forward, new Vector3(-0.3f, 0.2f, 9).normalized) < 1e-3f);
        Play.Do("wait 0.3", "hit Arrow FPSController");
        Assert.Null(arrow.transform.parent);
        Play.Do("hit Arrow Rock");
        Assert.Equal("Rock", arrow.transform.parent.name);
        Assert.True(arrow.hasHit && arrow.rbody.isKinematic);
    }

    /// <summary>
    /// Chop must play, Fire must end stopped but looping, Craft's volume must become 0.5, and the
    /// unknown Splash must print a warning.
    /// </summary>
    [Fact]
    public void SoundsByName()
    {
        Play.NewGame();
        var log = new StringWriter();
        var stdout = Console.Out;
        // Console output is captured just for the commands and restored before the asserts, so
        // later tests print normally.
        Console.SetOut(log);
        Play.Do("send SoundManager PlaySound Chop", "send SoundManager PlaySound Fire", "send SoundManager PlaySound Fire False",
            "send SoundManager SetVolume Craft 0.5", "send SoundManager PlaySound Splash");
        Console.SetOut(stdout);
        AudioSource A(string name) => Play.Get<AudioSource>("SoundManager/" + name);
        Assert.True(A("Chop").isPlaying && !A("Fire").isPlaying && A("Fire").loop);
        Assert.Equal(0.5f, A("Craft").volume);
        Assert.Contains("Warning: Cant find object", log.ToString());
    }

    /// <summary>
    /// With weapons[3] enchanted, equipping Knife must put the particles under it and emitting, and
    /// equipping Axe must stop them. The bar must show fill 0.4 in red with Elite, then lose Bar
    /// after 4.1 s.
    /// </summary>
    [Fact]
    public void WeaponParticlesAndResourceBar()
    {
        Play.NewGame();
        WeaponController.Instance.weapons[3].isEnchanted = true;
        Play.Do("send GameController Equip Knife");
        var ps = MagicWeaponParticles.Instance.GetComponent<ParticleSystem>();
        Assert.Equal("Knife", ps.transform.parent.name);
        Assert.True(ps.emission.enabled);
        Play.Do("send GameController Equip Axe");
        Assert.False(ps.emission.enabled);
        Play.Do("send GameGUI/ResourceBar SetValue 0.4 red True");
        var fill = Play.Get<UnityEngine.UI.Image>("GameGUI/ResourceBar/Bar/Fill");
        Assert.Equal((0.4f, Color.red), (fill.fillAmount, fill.color));
        Assert.NotNull(F("GameGUI/ResourceBar/Bar/Elite"));
        Play.Do("wait 4.1");
        Assert.Null(F("GameGUI/ResourceBar/Bar"));
        Assert.False(Play.Get<HealthBarResources>("GameGUI/ResourceBar").eliteImage.activeSelf);
    }

    [Fact]
    public void CreatorColliderListAndSizes()
    {
        Play.NewGame();
        UnityEngine.Object.Instantiate(ItemsSetup.Instance.GetStats(ItemType.WoodWall).prefab);
        Play.Do("enter Builder/Ghost WoodWall(Clone)", "enter Builder/Ghost Rock");
        var ghost = Play.Get<CreatorCollider>("Builder/Ghost");
        Assert.Equal("WoodWall(Clone)", Assert.Single(ghost.list).name);
        Play.Do("exit Builder/Ghost WoodWall(Clone)");
        Assert.Empty(ghost.list);
        F("Builder").transform.position = new Vector3(0, 2, 0);
        // The expected box matches (1,3,5) less the Builder's (0,2,0), which is (1,1,5), turned by
        // the 90° y rotation to (-5,1,1). Its size is (2,4,0.2) with x and z swapped, giving
        // (0.2,4,2).
        Play.Do("send Builder/Ghost UpdateSizes 1,3,5,2,4,0.2 0,90,0");
        var box = ghost.GetComponent<BoxCollider>();
        Assert.True(Vector3.Distance(new Vector3(-5, 1, 1), box.center) < 1e-4f);
        Assert.True(Vector3.Distance(new Vector3(0.2f, 4, 2), box.size) < 1e-4f);
    }

    /// <summary>
    /// Flare and death particles must stop by 1.1 s, and the death particle object must be gone by
    /// 2.1 s. A new StartParticleOnEnable object must play within 0.1 s, and the hint must be gone
    /// after 7 s.
    /// </summary>
    [Fact]
    public void SmallBehavioursOverTime()
    {
        Play.NewGame();
        Assert.NotNull(F("Sky(Clone)"));
        Assert.Null(F("GameGUI/Cheats"));
        Assert.Contains(F("Tree1").GetComponentInChildren<MeshFilter>().mesh.name, new[] { "PineA", "PineB", "OakA", "OakB" });
        var flare = Play.Get<ParticleSystem>("Campfire/Flare");
        Play.Do("send Campfire/Flare Show", "send Chicken SelfDistruction");
        Assert.True(flare.isPlaying && Play.Get<ParticleSystem>("DeathParticle(Clone)").isPlaying);
        Play.Do("wait 1.1");
        Assert.False(flare.isPlaying || Play.Get<ParticleSystem>("DeathParticle(Clone)").isPlaying);
        Play.Do("wait 1");
        Assert.Null(F("DeathParticle(Clone)"));
        var sparks = new GameObject("Sparks").AddComponent<StartParticleOnEnable>().GetComponent<ParticleSystem>();
        Play.Do("wait 0.1");
        Assert.True(sparks.isPlaying);
        Camera.main.transform.localRotation = Quaternion.Euler(0, 30, 0);
        Play.Do("wait 7");
        Assert.Null(F("GameGUI/PlayingPanel/Hint"));
        // A 30° yaw gives (-sin 30°, 0, cos 30°) = (-0.5, 0, 0.866) as the icon's up vector.
        Assert.True(Vector3.Distance(new Vector3(-0.5f, 0, 0.866f), F("GameGUI/Minimap/CameraIcon").transform.up) < 1e-3f);
        float far = F("Fish").transform.position.x;
        Play.Do("wait 2");
        // A drop in x of 1.5 to 2.1 over 2 s is about 0.75 to 1.05 units a second toward -x.
        Assert.InRange(far - F("Fish").transform.position.x, 1.5f, 2.1f);
        Assert.Equal("<color=green>Level</color> index:<color=yellow>2</color> speed:<color=yellow>1.5</color> time:<color=yellow>3</color> score:<color=yellow>7</color>",
            new LevelBalance { index = 2, speed = 1.5f, time = 3, score = 7 }.ToString());
    }
}
