/*
 * Builds the scene from stub GameObjects: the player with its tracking space, camera and hands, a
 * box on layer 0 and a teleport target on TeleportLayer. Then comes the tool's GameObject with its
 * scripts, canvas, legends and texts. The tool stays inactive while Serialize fills the scripts'
 * fields, so SetActive(true) sends Awake and OnEnable only after every reference is set. The
 * legends and texts dictionaries hand the created objects, keyed by field name, to the example and
 * the tests.
 */
using System.Collections.Generic;
using System.Reflection;
using TMPro;
using UnityEngine;
using UnityEngine.XR;
using VrPlayInEditor;

namespace VrPlayInEditorExample
{
    /// <summary>
    /// The scene a user of the tool sets up, built as a scene load would: a player whose tracking
    /// space holds the main camera and both hands, the tool's GameObject with its legend canvas, a
    /// box to grab and a teleport target.
    /// </summary>
    public class Rig
    {
        /// <summary>
        /// The mask 1 &lt;&lt; 8 = 256 lets Raycast hit only TeleportTarget; the grab box on layer
        /// 0 gives 256 &amp; 1 = 0 and is skipped.
        /// </summary>
        public const int TeleportLayer = 8;

        public readonly Transform player, trackingSpace, leftHand, rightHand, grabBox, teleportTarget;
        public readonly VrPlayInEditorController controller;
        public readonly KeyboardGameInterface gameInterface;
        public readonly DoomMode doomMode;
        public readonly Teleportation teleportation;
        public readonly GrabInteration grabInteration;
        public readonly HandRotation handRotation;
        public readonly LineRenderer arc;
        public readonly Canvas canvas;
        public readonly Dictionary<string, GameObject> legends = new Dictionary<string, GameObject>();
        public readonly Dictionary<string, TextMeshProUGUI> texts = new Dictionary<string, TextMeshProUGUI>();

        public Rig(bool vrMode = true)
        {
            // Set before anything wakes, so the scripts see the chosen mode from their first
            // message; KeyboardGameInterface.IsVrMode reads it back.
            XRSettings.enabled = vrMode;
            player = Place("Player", null, Vector3.zero);
            trackingSpace = Place("TrackingSpace", player, Vector3.zero);
            // This is the rig's only camera, and it sits on an active GameObject, so Camera.main
            // finds it.
            Place("CenterEyeAnchor", trackingSpace, new Vector3(0f, 1.6f, 0f)).gameObject.AddComponent<Camera>();
            leftHand = Place("LeftHandAnchor", trackingSpace, new Vector3(-0.2f, 1.2f, 0.3f));
            rightHand = Place("RightHandAnchor", trackingSpace, new Vector3(0.2f, 1.2f, 0.3f));
            grabBox = Box("GrabBox", new Vector3(0f, 1.6f, 5f), new Vector3(1f, 1f, 1f), 0);
            // Teleportation casts its ray from 5 units ahead of the player.
            teleportTarget = Box("TeleportTarget", new Vector3(0f, 0f, 20f), new Vector3(2f, 1f, 2f), TeleportLayer);

            // Inactive while the Inspector's values are filled in, then woken.
            var tool = new GameObject("VrPlayInEditor");
            tool.SetActive(false);
            controller = tool.AddComponent<VrPlayInEditorController>();
            gameInterface = tool.AddComponent<KeyboardGameInterface>();
            doomMode = tool.AddComponent<DoomMode>();
            arc = tool.AddComponent<LineRenderer>();
            teleportation = tool.AddComponent<Teleportation>();
            grabInteration = tool.AddComponent<GrabInteration>();
            // The order of these AddComponent calls is the order in which the scripts get Awake
            // and OnEnable on activation, and Update on each frame.
            handRotation = tool.AddComponent<HandRotation>();

            controller.player = player;
            controller.leftHand = leftHand;
            controller.rightHand = rightHand;
            Serialize(controller, "isEnabled", true);
            // The cast boxes a LayerMask, the field's type; FieldInfo.SetValue rejects a boxed int
            // for it.
            Serialize(teleportation, "teleportLayerMask", (LayerMask)(1 << TeleportLayer));

            // The canvas sits under the inactive tool, so it also waits for activation. Legend
            // reads this field, so it must be set first.
            canvas = Place("Canvas", tool.transform, Vector3.zero).gameObject.AddComponent<Canvas>();
            AddTexts(controller, canvas.transform, "toggleModeKeyText", "toggleLegendKeyText", "playModeText");
            AddTexts(controller, Legend("keyLegendRightController"), "aButtonKey", "bButtonKey", "rightGripKey", "rightIndexKey");
            AddTexts(controller, Legend("keyLegendLeftController"), "xButtonKey", "yButtonKey", "leftGripKey", "leftIndexKey");
            Transform fpsLegend = Legend("keyLegendFps");
            AddTexts(doomMode, fpsLegend, "forwardKeyText", "backKeyText", "rightKeyText", "leftKeyText", "upKeyText", "downKeyText");
            AddTexts(grabInteration, fpsLegend, "throwHandKeyText");
            // Registered and handed to the controller, with no texts under it.
            Legend("keyLegendHands");

            tool.SetActive(true);
        }

        /// <summary>
        /// Sets a serialized field, as Unity's serializer does from the scene or the Inspector.
        /// </summary>
        public static void Serialize(object script, string field, object value)
        {
            // Finds only non-public instance fields of the script's runtime type. For any other
            // name GetField returns null and the call throws.
            script.GetType().GetField(field, BindingFlags.Instance | BindingFlags.NonPublic).SetValue(script, value);
        }

        private static Transform Place(string name, Transform parent, Vector3 localPosition)
        {
            var transform = new GameObject(name).transform;
            // The parent is set first because setting it keeps the world position, so a
            // localPosition set earlier would be changed. Set after, localPosition is relative to
            // the parent.
            transform.parent = parent;
            transform.localPosition = localPosition;
            return transform;
        }

        private static Transform Box(string name, Vector3 position, Vector3 size, int layer)
        {
            Transform box = Place(name, null, position);
            box.gameObject.layer = layer;
            box.gameObject.AddComponent<BoxCollider>().size = size;
            return box;
        }

        private Transform Legend(string field)
        {
            Transform legend = Place(field, canvas.transform, Vector3.zero);
            legends[field] = legend.gameObject;
            Serialize(controller, field, legend.gameObject);
            return legend;
        }

        private void AddTexts(MonoBehaviour script, Transform parent, params string[] fields)
        {
            foreach (string field in fields)
            {
                texts[field] = Place(field, parent, Vector3.zero).gameObject.AddComponent<TextMeshProUGUI>();
                // The script's field and texts hold the same component, so the tests read whatever
                // the script writes to it.
                Serialize(script, field, texts[field]);
            }
        }
    }
}
