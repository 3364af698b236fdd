/*
 * Maps each controller Button to a keypad key or mouse button in Init, and answers every query by
 * looking it up. A Button absent from the table throws KeyNotFoundException, and before Init the
 * table is null. IsVrMode just reports XRSettings.enabled.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.XR;

namespace VrPlayInEditor
{
    /// <summary>
    /// Stands in for the controllers with the keyboard and mouse, on keys that none of the modules
    /// use.
    /// </summary>
    public class KeyboardGameInterface : GameInterface<KeyCode>
    {
        protected override Dictionary<Button, KeyCode> ButtonMappings { get; set; }

        public override void Init()
        {
            ButtonMappings = new Dictionary<Button, KeyCode>
            {
                { Button.A, KeyCode.KeypadPlus },
                { Button.B, KeyCode.KeypadMinus },
                { Button.X, KeyCode.KeypadMultiply },
                { Button.Y, KeyCode.KeypadDivide },
                { Button.RightIndex, KeyCode.KeypadEnter },
                { Button.LeftIndex, KeyCode.KeypadEquals },
                { Button.RightGrip, KeyCode.Mouse1 },
                { Button.LeftGrip, KeyCode.Mouse2 }
            };
        }

        public override bool GetButtonDown(Button button)
        {
            // Holding KeypadPlus over two frames gives true, then false.
            return Input.GetKeyDown(ButtonMappings[button]);
        }

        public override KeyCode GetButtonKey(Button button)
        {
            return ButtonMappings[button];
        }

        public override KeyCode GetAxisKey(Button axis)
        {
            // Axes are looked up in the same table, by Button value.
            return ButtonMappings[axis];
        }

        public override bool IsVrMode()
        {
            return XRSettings.enabled;
        }
    }
}
