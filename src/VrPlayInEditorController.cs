/*
 * Switches the play-in-editor tools between two modes by enabling only the modules whose GetMode
 * matches the current one. Awake collects every VrPlayInEditorModuleBase on this GameObject and
 * disables them, sets up the child canvas and the GameInterface, and fills the legend labels;
 * Update then reacts to the serialized isEnabled flag, the mode key and the legend key. The
 * modules read player and the hand transforms from here, and the hand modules report the active
 * hand through RightHandActive, which redraws the legend.
 */
using System.Collections.Generic;
using TMPro;
using UnityEngine;

namespace VrPlayInEditor
{
    /// <summary>
    /// Each module reports one of these; ChangeMode alternates between the two.
    /// </summary>
    public enum VrPlayInEditorMode
    {
        HandControl,
        Doomeo
    }

    /// <summary>
    /// Controller inputs whose mapped keys the GameInterface reports for the legend.
    /// </summary>
    public enum Button
    {
        A,
        B,
        X,
        Y,
        RightGrip,
        LeftGrip,
        RightIndex,
        LeftIndex
    }

    public class VrPlayInEditorController : MonoBehaviour
    {
        [Tooltip("Required Field: This is the object we move around with the mouse and keyboard.")]
        public Transform player;

        [Tooltip("Required Field: Right hand GameObject")]
        public Transform leftHand;
        [Tooltip("Required Field: Left hand GameObject")]
        public Transform rightHand;
        [Tooltip("At what height from the ground should the player be teleported.")]
        public float teleportHeight = 1.6f;

        [System.NonSerialized]
        public VrPlayInEditorMode playMode;

        /// <summary>
        /// Filled once in Awake; modules added after that are not picked up.
        /// </summary>
        private List<VrPlayInEditorModuleBase> modules = new List<VrPlayInEditorModuleBase>();
        private Canvas canvas;
        /// <summary>
        /// Last seen isEnabled, compared each Update so that a change made in the inspector at
        /// runtime shows or hides everything once.
        /// </summary>
        private bool wasEnabled;
        [SerializeField] private bool isEnabled;
        private bool showLegends;
        private GameInterface gameInterface;
        private bool rightHandActive = true;

        [SerializeField, Tooltip("KeyCode to press to cycle through the different input modules.")]
        private KeyCode nextModeKey = KeyCode.Keypad0;
        /// <summary>
        /// Not serialized, so it stays Keypad1.
        /// </summary>
        private KeyCode toggleLegendKey = KeyCode.Keypad1;

        [Header("Key Legend")]
        private TextMeshProUGUI modeText;
        [SerializeField] private GameObject keyLegendFps;
        [SerializeField] private GameObject keyLegendHands;
        [SerializeField] private GameObject keyLegendRightController;
        [SerializeField] private GameObject keyLegendLeftController;
        [SerializeField] private TextMeshProUGUI aButtonKey;
        [SerializeField] private TextMeshProUGUI bButtonKey;
        [SerializeField] private TextMeshProUGUI yButtonKey;
        [SerializeField] private TextMeshProUGUI xButtonKey;
        [SerializeField] private TextMeshProUGUI rightGripKey;
        [SerializeField] private TextMeshProUGUI leftGripKey;
        [SerializeField] private TextMeshProUGUI rightIndexKey;
        [SerializeField] private TextMeshProUGUI leftIndexKey;
        [SerializeField] private TextMeshProUGUI toggleModeKeyText;
        [SerializeField] private TextMeshProUGUI toggleLegendKeyText;
        [SerializeField] private TextMeshProUGUI playModeText;

        public bool RightHandActive
        {
            get => rightHandActive;

            set
            {
                rightHandActive = value;
                ToggleKeyLegend();
            }
        }

        private VrPlayInEditorMode PlayMode
        {
            get => playMode;

            set
            {
                // The label is written only on a real change of mode.
                if (value == playMode)
                    return;

                playMode = value;
                playModeText.text = playMode.ToString();
            }
        }

        private void Awake()
        {
            // Any missing required transform ends Awake here, leaving modules uncollected and
            // canvas and gameInterface unset.
            if (player == null)
                return;
            if (leftHand == null)
                return;
            if (rightHand == null)
                return;

            wasEnabled = isEnabled;

            foreach (var item in GetComponents<VrPlayInEditorModuleBase>())
            {
                modules.Add(item);
                item.enabled = false;
            }

            canvas = GetComponentInChildren<Canvas>();
            // playMode already starts as HandControl, the first enum value, so this setter returns
            // early and the label is filled later by PopulateControllerLegend.
            PlayMode = VrPlayInEditorMode.HandControl;
            // Starts hidden, so that the first Update in VR mode shows it and enables the modules
            // of the current mode.
            canvas.enabled = false;

            gameInterface = GetComponent<GameInterface>();
            gameInterface.Init();

            if (!gameInterface.IsVrMode())
                canvas.enabled = false;

            PopulateControllerLegend();
        }

        private void Update()
        {
            if (wasEnabled != isEnabled)
            {
                canvas.enabled = isEnabled;
                wasEnabled = isEnabled;

                // Turning back on enables only the current mode's modules, not all of them.
                if (isEnabled == false)
                    DisableAllModes();
                else
                    EnableCurrentModes();
            }

            if (isEnabled == false)
                return;

            // Order matters: the new mode is set first, then every module is turned off and only
            // the new mode's ones are turned on, and the legend is redrawn for it.
            if (Input.GetKeyDown(nextModeKey))
            {
                ChangeMode();
                DisableAllModes();
                EnableCurrentModes();
                ToggleKeyLegend();
            }

            // With VR mode reported and the canvas hidden, as Awake leaves it, the first enabled
            // frame shows the canvas and turns on the current mode's modules.
            if (gameInterface.IsVrMode() && !canvas.enabled)
            {
                canvas.enabled = true;
                EnableCurrentModes();
            }

            if (Input.GetKeyDown(toggleLegendKey))
            {
                showLegends = !showLegends;
                ToggleKeyLegend();
            }
        }

        private void ChangeMode()
        {
            if (VrPlayInEditorMode.Doomeo == playMode)
            {
                PlayMode = VrPlayInEditorMode.HandControl;
            }
            else
            {
                PlayMode = VrPlayInEditorMode.Doomeo;
            }
            playModeText.text = playMode.ToString();
        }

        private void DisableAllModes()
        {
            foreach (var module in modules)
                module.enabled = false;
        }

        private void EnableCurrentModes()
        {
            foreach (var module in modules)
            {
                // Several modules can share a mode: DoomMode, GrabInteration and Teleportation all
                // report Doomeo and are enabled together when present.
                if (module.GetMode().Equals(PlayMode))
                    module.enabled = true;
            }
        }

        public void ToggleKeyLegend()
        {
            // Shows at most one mode legend and one controller legend, and only while showLegends
            // is true; the others are hidden.
            if (playMode.Equals(VrPlayInEditorMode.Doomeo))
            {
                keyLegendFps.SetActive(showLegends);
                keyLegendHands.SetActive(false);
            }
            else if (playMode.Equals(VrPlayInEditorMode.HandControl))
            {
                keyLegendHands.SetActive(showLegends);
                keyLegendFps.SetActive(false);
            }

            if (rightHandActive)
            {
                keyLegendRightController.SetActive(showLegends);
                keyLegendLeftController.SetActive(false);
            }
            else
            {
                keyLegendLeftController.SetActive(showLegends);
                keyLegendRightController.SetActive(false);
            }
        }

        private void PopulateControllerLegend()
        {
            // Face buttons are read through GetButtonKey, and grips and index triggers through
            // GetAxisKey.
            aButtonKey.text = gameInterface.GetButtonKey(Button.A).ToString();
            bButtonKey.text = gameInterface.GetButtonKey(Button.B).ToString();
            yButtonKey.text = gameInterface.GetButtonKey(Button.Y).ToString();
            xButtonKey.text = gameInterface.GetButtonKey(Button.X).ToString();
            rightGripKey.text = gameInterface.GetAxisKey(Button.RightGrip).ToString();
            leftGripKey.text = gameInterface.GetAxisKey(Button.LeftGrip).ToString();
            rightIndexKey.text = gameInterface.GetAxisKey(Button.RightIndex).ToString();
            leftIndexKey.text = gameInterface.GetAxisKey(Button.LeftIndex).ToString();

            toggleLegendKeyText.text = " Press " + toggleLegendKey + " for legend";
            toggleModeKeyText.text = nextModeKey.ToString();

            playModeText.text = playMode.ToString();
        }

    }
}
