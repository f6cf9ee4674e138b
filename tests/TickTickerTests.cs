/*
 * Drives the mod through the stubs with xunit. A static constructor enables the plugin and runs
 * mod init once. Each test then resets the mod's static and private state and makes a new game,
 * and Tick holds one key through a run of player and game updates. Asserts read the overlay labels
 * on the stage, the sounds recorded by the camera's microphone, and the settings on the options
 * page. The expected numbers pin down the rules: a key acts at most once per five ticks, the
 * toggle once per nine, and a click sounds every increment plus one ticks.
 */
using System.IO;
using System.Linq;
using System.Reflection;
using System.Text.Json;
using Menu.Remix.MixedUI;
using TickTicker;
using UnityEngine;
using Xunit;
using static TickTicker.TickTicker;
using static TickTicker.TickTickerRemix;

// The mod's state is static, so every test lives in this one class, whose tests xunit runs one at a time.
public class TickTickerTests
{
    static readonly TickTicker.TickTicker plugin = new TickTicker.TickTicker();
    static readonly RainWorld rainWorld = new RainWorld();
    readonly RainWorldGame game;
    readonly Player player = new Player();

    // Loads the plugin once, as the loader and the game do.
    static TickTickerTests()
    {
        plugin.OnEnable();
        rainWorld.OnModsInit();
    }

    // Each test starts with no player yet, the cooldown run out, the count at 0, the metronome off and a new game.
    public TickTickerTests()
    {
        // Removes the last test's overlay so the new game can add a fresh one. Labels relies on
        // exactly one container being on the stage.
        Futile.stage.RemoveAllChildren();
        increment = 0;
        play = false;
        // The (object) cast makes the tuples (string, object), so the null and the boxed ints fit
        // one array. SetValue needs these private fields to exist with matching types.
        foreach ((string field, object value) in new[] { ("player", null), ("cooldown", 0), ("counter", (object)0) })
        {
            typeof(TickTicker.TickTicker).GetField(field, BindingFlags.NonPublic | BindingFlags.Instance).SetValue(plugin, value);
        }
        game = new RainWorldGame(new ProcessManager());
    }

    VirtualMicrophone Microphone => game.cameras[0].virtualMicrophone;

    /// <summary>
    /// The held key replaces any previous one. Each tick updates the player and then the game.
    /// </summary>
    void Tick(int ticks, KeyCode key = KeyCode.None)
    {
        Input.held.Clear();
        Input.held.Add(key);
        for (int i = 0; i < ticks; i++)
        {
            player.Update(false);
            game.Update();
        }
    }

    /// <summary>
    /// Single throws unless the stage holds exactly one container.
    /// </summary>
    FLabel[] Labels() => Futile.stage.children.Cast<FContainer>().Single().children.Cast<FLabel>().ToArray();

    [Fact]
    public void LoadingRunsTheGameInitAndRegistersTheOptionsUnderTheModId()
    {
        string id = JsonDocument.Parse(File.ReadAllText("modinfo.json")).RootElement.GetProperty("id").GetString();
        Assert.True(rainWorld.modsInitialized);
        Assert.Same(instance, MachineConnector.GetRegisteredOI(id));
    }

    [Fact]
    public void OverlayShowsTheIntervalAndTickrateAndLeavesWhenTheCameraClears()
    {
        FLabel[] labels = Labels();
        Assert.Equal(new[] { "Toggle metronome on with P", "Tickrate: 40" }, labels.Select(l => l.text));
        Assert.Equal(new Vector2(20.01f, 40.01f), labels[0].position);
        // The last argument compares to 3 decimal places.
        Assert.Equal(20.01, labels[1].position.y, 3);
        play = true;
        game.framesPerSecond = 20;
        Tick(1);
        Assert.Equal(new[] { "Playing every tick", "Tickrate: 20" }, labels.Select(l => l.text));
        increment = 2;
        Tick(1);
        // An increment of 2 reads as every 3 ticks, and an increment of 0 reads as "every tick".
        Assert.Equal("Playing every: 3 ticks", labels[0].text);
        game.cameras[0].ClearAllSprites();
        // Clearing a second time, with nothing left on the stage, must not fail.
        game.cameras[0].ClearAllSprites();
        Assert.Empty(Futile.stage.children);
        // Constructing a game puts the overlay back, two labels.
        new RainWorldGame(new ProcessManager());
        Assert.Equal(2, Labels().Length);
    }

    [Fact]
    public void HeldKeysChangeTheIncrementEveryFiveTicks()
    {
        // Equals acts on ticks 1, 6 and 11, raising the increment to 3. The cooldown carries over,
        // so Minus acts on its 5th and 10th ticks, bringing it back to 1.
        Tick(11, KeyCode.Equals);
        Assert.Equal(3, increment);
        Tick(10, KeyCode.Minus);
        Assert.Equal(1, increment);
    }

    [Fact]
    public void KeysWaitForTheCooldownAndTheIncrementStaysAtZeroOrAbove()
    {
        // Equals acts on tick 1 and blocks Minus through tick 5, so Minus first acts on tick 6.
        // After that, further presses leave the increment at 0.
        Tick(1, KeyCode.Equals);
        Tick(4, KeyCode.Minus);
        Assert.Equal(1, increment);
        Tick(1, KeyCode.Minus);
        Assert.Equal(0, increment);
        Tick(10, KeyCode.Minus);
        Assert.Equal(0, increment);
    }

    [Fact]
    public void ToggleKeyFlipsTheMetronomeAgainOnlyAfterNineTicks()
    {
        // P turns the metronome on at tick 1 and is ignored through tick 9, so it turns it off at
        // tick 10.
        Tick(1, KeyCode.P);
        Assert.True(play);
        Tick(8, KeyCode.P);
        Assert.True(play);
        Tick(1, KeyCode.P);
        Assert.False(play);
    }

    [Fact]
    public void ClickPlaysEveryIncrementPlusOneTicks()
    {
        play = true;
        increment = 2;
        // With an increment of 2, clicks fall on ticks 3 and 6, at the default volume of 1.
        Tick(2);
        Assert.Empty(Microphone.played);
        Tick(4);
        Assert.Equal(2, Microphone.played.Count);
        Assert.All(Microphone.played, click => Assert.Equal(("tickTicker_tick", 1f), (click.sound.value, click.volume)));
    }

    [Fact]
    public void CountHoldsWhilePaused()
    {
        play = true;
        increment = 2;
        // Two ticks are counted before the pause and the five paused ticks add nothing, so the
        // next tick is the third and clicks.
        Tick(2);
        game.GamePaused = true;
        Tick(5);
        Assert.Empty(Microphone.played);
        game.GamePaused = false;
        Tick(1);
        Assert.Single(Microphone.played);
    }

    [Fact]
    public void NothingRunsBeforeAPlayerUpdates()
    {
        play = true;
        game.framesPerSecond = 20;
        // P is added without clearing, and only the game updates, so neither the toggle, the click
        // nor the tickrate label reacts.
        Input.held.Add(KeyCode.P);
        game.Update();
        Assert.Empty(Microphone.played);
        Assert.True(play);
        Assert.Equal("Tickrate: 40", Labels()[1].text);
    }

    [Fact]
    public void OptionsPageBindsTheSettingsThatTheGameUses()
    {
        instance.Initialize();
        OpTab tab = Assert.Single(instance.Tabs);
        Assert.Equal("Settings", tab.name);
        Assert.Equal(new[] { KeyCode.Equals, KeyCode.Minus, KeyCode.P }, new[] { increaseTickRateKey.Value, decreaseTickRateKey.Value, toggleMetronomeKey.Value });
        Assert.Equal(1f, volume.Value);
        // Each setting has a label, then an element bound to it, both with the setting's description.
        Assert.Equal(4, tab.items.OfType<OpLabel>().Count());
        Assert.Equal(new object[] { increaseTickRateKey, decreaseTickRateKey, toggleMetronomeKey, volume }, tab.items.OfType<UIconfig>().Select(item => item.cfg));
        var descriptions = new[] { increaseTickRateKey.info, decreaseTickRateKey.info, toggleMetronomeKey.info, volume.info }.Select(info => info.description);
        // Each description appears twice in a row: once on the label, then on its bound element.
        Assert.Equal(descriptions.SelectMany(description => new[] { description, description }), tab.items.Select(item => item.description));
        // The settings are static and outlive this test, so finally puts their defaults back.
        try
        {
            // With P bound to increase, one tick raises the increment to 1. The following two
            // ticks then give a single click at the volume setting.
            increaseTickRateKey.Value = KeyCode.P;
            volume.Value = 0.5f;
            Tick(1, KeyCode.P);
            Assert.Equal(1, increment);
            play = true;
            Tick(2);
            Assert.Equal(0.5f, Microphone.played.Single().volume);
        }
        finally
        {
            increaseTickRateKey.Value = KeyCode.Equals;
            volume.Value = 1f;
        }
    }
}
