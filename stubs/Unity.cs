// Stand-in for the Unity engine: only the types and members that the mod uses, plus the keys that a driver holds.
using System.Collections.Generic;

namespace UnityEngine
{
    public struct Vector2
    {
        public float x, y;

        public Vector2(float x, float y)
        {
            this.x = x;
            this.y = y;
        }

        public static Vector2 zero => new Vector2(0, 0);

        public static Vector2 operator +(Vector2 a, Vector2 b) => new Vector2(a.x + b.x, a.y + b.y);

        public override string ToString() => $"({x:F2}, {y:F2})";
    }

    public struct Color
    {
        public float r, g, b, a;

        public static Color white => new Color { r = 1, g = 1, b = 1, a = 1 };
    }

    public enum KeyCode { None, Minus, Equals, P }

    public static class Input
    {
        // The keys that the driver (the example, the tests) holds down.
        public static HashSet<KeyCode> held = new HashSet<KeyCode>();

        public static bool GetKey(KeyCode key) => held.Contains(key);
    }

    public class MonoBehaviour { }
}
