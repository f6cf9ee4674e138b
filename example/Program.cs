// Does the host's part over the stand-in: loads the mod, opens its options page, then ticks a game on the lines
// of standard input. Run it from the project's root.
using System;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Text.Json;
using Menu.Remix.MixedUI;
using UnityEngine;

// Each stub call builds its hook chain from the On events at that moment, so the plugin is enabled
// first; that way its hooks are in place when OnModsInit runs.
new TickTicker.TickTicker().OnEnable();
new RainWorld().OnModsInit();

// The id in modinfo.json is the key the options are registered under. The path is relative, so it
// resolves against the working directory.
string id = JsonDocument.Parse(File.ReadAllText("mod/modinfo.json")).RootElement.GetProperty("id").GetString();
OptionInterface options = MachineConnector.GetRegisteredOI(id);
if (options == null)
{
    Console.WriteLine($"No options registered under {id}");
}
else
{
    options.Initialize();
    foreach (OpTab tab in options.Tabs)
    {
        Console.WriteLine($"Options tab \"{tab.name}\"");
        foreach (UIelement item in tab.items)
        {
            // Only elements bound to a setting are UIconfig, so setting is null for labels.
            // dynamic lets this one line read key and Value from whichever Configurable<T> an
            // element holds.
            dynamic setting = (item as UIconfig)?.cfg;
            string shown = item is OpLabel label ? $"\"{label.text}\"" : $"{setting.key} = {setting.Value}";
            Console.WriteLine($"  {item.GetType().Name} {shown} ({item.description})");
        }
    }
}

var game = new RainWorldGame(new ProcessManager());
var player = new Player();
var microphone = game.cameras[0].virtualMicrophone;
// Reads labels one level down, inside each container on the stage, with their text and position.
// The output changes only when one of those changes.
string Overlay() => string.Join(" | ", Futile.stage.children.OfType<FContainer>().SelectMany(c => c.children)
    .OfType<FLabel>().Select(l => $"\"{l.text}\" at {l.position}"));
string overlay = Overlay();
Console.WriteLine($"Overlay: {overlay}");

int tick = 0;
// Each line is either "volume <number>" or "<key> <ticks>", where key is "-" for no key, "pause",
// or a KeyCode name. For example, "Equals 11" holds Equals for 11 ticks.
for (string line; (line = Console.ReadLine()) != null;)
{
    string[] words = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
    KeyCode key = KeyCode.None;
    // The invariant culture makes "0.5" parse the same in every locale.
    if (words.Length == 2 && words[0] == "volume"
        && float.TryParse(words[1], NumberStyles.Float, CultureInfo.InvariantCulture, out float volume))
    {
        TickTicker.TickTickerRemix.volume.Value = volume;
    }
    else if (words.Length != 2 || !int.TryParse(words[1], out int ticks)
        || !(words[0] == "-" || words[0] == "pause" || Enum.TryParse(words[0], out key)))
    {
        Console.WriteLine($"Can't read \"{line}\", skipped");
    }
    else
    {
        // Every tick command sets the pause state, so any command other than "pause" resumes the
        // game.
        game.GamePaused = words[0] == "pause";
        // Only one key is held at a time. Clearing first drops the previous line's key, and "-" or
        // "pause" leave KeyCode.None.
        Input.held.Clear();
        Input.held.Add(key);
        for (int i = 0; i < ticks; i++)
        {
            tick++;
            // The player updates before the game on each tick, in the same order the tests use.
            player.Update(false);
            game.Update();
            string now = Overlay();
            if (now != overlay)
            {
                // Assigning inside the interpolation means the next change is measured against the
                // overlay just printed.
                Console.WriteLine($"Tick {tick}: overlay {overlay = now}");
            }
            microphone.played.ForEach(click => Console.WriteLine($"Tick {tick}: {click.sound} at volume {click.volume}"));
            // Clearing after printing makes each sound show up only once, on the tick it played.
            microphone.played.Clear();
        }
    }
}

game.cameras[0].ClearAllSprites();
Console.WriteLine(Futile.stage.children.Count == 0 ? "Camera cleared: overlay gone" : "Camera cleared: overlay still on");
