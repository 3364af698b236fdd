/*
 * Lets the right hand jump to whatever the main camera looks at: each frame Aim casts a ray up to
 * 1000 units along the camera's forward and remembers the transform it hit, and Throw uses that
 * target on a trigger press. Presses alternate between snapping the hand to the target's position
 * and returning it to a fixed local offset.
 */
using TMPro;
using UnityEngine;
using UnityEngine.XR;


namespace VrPlayInEditor
{
    public class GrabInteration : VrPlayInEditorModuleBase
    {
        private const VrPlayInEditorMode Mode = VrPlayInEditorMode.Doomeo;

        [SerializeField] private KeyCode throwHandTrigger = KeyCode.Mouse0;
        [SerializeField] private TextMeshProUGUI throwHandKeyText;

        private Vector3 handLocalOffset = new Vector3(-0.013f, -0.178f, 0.3333f);
        private VrPlayInEditorController control;
        private Transform mainCamera;
        /// <summary>
        /// Keeps the last hit even on frames where the ray misses, so a press can still use an
        /// earlier target.
        /// </summary>
        private Transform hitTarget;

        private bool throwingHand;
        private Transform hand;
        private Vector3 handOriginalLocalPosition;

        public override VrPlayInEditorMode GetMode()
        {
            return Mode;
        }

        private void OnEnable()
        {
            if (!hand)
                return;

            // Saves the hand's own local position before moving it, so OnDisable can put it back;
            // skipped when Init has not yet set hand.
            handOriginalLocalPosition = hand.localPosition;
            hand.localPosition = handLocalOffset;
        }

        private void OnDisable()
        {
            if (!hand)
                return;

            hand.localPosition = handOriginalLocalPosition;
        }

        private void Awake()
        {
            Init();
        }

        public override void Init()
        {
            control = GetComponent<VrPlayInEditorController>();
            mainCamera = Camera.main.transform;
            hand = control.rightHand;

            control.RightHandActive = true;

            throwHandKeyText.text = throwHandTrigger.ToString();
        }

        public void Update()
        {
            Aim();
            Throw();
        }

        private void Throw()
        {
            if (!Input.GetKeyDown(throwHandTrigger))
                return;

            // With no remembered target, a press falls through and only resets the hand to the
            // offset.
            if (!throwingHand && hitTarget)
            {
                throwingHand = true;
                hand.position = hitTarget.position;
                return;
            }

            hand.localPosition = handLocalOffset;
            throwingHand = false;
        }

        private void Aim()
        {
            if (!Physics.Raycast(mainCamera.position, mainCamera.forward, out RaycastHit hit, 1000f))
                return;

            if (!hand)
                return;

            hitTarget = hit.transform;
        }
    }
}
