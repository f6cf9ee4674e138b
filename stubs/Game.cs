// Stand-in for the game Rain World: the classes that the mod hooks and calls. Each hookable method runs the hooks
// added to its On event around a plain original; nothing is simulated, drawn or heard.
using System.Collections.Generic;

public class RainWorld
{
    public bool modsInitialized;

    public void OnModsInit() => On.RainWorld.Chain(self => self.modsInitialized = true)(this);
}

public class ProcessManager { }

public class RainWorldGame
{
    public int framesPerSecond = 40;
    // Set by the driver to pause the game.
    public bool GamePaused;
    public RoomCamera[] cameras = { new RoomCamera() };

    public RainWorldGame(ProcessManager manager) => On.RainWorldGame.Chain((self, m) => { })(this, manager);

    public void Update() => On.RainWorldGame.Chain(self => { })(this);
}

public class RoomCamera
{
    public VirtualMicrophone virtualMicrophone = new VirtualMicrophone();

    public void ClearAllSprites() => On.RoomCamera.Chain(self => { })(this);
}

public class VirtualMicrophone
{
    // Each sound played, with its volume, for the driver to read.
    public List<(SoundID sound, float volume)> played = new List<(SoundID, float)>();

    public void PlaySound(SoundID soundId, float pan, float vol, float pitch, int extra) => played.Add((soundId, vol));
}

public class Player
{
    public void Update(bool eu) => On.Player.Chain((self, e) => { })(this, eu);
}

public class SoundID
{
    public string value;

    public SoundID(string value, bool registerEntry = false) => this.value = value;

    public override string ToString() => value;
}

namespace RWCustom
{
    public static class Custom
    {
        public static string GetFont() => "font";
    }
}
