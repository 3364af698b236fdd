// Stand-in for the Unity engine's scene objects, so that this project's scripts run without Unity:
// GameObjects with components, transforms with parents, the messages a script gets, cameras,
// canvases, line renderers and the box colliders that Physics.Raycast hits. Only the members that
// the scripts and the example call.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public class Object
    {
        public static implicit operator bool(Object exists) => exists != null;
    }

    public class GameObject : Object
    {
        public string name;
        public int layer;
        public readonly Transform transform;
        private readonly List<Component> components = new List<Component>();

        public GameObject(string name)
        {
            this.name = name;
            transform = new Transform { gameObject = this };
        }

        public bool activeSelf { get; private set; } = true;

        public bool activeInHierarchy => activeSelf && (transform.parent == null || transform.parent.gameObject.activeInHierarchy);

        public void SetActive(bool value)
        {
            bool wasActive = activeInHierarchy;
            activeSelf = value;
            if (activeInHierarchy != wasActive)
                ActivationChanged(value);
        }

        private void ActivationChanged(bool active)
        {
            foreach (var component in components.ToArray())
                (component as Behaviour)?.ActivationChanged(active);
            foreach (var child in transform.children.ToArray())
            {
                if (child.gameObject.activeSelf)
                    child.gameObject.ActivationChanged(active);
            }
        }

        /// <summary>
        /// On an active GameObject the component gets Awake and OnEnable at once; on an inactive
        /// one they wait for SetActive(true), so that its fields can be filled first.
        /// </summary>
        public T AddComponent<T>() where T : Component, new()
        {
            var component = new T { gameObject = this };
            components.Add(component);
            Engine.components.Add(component);
            if (activeInHierarchy)
                (component as Behaviour)?.ActivationChanged(true);
            return component;
        }

        public T GetComponent<T>() => components.OfType<T>().FirstOrDefault();

        public T[] GetComponents<T>() => components.OfType<T>().ToArray();

        public T GetComponentInChildren<T>()
        {
            T found = GetComponent<T>();
            foreach (var child in transform.children)
            {
                if (found == null)
                    found = child.gameObject.GetComponentInChildren<T>();
            }
            return found;
        }
    }

    public class Component : Object
    {
        public GameObject gameObject { get; internal set; }

        public Transform transform => gameObject.transform;

        public T GetComponent<T>() => gameObject.GetComponent<T>();

        public T[] GetComponents<T>() => gameObject.GetComponents<T>();

        public T GetComponentInChildren<T>() => gameObject.GetComponentInChildren<T>();
    }

    public class Behaviour : Component
    {
        private bool isEnabled = true;
        private bool awake;

        /// <summary>
        /// A change sends OnEnable or OnDisable once the component is awake and its GameObject active.
        /// </summary>
        public bool enabled
        {
            get => isEnabled;
            set
            {
                if (value == isEnabled)
                    return;

                isEnabled = value;
                if (awake && gameObject.activeInHierarchy)
                    SendToScript(value ? "OnEnable" : "OnDisable");
            }
        }

        internal void ActivationChanged(bool active)
        {
            if (active && !awake)
            {
                awake = true;
                SendToScript("Awake");
            }
            if (isEnabled)
                SendToScript(active ? "OnEnable" : "OnDisable");
        }

        /// <summary>
        /// Calls the script's own method of that name, public or private, if it has one. An
        /// exception is written to standard error, as Unity's console logs it, and play goes on.
        /// </summary>
        internal void SendToScript(string message)
        {
            try
            {
                GetType().GetMethod(message, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, Type.EmptyTypes)?.Invoke(this, null);
            }
            catch (TargetInvocationException exception)
            {
                Console.Error.WriteLine(exception.InnerException);
            }
        }
    }

    public class MonoBehaviour : Behaviour
    {
    }

    /// <summary>
    /// Position and rotation relative to the parent; there is no scale.
    /// </summary>
    public class Transform : Component
    {
        internal readonly List<Transform> children = new List<Transform>();
        private Transform parentTransform;
        public Vector3 localPosition;
        public Quaternion localRotation = Quaternion.identity;

        /// <summary>
        /// Setting it keeps the world position and rotation, as in Unity.
        /// </summary>
        public Transform parent
        {
            get => parentTransform;
            set
            {
                Vector3 worldPosition = position;
                Quaternion worldRotation = rotation;
                parentTransform?.children.Remove(this);
                parentTransform = value;
                value?.children.Add(this);
                position = worldPosition;
                rotation = worldRotation;
            }
        }

        public Vector3 position
        {
            get => parent == null ? localPosition : parent.position + parent.rotation * localPosition;
            set => localPosition = parent == null ? value : Quaternion.Inverse(parent.rotation) * (value - parent.position);
        }

        public Quaternion rotation
        {
            get => parent == null ? localRotation : parent.rotation * localRotation;
            set => localRotation = parent == null ? value : Quaternion.Inverse(parent.rotation) * value;
        }

        public Vector3 eulerAngles => rotation.eulerAngles;

        public Vector3 localEulerAngles
        {
            get => localRotation.eulerAngles;
            set => localRotation = Quaternion.Euler(value);
        }

        public Vector3 forward => rotation * Vector3.forward;
        public Vector3 right => rotation * Vector3.right;
        public Vector3 up => rotation * Vector3.up;
    }

    public class Camera : Behaviour
    {
        internal bool autoXRCameraTrackingDisabled;

        /// <summary>
        /// The first enabled camera of an active GameObject.
        /// </summary>
        public static Camera main => Engine.components.OfType<Camera>().FirstOrDefault(camera => camera.enabled && camera.gameObject.activeInHierarchy);
    }

    public class Canvas : Behaviour
    {
    }

    /// <summary>
    /// Keeps the points of the line; nothing is drawn.
    /// </summary>
    public class LineRenderer : Behaviour
    {
        public float startWidth;
        private Vector3[] positions = new Vector3[0];

        public int positionCount
        {
            get => positions.Length;
            set => Array.Resize(ref positions, value);
        }

        public void SetPosition(int index, Vector3 position) => positions[index] = position;
    }

    /// <summary>
    /// A box of the given size around its transform's position, aligned with the world axes.
    /// </summary>
    public class BoxCollider : Component
    {
        public Vector3 size = new Vector3(1f, 1f, 1f);
    }

    public struct LayerMask
    {
        public int value;

        public static implicit operator int(LayerMask mask) => mask.value;
        public static implicit operator LayerMask(int value) => new LayerMask { value = value };
    }

    public struct RaycastHit
    {
        public Transform transform;
        public Vector3 point;
    }

    public static class Physics
    {
        /// <summary>
        /// Every layer but Ignore Raycast (2).
        /// </summary>
        public const int DefaultRaycastLayers = ~(1 << 2);

        public static bool Raycast(Vector3 origin, Vector3 direction, out RaycastHit hitInfo, float maxDistance)
        {
            return Raycast(origin, direction, out hitInfo, maxDistance, DefaultRaycastLayers);
        }

        /// <summary>
        /// Finds the nearest box collider within maxDistance on an active GameObject whose layer is
        /// in the mask. A box that the ray starts inside is not hit.
        /// </summary>
        public static bool Raycast(Vector3 origin, Vector3 direction, out RaycastHit hitInfo, float maxDistance, int layerMask)
        {
            hitInfo = default;
            float nearest = maxDistance;
            direction = direction.normalized;
            foreach (var box in Engine.components.OfType<BoxCollider>())
            {
                if (!box.gameObject.activeInHierarchy || (layerMask & (1 << box.gameObject.layer)) == 0)
                    continue;

                // The ray is inside each pair of the box's faces between the distances where it
                // crosses them; it is in the box where all three spans overlap.
                Vector3 center = box.transform.position;
                float enter = float.NegativeInfinity, exit = float.PositiveInfinity;
                for (int axis = 0; axis < 3; axis++)
                {
                    float low = (center[axis] - box.size[axis] / 2f - origin[axis]) / direction[axis];
                    float high = (center[axis] + box.size[axis] / 2f - origin[axis]) / direction[axis];
                    enter = Math.Max(enter, Math.Min(low, high));
                    exit = Math.Min(exit, Math.Max(low, high));
                }

                if (enter >= 0f && enter <= exit && enter <= nearest)
                {
                    nearest = enter;
                    hitInfo.transform = box.transform;
                    hitInfo.point = origin + direction * enter;
                }
            }
            return hitInfo.transform != null;
        }
    }
}
