/*
 * Aims a teleport along the player's facing: each frame DrawArc casts a ray from 5 units ahead of
 * the player against teleportLayerMask, stores the hit point and draws a curved line to it, then
 * CheckForTeleportTrigger moves the player there when the key is pressed. Vector3.zero in
 * teleportationTarget means no target, so both a miss and a completed jump set it back to zero.
 * Enabling the mode stops the headset from driving the main camera and locks the cursor; disabling
 * undoes both.
 */
using UnityEngine;

namespace VrPlayInEditor
{
    [RequireComponent(typeof(LineRenderer))]
    public class Teleportation : VrPlayInEditorModuleBase
    {
        private const VrPlayInEditorMode Mode = VrPlayInEditorMode.Doomeo;

        [SerializeField] private KeyCode teleportKey = KeyCode.Keypad5;
        [SerializeField] private LayerMask teleportLayerMask;

        private LineRenderer lineRenderer;
        private Vector3 teleportationTarget;

        [HideInInspector]
        public Transform player;
        private Vector3 playerHeightOffset = Vector3.zero;

        private float raycastLength = 100f;

        private void Awake()
        {
            Init();
        }

        public override void Init()
        {
            lineRenderer = GetComponent<LineRenderer>();

            if (!lineRenderer)
                lineRenderer = gameObject.AddComponent<LineRenderer>();

            lineRenderer.startWidth = .2f;

            var control = GetComponent<VrPlayInEditorController>();
            player = control.player;
            // Raises the landing point by the controller's teleportHeight, 1.6 units by default,
            // so the player stands above the hit surface.
            playerHeightOffset = new Vector3(0f, control.teleportHeight, 0f);
        }

        public void Update()
        {
            DrawArc();
            CheckForTeleportTrigger();
        }

        private void CheckForTeleportTrigger()
        {
            if (!teleportationTarget.Equals(Vector3.zero) && Input.GetKeyDown(teleportKey))
            {
                // Lands on the point the ray struck.
                player.position = teleportationTarget + playerHeightOffset;
                teleportationTarget = Vector3.zero;
            }
        }

        private void DrawArc()
        {
            // The arc starts 5 units ahead of the player, along the way the player faces.
            Vector3 arcPosition = player.position + player.forward * 5f;

            bool canRaycast = Physics.Raycast(arcPosition, player.forward, out RaycastHit hit, raycastLength, teleportLayerMask);

            lineRenderer.enabled = canRaycast;

            if (canRaycast)
            {
                teleportationTarget = hit.point;
                // One point per whole unit of distance from this object to the hit, truncated:
                // 12.7 units gives 12 points, and under 1 unit gives none.
                int segments = (int)(transform.position - teleportationTarget).magnitude;
                lineRenderer.positionCount = segments;

                // The control point sits halfway along the straight line and 5 units higher, which
                // bends the line into an upward arc.
                Vector3 arcMidPoint = arcPosition + (teleportationTarget - arcPosition) / 2f + Vector3.up * 5f;

                for (int i = 0; i < segments; i++)
                {
                    // Lerping between two lerps gives a quadratic Bézier curve; since i stops at
                    // segments - 1, t stays below 1, e.g. 11/12 for 12 points, so the last point
                    // falls just short of the hit.
                    float t = (float)i / segments;
                    Vector3 firstSegment = Vector3.Lerp(arcPosition, arcMidPoint, t);
                    Vector3 secondSegment = Vector3.Lerp(arcMidPoint, teleportationTarget, t);

                    lineRenderer.SetPosition(i, Vector3.Lerp(firstSegment, secondSegment, t));
                }
            }
            else
            {
                teleportationTarget = Vector3.zero;
            }
        }

        public override VrPlayInEditorMode GetMode()
        {
            return Mode;
        }

        private void OnEnable()
        {
            UnityEngine.XR.XRDevice.DisableAutoXRCameraTracking(Camera.main, true);
            Cursor.lockState = CursorLockMode.Locked;
            // Awake runs Init before the first OnEnable, so lineRenderer is set here.
            lineRenderer.enabled = true;
        }

        private void OnDisable()
        {
            UnityEngine.XR.XRDevice.DisableAutoXRCameraTracking(Camera.main, false);
            Cursor.lockState = CursorLockMode.None;
            lineRenderer.enabled = false;
        }
    }
}
