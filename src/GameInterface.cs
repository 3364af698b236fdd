using System.Collections.Generic;
using UnityEngine;

namespace VrPlayInEditor
{
    public abstract class GameInterface : MonoBehaviour
    {
        /// <summary>
        /// Returns true only on the frame the mapped controller button is pressed.
        /// </summary>
        public abstract bool GetButtonDown(Button button);
        public abstract KeyCode GetButtonKey(Button button);
        /// <summary>
        /// Keyboard key that stands in for an analog controller axis such as a grip or index
        /// trigger.
        /// </summary>
        public abstract KeyCode GetAxisKey(Button axis);
        public abstract bool IsVrMode();
        public abstract void Init();
    }

    /// <summary>
    /// This is used to extend inputs into the various different Input Paradigms
    /// for example the Oculus SDK v1 Input system is different than OpenVR
    /// </summary>
    public abstract class GameInterface<T> : GameInterface
    {
        /// <summary>
        /// Maps each controller button to the input type of one VR SDK.
        /// </summary>
        protected abstract Dictionary<Button, T> ButtonMappings { get; set; }
    }
}
