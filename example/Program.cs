/*
 * Runs the rig from standard input until it ends, one frame per line. Each line's words become
 * held keys, mouse movement and an isEnabled setting, the frame runs through Engine.RunFrame, and
 * a one-line summary of the rig's state is printed. The legend texts are printed once, as they
 * stand after the rig wakes and before any frame.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using UnityEngine;
using VrPlayInEditor;

namespace VrPlayInEditorExample
{
    /// <summary>
    /// Plays the rig from typed input: each line is one frame of 0.1 s, holding the KeyCode names
    /// on it, with MouseX=n and MouseY=n for the mouse and isEnabled=true|false for the Inspector's
    /// tick box.
    /// </summary>
    public static class Program
    {
        public static void Main()
        {
            var rig = new Rig();
            foreach (var text in rig.texts)
                Console.WriteLine($"{text.Key}: {text.Value.text}");

            string line;
            while ((line = Console.ReadLine()) != null)
            {
                var keys = new List<KeyCode>();
                // Mouse values reset on every line, so a line without MouseX or MouseY moves the
                // mouse by 0. A key must likewise be listed on each line to stay held.
                float mouseX = 0f, mouseY = 0f;
                foreach (string word in line.Split(' ', StringSplitOptions.RemoveEmptyEntries))
                {
                    string[] setting = word.Split('=');
                    // With no '=' or with more than one, value is null. Every TryParse on it then
                    // fails, and the word is tried as a key name.
                    string value = setting.Length == 2 ? setting[1] : null;
                    // The name check on keys rejects numbers that Enum.TryParse accepts: "15"
                    // parses to KeypadEnter, whose name differs, so the word is reported as
                    // unknown.
                    if (setting[0] == "MouseX" && float.TryParse(value, NumberStyles.Float, CultureInfo.InvariantCulture, out float x))
                        mouseX = x;
                    else if (setting[0] == "MouseY" && float.TryParse(value, NumberStyles.Float, CultureInfo.InvariantCulture, out float y))
                        mouseY = y;
                    else if (setting[0] == "isEnabled" && bool.TryParse(value, out bool isEnabled))
                        Rig.Serialize(rig.controller, "isEnabled", isEnabled);
                    else if (Enum.TryParse(word, out KeyCode key) && key.ToString() == word)
                        keys.Add(key);
                    else
                        Console.Error.WriteLine($"unknown word: {word}");
                }
                // Any isEnabled word was written into the controller during parsing, so this
                // line's frame already runs with it.
                Engine.RunFrame(0.1f, keys, mouseX, mouseY);
                Console.WriteLine(Describe(rig));
            }
        }

        private static string Describe(Rig rig)
        {
            var modules = rig.controller.GetComponents<VrPlayInEditorModuleBase>().Where(module => module.enabled).Select(module => module.GetType().Name);
            var legends = rig.legends.Where(legend => legend.Value.activeSelf).Select(legend => legend.Key);
            // A button is listed only on the line where its key is newly held, not on later lines
            // that still hold it.
            var buttons = Enum.GetValues<VrPlayInEditor.Button>().Where(rig.gameInterface.GetButtonDown);
            string arc = rig.arc.enabled ? $" | arc {rig.arc.positionCount} points" : "";
            return $"{rig.texts["playModeText"].text} | modules: {string.Join(",", modules)}"
                + $" | canvas {(rig.canvas.enabled ? "shown" : "hidden")} | legends: {string.Join(",", legends)}"
                + $" | cursor {Cursor.lockState} | player {rig.player.position} {rig.player.eulerAngles}"
                + $" | right hand {rig.rightHand.localPosition} {rig.rightHand.localEulerAngles}"
                + $" | left hand {rig.leftHand.localPosition} {rig.leftHand.localEulerAngles}{arc}"
                + $" | buttons down: {string.Join(",", buttons)}";
        }
    }
}
