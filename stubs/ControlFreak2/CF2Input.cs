// Stand-in for ControlFreak2's input: a key that the host pressed reads as down during the next frame only.
using System.Collections.Generic;
using UnityEngine;

namespace ControlFreak2
{
    public static class CF2Input
    {
        static readonly Dictionary<KeyCode, int> pressed = new();
        public static void Press(KeyCode key) => pressed[key] = Time.frameCount + 1;
        public static bool GetKeyDown(KeyCode key) => pressed.TryGetValue(key, out int frame) && frame == Time.frameCount;
    }
}
