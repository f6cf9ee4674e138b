/*
 * A BepInEx plugin for Rain World that plays a metronome click on game ticks and lets the player
 * change its interval with configurable keys. OnEnable registers the sound and hooks mod init, and
 * mod init hooks the game's constructor, game update, player update and camera sprite clearing.
 * The game constructor builds Panel and clearing camera sprites removes it. Each game update reads
 * the keys, refreshes Panel and advances the tick counter. The static fields increment, fps and
 * play are shared with Panel, and TickTickerRemix supplies the key bindings and volume.
 */
using System;
using System.Security;
using System.Security.Permissions;
using BepInEx;
using UnityEngine;

namespace TickTicker;

[BepInPlugin("velrelin.tickTicker", "Tick Ticker", "0.1.1")]
public class TickTicker : BaseUnityPlugin
{
    
    /// <summary>
    /// Number of ticks skipped between clicks, where 0 means a click on every update. It never
    /// drops below 0 because decreasing stops there.
    /// </summary>
    public static int increment = 0;
    public static int fps = 40;
    public static bool play = false;
    private bool init;
    static SoundID tickTicker_tick;
    /// <summary>
    /// Game updates left before key input is read again.
    /// </summary>
    private int cooldown = 4;
    private int toggleCooldown = 10;
    /// <summary>
    /// Set by the player update hook. Key handling and clicks run only once it is non-null.
    /// </summary>
    private Player player;
    int counter;

    public void OnEnable()
    {   
        // Registered before any game starts, so the ID exists by the time PlaySound uses it.
        tickTicker_tick = new SoundID("tickTicker_tick", registerEntry: true);
        On.RainWorld.OnModsInit += RainWorld_OnModsInit;
    }

    private void RainWorld_OnModsInit(On.RainWorld.orig_OnModsInit orig, RainWorld self)
    {
        // The hooks are added before orig runs. A failure is logged and rethrown, but the finally
        // block still runs the original init and registers the options interface.
        try
        {
            On.Player.Update += Player_Update_Hook;
            On.RainWorldGame.Update += RainWorldGame_Update_Hook;
            On.RainWorldGame.ctor += RainWorldGame_ctor_Hook;
            On.RoomCamera.ClearAllSprites += RoomCamera_ClearAllSprites_Hook;
        }
        catch (Exception ex)
        {
            Logger.LogError(ex);
            throw;
        }
        finally
        {
            orig(self);
            MachineConnector.SetRegisteredOI("velrelin.tickTicker", TickTickerRemix.instance);
        }
        
    }

    private void RainWorldGame_ctor_Hook(On.RainWorldGame.orig_ctor orig, RainWorldGame self, ProcessManager manager)
    {
        orig(self, manager);
        // Runs after orig so the game and its stage exist when the panel is built.
        Panel.Initialize();
    }

    private static void RoomCamera_ClearAllSprites_Hook(On.RoomCamera.orig_ClearAllSprites orig, RoomCamera self)
    {
        orig(self);
        if (Panel.initialized == true)
        {
            Panel.Remove();  
        }
    }

    public void Player_Update_Hook(On.Player.orig_Update orig, Player self, bool eu)
    {
        orig(self, eu);
        player = self;
    }

    private void RainWorldGame_Update_Hook(On.RainWorldGame.orig_Update orig, RainWorldGame self)
    {
        orig(self);
        // Refreshed every update so the panel shows the game's current tick rate.
        fps = self.framesPerSecond;
        if (player != null)
        {
            Panel.Update();
            KeyCode increaseKey = TickTickerRemix.increaseTickRateKey.Value;
            KeyCode decreaseKey = TickTickerRemix.decreaseTickRateKey.Value;
            KeyCode toggleKey = TickTickerRemix.toggleMetronomeKey.Value;
            // Only one key is handled per accepted press, checked in the order increase, decrease,
            // toggle. A handled press sets cooldown to 4, or 8 for toggle, so holding increase
            // raises increment once every 5 updates. With no key held, cooldown stays at 0.
            if (cooldown == 0)
            {
                if (Input.GetKey(increaseKey))
                {
                    increment++;
                    cooldown = 4;
                }
                else if (Input.GetKey(decreaseKey))
                {
                    // A decrease at 0 changes nothing and leaves cooldown at 0, so input is
                    // checked again on the next update.
                    if (increment != 0) 
                    {
                        increment--;
                        cooldown = 4;
                    }
                }
                else if (Input.GetKey(toggleKey))
                {
                    play = !play;
                    cooldown = 8;
                }
            }
            else
            {
                cooldown--;
            }
            if (play == true)
            {   
                // Counting stops while the game is paused, so paused time does not advance the
                // beat.
                if (!self.GamePaused)
                {
                    // With increment 2, counter goes 0 to 1, then 1 to 2, and at 2 the click plays
                    // and counter resets, giving one click every 3 updates.
                    if (counter >= increment)
                    {
                        self.cameras[0].virtualMicrophone.PlaySound(tickTicker_tick, 0f, TickTickerRemix.volume.Value, 1f, 1);
                        Logger.LogInfo(TickTickerRemix.volume.Value.ToString());
                        counter = 0;
                    }
                    else
                    {
                        counter++;
                    }
                }   
                
            }
        }
        
    }
    
}

public class TickTickerRemix : OptionInterface
{
    /// <summary>
    /// Static initializers run in textual order, so instance exists before the Bind calls below use
    /// its config.
    /// </summary>
    public static TickTickerRemix instance = new TickTickerRemix();

    public TickTickerRemix()
    {
        
    }

    public static Configurable<KeyCode> increaseTickRateKey = instance.config.Bind<KeyCode>(key: "increaseTickRateKey", defaultValue: KeyCode.Equals, new
            ConfigurableInfo("Increase metronome speed", null, "", "Keyboard"));
    public static Configurable<KeyCode> decreaseTickRateKey = instance.config.Bind<KeyCode>(key: "decreaseTickRateKey", defaultValue: KeyCode.Minus, new
            ConfigurableInfo("Decrease metronome speed", null, "", "Keyboard"));
    public static Configurable<KeyCode> toggleMetronomeKey = instance.config.Bind<KeyCode>(key: "toggleMetronomeKey", defaultValue: KeyCode.P, new
            ConfigurableInfo("Toggle metronome", null, "", "Keyboard"));
    public static Configurable<float> volume = instance.config.Bind<float>(key: "Volume", defaultValue: 1f, new
            ConfigurableInfo("Change metronome volume", null, "", "Keyboard"));
    
    
    /// <summary>
    /// Builds one Settings tab with a label and key binder for each of the three keys, rows 40
    /// units apart, followed by a volume slider.
    /// </summary>
    public override void Initialize()
    {
        base.Initialize();
        Tabs = new Menu.Remix.MixedUI.OpTab[]
        {
        new Menu.Remix.MixedUI.OpTab(this, "Settings")
        };
        Tabs[0].AddItems(new Menu.Remix.MixedUI.UIelement[]
                {
                    new Menu.Remix.MixedUI.OpLabel(10f, 570f, "Increase metronome speed")
                    {
                        description = increaseTickRateKey.info.description
                    },
                    new Menu.Remix.MixedUI.OpKeyBinder(increaseTickRateKey, new Vector2(175f, 565f), new Vector2(75f, 19f), true)
                    {
                        description = increaseTickRateKey.info.description



                    },
                    new Menu.Remix.MixedUI.OpLabel(10f, 530f, "Decrease metronome speed")
                    {
                        description = decreaseTickRateKey.info.description
                    },
                    new Menu.Remix.MixedUI.OpKeyBinder(decreaseTickRateKey, new Vector2(175f, 525f), new Vector2(75f, 19f), true)
                    {
                        description = decreaseTickRateKey.info.description



                    },
                    new Menu.Remix.MixedUI.OpLabel(10f, 490f, "Toggle metronome")
                    {
                        description = toggleMetronomeKey.info.description
                    },
                    new Menu.Remix.MixedUI.OpKeyBinder(toggleMetronomeKey, new Vector2(175f, 485f), new Vector2(75f, 19f), true)
                    {
                        description = toggleMetronomeKey.info.description



                    },
                    new Menu.Remix.MixedUI.OpLabel(10f, 450f, "Change Volume")
                    {
                        description = volume.info.description
                    },
                    new Menu.Remix.MixedUI.OpFloatSlider(volume, new Vector2(175f, 445f), 100, 1, false)
                    {
                        description = volume.info.description
                    }
                    
                    
                }
            
            
            );
    }
    
}
