// Stand-in for the Unity engine's play loop, so that this project's scripts run without Unity:
// the host's calls that start a scene and run a frame, and the input, time, cursor, Inspector
// attributes and XR settings that the scripts read. Only the members that the scripts and the
// example call.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    /// <summary>
    /// What the Unity player does around the scripts, called here by the host program.
    /// </summary>
    public static class Engine
    {
        /// <summary>
        /// Every component of the scene, in the order they were added.
        /// </summary>
        internal static readonly List<Component> components = new List<Component>();

        public static void NewScene()
        {
            components.Clear();
            Input.keysHeld.Clear();
        }

        /// <summary>
        /// Sets this frame's input, then sends Update to each enabled script of an active
        /// GameObject.
        /// </summary>
        public static void RunFrame(float deltaTime, IEnumerable<KeyCode> keysHeld, float mouseX, float mouseY)
        {
            Time.deltaTime = deltaTime;
            Input.keysHeldLastFrame = Input.keysHeld;
            Input.keysHeld = new HashSet<KeyCode>(keysHeld);
            Input.axes["Mouse X"] = mouseX;
            Input.axes["Mouse Y"] = mouseY;
            foreach (var script in components.OfType<MonoBehaviour>().ToArray())
            {
                if (script.enabled && script.gameObject.activeInHierarchy)
                    script.SendToScript("Update");
            }
        }
    }

    public static class Input
    {
        internal static HashSet<KeyCode> keysHeld = new HashSet<KeyCode>();
        internal static HashSet<KeyCode> keysHeldLastFrame = new HashSet<KeyCode>();
        internal static readonly Dictionary<string, float> axes = new Dictionary<string, float> { ["Mouse X"] = 0f, ["Mouse Y"] = 0f };

        public static float GetAxis(string axisName) => axes[axisName];

        public static bool GetKey(KeyCode key) => keysHeld.Contains(key);

        /// <summary>
        /// True only on the frame the key goes down.
        /// </summary>
        public static bool GetKeyDown(KeyCode key) => keysHeld.Contains(key) && !keysHeldLastFrame.Contains(key);
    }

    public static class Time
    {
        public static float deltaTime { get; internal set; }
    }

    public enum CursorLockMode
    {
        None,
        Locked
    }

    public static class Cursor
    {
        public static CursorLockMode lockState { get; set; }
    }

    public enum KeyCode
    {
        Keypad0, Keypad1, Keypad2, Keypad3, Keypad4, Keypad5, Keypad6, Keypad7, Keypad8, Keypad9,
        KeypadPeriod, KeypadDivide, KeypadMultiply, KeypadMinus, KeypadPlus, KeypadEnter, KeypadEquals,
        Mouse0, Mouse1, Mouse2
    }

    // The Inspector's attributes: there is no Inspector here, so they only mark the code.
    public class SerializeField : Attribute
    {
    }

    public class HideInInspector : Attribute
    {
    }

    public class TooltipAttribute : Attribute
    {
        public TooltipAttribute(string tooltip)
        {
        }
    }

    public class HeaderAttribute : Attribute
    {
        public HeaderAttribute(string header)
        {
        }
    }

    public class RequireComponent : Attribute
    {
        public RequireComponent(Type requiredComponent)
        {
        }
    }
}

namespace UnityEngine.XR
{
    public static class XRSettings
    {
        /// <summary>
        /// Whether the program runs in VR.
        /// </summary>
        public static bool enabled { get; set; }
    }

    public static class XRDevice
    {
        /// <summary>
        /// There is no headset here, so only the camera's flag is kept.
        /// </summary>
        public static void DisableAutoXRCameraTracking(Camera camera, bool disabled)
        {
            camera.autoXRCameraTrackingDisabled = disabled;
        }
    }
}
