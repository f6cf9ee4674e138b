// Stand-in for MonoMod's generated hook classes (On.*): the hook added last runs first and is handed the one added
// before it as orig; the first one is handed the game's own method.
using System;

namespace On
{
    static class Hooks
    {
        internal static T Chain<T>(Delegate hooks, T orig, Func<Delegate, T, T> wrap) where T : Delegate
        {
            foreach (Delegate hook in hooks?.GetInvocationList() ?? new Delegate[0])
            {
                orig = wrap(hook, orig);
            }
            return orig;
        }
    }

    public static class RainWorld
    {
        public delegate void orig_OnModsInit(global::RainWorld self);
        public delegate void hook_OnModsInit(orig_OnModsInit orig, global::RainWorld self);
        public static event hook_OnModsInit OnModsInit;

        internal static orig_OnModsInit Chain(orig_OnModsInit orig) =>
            Hooks.Chain(OnModsInit, orig, (hook, inner) => self => ((hook_OnModsInit)hook)(inner, self));
    }

    public static class RainWorldGame
    {
        public delegate void orig_ctor(global::RainWorldGame self, ProcessManager manager);
        public delegate void hook_ctor(orig_ctor orig, global::RainWorldGame self, ProcessManager manager);
        public static event hook_ctor ctor;
        public delegate void orig_Update(global::RainWorldGame self);
        public delegate void hook_Update(orig_Update orig, global::RainWorldGame self);
        public static event hook_Update Update;

        internal static orig_ctor Chain(orig_ctor orig) =>
            Hooks.Chain(ctor, orig, (hook, inner) => (self, manager) => ((hook_ctor)hook)(inner, self, manager));

        internal static orig_Update Chain(orig_Update orig) =>
            Hooks.Chain(Update, orig, (hook, inner) => self => ((hook_Update)hook)(inner, self));
    }

    public static class RoomCamera
    {
        public delegate void orig_ClearAllSprites(global::RoomCamera self);
        public delegate void hook_ClearAllSprites(orig_ClearAllSprites orig, global::RoomCamera self);
        public static event hook_ClearAllSprites ClearAllSprites;

        internal static orig_ClearAllSprites Chain(orig_ClearAllSprites orig) =>
            Hooks.Chain(ClearAllSprites, orig, (hook, inner) => self => ((hook_ClearAllSprites)hook)(inner, self));
    }

    public static class Player
    {
        public delegate void orig_Update(global::Player self, bool eu);
        public delegate void hook_Update(orig_Update orig, global::Player self, bool eu);
        public static event hook_Update Update;

        internal static orig_Update Chain(orig_Update orig) =>
            Hooks.Chain(Update, orig, (hook, inner) => (self, eu) => ((hook_Update)hook)(inner, self, eu));
    }
}
