using UnityEngine;

namespace VrPlayInEditor
{
    /// <summary>
    /// Turns the current GameObject into an editor control scheme
    /// for Non-VR headsets. The point is to be able to debug 
    /// your game without putting on the headset.
    /// </summary>
    public abstract class VrPlayInEditorModuleBase : MonoBehaviour
    {
        public abstract VrPlayInEditorMode GetMode();
        /// <summary>
        /// Must run before the module is used; subclasses call it from Awake.
        /// </summary>
        public abstract void Init();
    }
}
