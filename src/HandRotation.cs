/*
 * Drives one hand at a time with the mouse: every frame Update handles the toggle, card-pose and
 * reset keys, then RotateHand adds mouse movement to the active hand's local Euler angles.
 * Switching hands goes through the controller's RightHandActive, which also refreshes its key
 * legend. OnEnable records the local positions of both hands and of the right hand's parent,
 * shifts that parent forward and clears both hands' rotations; OnDisable restores those positions,
 * so the two must stay paired. OnEnable reads transforms that Init sets, so Init must have run
 * first.
 */
using UnityEngine;

namespace VrPlayInEditor
{
    public class HandRotation : VrPlayInEditorModuleBase
    {
        private const VrPlayInEditorMode Mode = VrPlayInEditorMode.HandControl;

        [SerializeField] private float rotationSpeed = 200f;

        [SerializeField, Tooltip("Button to press to toggle which hand is active.")]
        private KeyCode toggleHandKey = KeyCode.KeypadPeriod;
        [SerializeField] private KeyCode chooseCardKey = KeyCode.Keypad9;
        [SerializeField] private KeyCode resetHandsRotation = KeyCode.Keypad7;
        private Transform leftHand;
        private Transform rightHand;
        private bool choosingCards;
        /// <summary>
        /// Hold the local positions seen when the mode was enabled; both OnDisable and leaving the
        /// card pose restore them.
        /// </summary>
        private Vector3 originalHandsPosition;
        private Vector3 originalLeftHandPosition;
        private Vector3 originalRightHandPosition;
        private Transform handParent;
        private VrPlayInEditorController control;

        [SerializeField] private LayerMask pointerLayerMask;
        private Transform hitTarget;
        private Transform activeHand;

        private void OnEnable()
        {
            originalHandsPosition = handParent.localPosition;
            originalLeftHandPosition = leftHand.localPosition;
            originalRightHandPosition = rightHand.localPosition;

            handParent.localPosition += new Vector3(0.013f, 0.152f, 0.335f);
            activeHand = rightHand;
            rightHand.rotation = Quaternion.identity;
            leftHand.rotation = Quaternion.identity;
        }

        private void OnDisable()
        {
            choosingCards = false;
            if (handParent)
                handParent.localPosition = originalHandsPosition;
            if (rightHand)
            {
                rightHand.localEulerAngles = Vector3.zero;
                rightHand.localPosition = originalRightHandPosition;
            }
            if (leftHand)
            {
                leftHand.localPosition = originalLeftHandPosition;
                leftHand.localEulerAngles = Vector3.zero;
            }
        }

        private void Awake()
        {
            Init();
        }

        public override void Init()
        {
            control = GetComponent<VrPlayInEditorController>();
            leftHand = control.leftHand;
            rightHand = control.rightHand;
            activeHand = rightHand;
            // The right hand's parent is the transform OnEnable shifts forward and OnDisable
            // restores.
            handParent = activeHand.parent;
            control.RightHandActive = true;
        }

        public override VrPlayInEditorMode GetMode()
        {
            return Mode;
        }

        private void ToggleActiveHand()
        {
            if (activeHand == rightHand)
            {
                activeHand = leftHand;
                control.RightHandActive = false;
            }
            else
            {
                activeHand = rightHand;
                control.RightHandActive = true;
            }
        }

        private void Update()
        {
            if (Input.GetKeyDown(toggleHandKey))
                ToggleActiveHand();

            if (Input.GetKeyDown(chooseCardKey))
            {
                if(choosingCards)
                {
                    leftHand.localEulerAngles = Vector3.zero;
                leftHand.localPosition = originalLeftHandPosition;
                rightHand.localPosition = originalRightHandPosition;
                rightHand.localEulerAngles = Vector3.zero;
                choosingCards = false;
                }
                else
                {
                    // The card pose fixes the left hand in place, so mouse control moves to the
                    // right hand first.
                    if (activeHand.Equals(leftHand))
                        ToggleActiveHand();

                    leftHand.localEulerAngles = new Vector3(-32f, -18f, 62f);
                leftHand.localPosition = new Vector3(-0.1616f, -0.15f, 0.1f);

                rightHand.localPosition = new Vector3(0.1344f, -0.1584f, -0.046f);
                rightHand.localEulerAngles = new Vector3(0f, 326f, 0f);
                choosingCards = true;
                }
                
            }

            // Resets rotations only; positions, including a card pose, stay as they are.
            if (Input.GetKeyDown(resetHandsRotation))
            {
                leftHand.localEulerAngles = Vector3.zero;
                rightHand.localEulerAngles = Vector3.zero;
            }
            RotateHand();
        }

        private void RotateHand()
        {
            // Both axes are negated, so moving the mouse up or right turns the hand by negative x
            // or y angles.
            float pitch = Input.GetAxis("Mouse Y") * rotationSpeed * (Time.deltaTime * -1f);
            float yaw = Input.GetAxis("Mouse X") * rotationSpeed * (Time.deltaTime * -1f);

            // Clamps only this frame's step, not the total angle: with axis 1, speed 200 and a
            // 0.02 s frame, pitch is 1 × 200 × -0.02 = -4 degrees, far inside ±90; the accumulated
            // angle is not limited.
            pitch = Mathf.Clamp(pitch, -90f, 90f);
            yaw = Mathf.Clamp(yaw, -90f, 90f);

            Vector3 euler = activeHand.localEulerAngles;
            euler.x += pitch;
            euler.y += yaw;

            activeHand.localEulerAngles = euler;
        }
    }
}
