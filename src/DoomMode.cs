/*
 * Gives the controller's player transform a keyboard-and-mouse fly camera: every frame Update
 * first turns it by mouse movement, then moves it along its own axes with the numpad keys. Init,
 * called from Awake, fetches the VrPlayInEditorController on the same GameObject and its player,
 * and writes the configured key names into the legend labels, so all six label fields must be
 * assigned. The cursor is locked while the component is enabled and released when it is disabled,
 * so the controller switches this mode on and off by enabling and disabling the component.
 */
using TMPro;
using UnityEngine;

namespace VrPlayInEditor
{

    public class DoomMode : VrPlayInEditorModuleBase
    {
        private const VrPlayInEditorMode Mode = VrPlayInEditorMode.Doomeo;


        /// <summary>
        /// Degrees per second per unit of mouse axis; Look scales these by Time.deltaTime.
        /// </summary>
        [SerializeField] private float lookSpeedVertical = 120f;
        [SerializeField] private float lookSpeedHorizontal = 150f;
        [SerializeField] private KeyCode forwardKey = KeyCode.Keypad8;
        [SerializeField] private KeyCode backKey = KeyCode.Keypad2;
        [SerializeField] private KeyCode rightKey = KeyCode.Keypad6;
        [SerializeField] private KeyCode leftKey = KeyCode.Keypad4;
        [SerializeField] private KeyCode upKey = KeyCode.Keypad9;
        [SerializeField] private KeyCode downKey = KeyCode.Keypad3;
        [SerializeField] private float movementSpeed = 5f;
        [SerializeField, Tooltip("Inverted mouse look.")] private bool invertVerticalLook = false;

        private Transform player;
        private VrPlayInEditorController control;
        [SerializeField] private TextMeshProUGUI forwardKeyText;
        [SerializeField] private TextMeshProUGUI backKeyText;
        [SerializeField] private TextMeshProUGUI rightKeyText;
        [SerializeField] private TextMeshProUGUI leftKeyText;
        [SerializeField] private TextMeshProUGUI upKeyText;
        [SerializeField] private TextMeshProUGUI downKeyText;

        private void OnEnable()
        {
            Cursor.lockState = CursorLockMode.Locked;
        }

        private void OnDisable()
        {
            Cursor.lockState = CursorLockMode.None;
        }

        private void Awake()
        {
            Init();
        }

        public override void Init()
        {
            control = GetComponent<VrPlayInEditorController>();
            player = control.player;
            PopulateKeyLegend();
        }

        private void PopulateKeyLegend()
        {
            forwardKeyText.text = forwardKey.ToString();
            backKeyText.text = backKey.ToString();
            rightKeyText.text = rightKey.ToString();
            leftKeyText.text = leftKey.ToString();
            upKeyText.text = upKey.ToString();
            downKeyText.text = downKey.ToString();
        }

        private void Update()
        {
            Look();
            Move();
        }

        private void Look()
        {
            // Flips only the pitch; yaw keeps its sign.
            float invert = 1f;
            if (invertVerticalLook)
                invert = -1f;

            // Mouse Y becomes rotation around the x axis (pitch) and Mouse X around the y axis
            // (yaw).
            float mouseY = Input.GetAxis("Mouse Y") * lookSpeedVertical * invert;
            float mouseX = Input.GetAxis("Mouse X") * lookSpeedHorizontal;

            // Euler angles are re-read each frame, so pitch is clamped short of straight up or
            // down, past which the read angles would flip the view.
            Vector3 rotation = player.eulerAngles + new Vector3(mouseY, mouseX, 0f) * Time.deltaTime;
            // DeltaAngle maps the stored 0..360 pitch to -180..180 before adding, so a stored 350
            // becomes -10 and a frame adding 1.2 gives -8.8; adding to the raw 350 instead would
            // give 351.2, which the clamp would pin to 89.
            rotation.x = Mathf.Clamp(Mathf.DeltaAngle(0f, player.eulerAngles.x) + mouseY * Time.deltaTime, -89f, 89f);
            player.rotation = Quaternion.Euler(rotation);
        }

        private void Move()
        {
            Vector3 input = Vector3.zero;

            if (Input.GetKey(forwardKey))
                input += player.forward;
            if (Input.GetKey(backKey))
                input += player.forward * -1f;

            if (Input.GetKey(rightKey))
                input += player.right;
            if (Input.GetKey(leftKey))
                input += player.right * -1f;

            if (Input.GetKey(upKey))
                input += player.up;
            if (Input.GetKey(downKey))
                input += player.up * -1f;

            // Normalizing keeps the speed the same for one key or several: forward plus right has
            // length √2 but still moves 5 × 0.02 = 0.1 units in a 0.02 s frame. Opposite keys
            // cancel to zero, and a zero vector stays zero.
            Vector3 movement = input.normalized * (movementSpeed * Time.deltaTime);

            // Skips the position write on frames where no movement key is held.
            if (movement.magnitude <= 0f)
                return;

            player.localPosition += movement;
        }

        public override VrPlayInEditorMode GetMode()
        {
            return Mode;
        }
    }
}
