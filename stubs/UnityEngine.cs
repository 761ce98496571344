// Stand-in for the Unity engine (namespace UnityEngine): the scene's objects and components, the
// player loop, transforms, maths, the camera, touches and sphere colliders that the app's scripts
// and the example call. Nothing renders; the host drives frames with PlayerLoop.Frame.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    /// <summary>The host's side of the engine: one scene, run a frame at a time.</summary>
    public static class PlayerLoop
    {
        internal static readonly List<GameObject> scene = new List<GameObject>();
        static readonly HashSet<Behaviour> started = new HashSet<Behaviour>();

        public static void Frame(float deltaTime)
        {
            Time.deltaTime = deltaTime;
            Run(null);
            // FixedUpdate runs exactly once per frame whatever deltaTime is, and no LateUpdate
            // follows Update; Unity runs FixedUpdate as often as its fixed timestep fits, possibly
            // not at all, and sends LateUpdate.
            Run("FixedUpdate");
            Run("Update");
        }

        public static void Clear()
        {
            scene.Clear();
            started.Clear();
        }

        // Start comes before a behaviour's first FixedUpdate or Update, also for one switched on
        // during this frame.
        static void Run(string message)
        {
            foreach (Behaviour behaviour in Active<Behaviour>())
            {
                if (!behaviour.isActiveAndEnabled || !scene.Contains(behaviour.gameObject))
                    continue;
                if (started.Add(behaviour))
                    Send(behaviour, "Start");
                if (message != null)
                    Send(behaviour, message);
            }
        }

        internal static IEnumerable<T> Active<T>() =>
            scene.Where(g => g.activeInHierarchy).SelectMany(g => g.components).OfType<T>().ToList();

        internal static void Send(Component component, string message) =>
            component.GetType().GetMethod(message, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, Type.EmptyTypes, null)
                ?.Invoke(component, BindingFlags.DoNotWrapExceptions, null, null, null);

        internal static void Toggle(Behaviour behaviour, bool wasOn)
        {
            if (behaviour.isActiveAndEnabled != wasOn)
                Send(behaviour, wasOn ? "OnDisable" : "OnEnable");
        }
    }

    public class Object
    {
        public virtual string name { get; set; }

        /// <summary>
        /// The copy gets no Awake or OnEnable, and its components' references into the copied
        /// hierarchy still point at the originals; Unity sends both and remaps such references to
        /// the copies.
        /// </summary>
        public static GameObject Instantiate(GameObject original, Transform parent) => original.Clone(parent);

        /// <summary>
        /// Destruction happens at once, with no OnDisable or OnDestroy, and a destroyed object does
        /// not compare equal to null; Unity defers destruction to the end of the frame, sends both
        /// messages and makes the object compare equal to null.
        /// </summary>
        public static void Destroy(Object obj)
        {
            if (obj is GameObject gameObject)
            {
                gameObject.transform.SetParent(null, false);
                foreach (Transform part in gameObject.GetComponentsInChildren<Transform>())
                    PlayerLoop.scene.Remove(part.gameObject);
            }
            else if (obj is Component component)
                component.gameObject.components.Remove(component);
        }

        public static Object FindObjectOfType(Type type) =>
            PlayerLoop.Active<Component>().FirstOrDefault(type.IsInstanceOfType);
    }

    public sealed class GameObject : Object
    {
        internal readonly List<Component> components = new List<Component>();
        bool active = true;

        public GameObject(string name, params Type[] components)
        {
            this.name = name;
            PlayerLoop.scene.Add(this);
            transform = (Transform)Attach(components.Contains(typeof(RectTransform)) ? new RectTransform() : new Transform());
            foreach (Type type in components.Where(t => t != typeof(RectTransform)))
                AddComponent(type);
        }

        GameObject(GameObject original)
        {
            name = original.name;
            active = original.active;
            PlayerLoop.scene.Add(this);
        }

        public Transform transform { get; private set; }
        public bool activeSelf => active;
        public bool activeInHierarchy => active && (transform.parent == null || transform.parent.gameObject.activeInHierarchy);

        public void SetActive(bool value)
        {
            if (active == value)
                return;
            Behaviour[] behaviours = GetComponentsInChildren<Behaviour>();
            bool[] wasOn = behaviours.Select(b => b.isActiveAndEnabled).ToArray();
            active = value;
            for (int i = 0; i < behaviours.Length; i++)
                PlayerLoop.Toggle(behaviours[i], wasOn[i]);
        }

        public T AddComponent<T>() where T : Component => (T)AddComponent(typeof(T));

        public Component AddComponent(Type type)
        {
            Component component = Attach((Component)Activator.CreateInstance(type));
            // Awake is sent even when the object is inactive in the hierarchy; Unity delays Awake
            // until the object first becomes active.
            PlayerLoop.Send(component, "Awake");
            if (component is Behaviour behaviour && behaviour.isActiveAndEnabled)
                PlayerLoop.Send(component, "OnEnable");
            return component;
        }

        Component Attach(Component component)
        {
            component.gameObject = this;
            components.Add(component);
            return component;
        }

        public T GetComponent<T>() => components.OfType<T>().FirstOrDefault();
        public T[] GetComponents<T>() => components.OfType<T>().ToArray();
        public T GetComponentInChildren<T>() => GetComponentsInChildren<T>().FirstOrDefault();
        /// <summary>
        /// Includes components on inactive objects; Unity's default GetComponentsInChildren skips
        /// them.
        /// </summary>
        public T[] GetComponentsInChildren<T>() => Tree().SelectMany(g => g.components.OfType<T>()).ToArray();

        IEnumerable<GameObject> Tree() =>
            new[] { this }.Concat(transform.children.SelectMany(child => child.gameObject.Tree()));

        internal GameObject Clone(Transform parent)
        {
            GameObject copy = new GameObject(this);
            foreach (Component component in components)
                copy.Attach(component.Copy());
            copy.transform = copy.GetComponent<Transform>();
            copy.transform.SetParent(parent, false);
            foreach (Transform child in transform)
                child.gameObject.Clone(copy.transform);
            return copy;
        }
    }

    public class Component : Object
    {
        public GameObject gameObject { get; internal set; }
        public Transform transform => gameObject.transform;
        public override string name { get => gameObject.name; set => gameObject.name = value; }

        public T GetComponent<T>() => gameObject.GetComponent<T>();
        public T[] GetComponents<T>() => gameObject.GetComponents<T>();
        public T GetComponentInChildren<T>() => gameObject.GetComponentInChildren<T>();

        internal virtual Component Copy() => (Component)MemberwiseClone();
    }

    public class Behaviour : Component
    {
        bool on = true;

        public bool enabled
        {
            get => on;
            set
            {
                if (on == value)
                    return;
                bool wasOn = isActiveAndEnabled;
                on = value;
                PlayerLoop.Toggle(this, wasOn);
            }
        }

        public bool isActiveAndEnabled => on && gameObject.activeInHierarchy;
    }

    public class MonoBehaviour : Behaviour
    {
    }

    public class Transform : Component, IEnumerable
    {
        Transform parentTransform;
        internal List<Transform> children = new List<Transform>();

        public Vector3 localPosition { get; set; }
        public Quaternion localRotation { get; set; } = Quaternion.identity;

        public Transform parent
        {
            get => parentTransform;
            set => SetParent(value);
        }

        public void SetParent(Transform parent, bool worldPositionStays = true)
        {
            Vector3 worldPosition = position;
            Quaternion worldRotation = rotation;
            parentTransform?.children.Remove(this);
            parentTransform = parent;
            parent?.children.Add(this);
            if (worldPositionStays)
            {
                position = worldPosition;
                rotation = worldRotation;
            }
        }

        public Vector3 position
        {
            // There is no scale: world position is parent position plus parent rotation times
            // local position. Unity's transform also applies localScale.
            get => parentTransform == null ? localPosition : parentTransform.position + parentTransform.rotation * localPosition;
            set => localPosition = parentTransform == null ? value : Quaternion.Inverse(parentTransform.rotation) * (value - parentTransform.position);
        }

        public Quaternion rotation
        {
            get => parentTransform == null ? localRotation : parentTransform.rotation * localRotation;
            set => localRotation = parentTransform == null ? value : Quaternion.Inverse(parentTransform.rotation) * value;
        }

        public Vector3 up => rotation * Vector3.up;
        public Vector3 right => rotation * Vector3.right;

        public int childCount => children.Count;
        public Transform GetChild(int index) => children[index];
        public IEnumerator GetEnumerator() => children.ToArray().GetEnumerator();

        public void RotateAround(Vector3 point, Vector3 axis, float angle)
        {
            Quaternion turn = Quaternion.AngleAxis(angle, axis);
            position = point + turn * (position - point);
            rotation = turn * rotation;
        }

        internal override Component Copy()
        {
            Transform copy = (Transform)base.Copy();
            copy.parentTransform = null;
            copy.children = new List<Transform>();
            return copy;
        }
    }

    /// <summary>A UI transform with a centred pivot; its anchor is its parent's origin.</summary>
    public class RectTransform : Transform
    {
        public Vector2 sizeDelta { get; set; }

        public Vector2 anchoredPosition
        {
            get => localPosition;
            set => localPosition = new Vector3(value.x, value.y, localPosition.z);
        }

        public Rect rect => new Rect(-sizeDelta.x / 2, -sizeDelta.y / 2, sizeDelta.x, sizeDelta.y);

        public Vector2 offsetMin
        {
            get => anchoredPosition - sizeDelta / 2;
            set
            {
                Vector2 max = offsetMax;
                sizeDelta = max - value;
                anchoredPosition = (value + max) / 2;
            }
        }

        public Vector2 offsetMax => anchoredPosition + sizeDelta / 2;
    }

    public struct Rect
    {
        public float x, y, width, height;

        public Rect(float x, float y, float width, float height)
        {
            this.x = x;
            this.y = y;
            this.width = width;
            this.height = height;
        }

        public bool Contains(Vector2 point) => point.x >= x && point.x < x + width && point.y >= y && point.y < y + height;
    }

    public struct Vector2
    {
        public float x, y;

        public Vector2(float x, float y)
        {
            this.x = x;
            this.y = y;
        }

        public static Vector2 operator +(Vector2 a, Vector2 b) => new Vector2(a.x + b.x, a.y + b.y);
        public static Vector2 operator -(Vector2 a, Vector2 b) => new Vector2(a.x - b.x, a.y - b.y);
        public static Vector2 operator /(Vector2 a, float d) => new Vector2(a.x / d, a.y / d);
        public static implicit operator Vector3(Vector2 v) => new Vector3(v.x, v.y, 0);
        public static implicit operator Vector2(Vector3 v) => new Vector2(v.x, v.y);
        public override string ToString() => FormattableString.Invariant($"({x:F2}, {y:F2})");
    }

    public struct Vector3
    {
        public float x, y, z;

        public Vector3(float x, float y)
            : this(x, y, 0)
        {
        }

        public Vector3(float x, float y, float z)
        {
            this.x = x;
            this.y = y;
            this.z = z;
        }

        public static Vector3 up => new Vector3(0, 1, 0);
        public static Vector3 right => new Vector3(1, 0, 0);
        public float magnitude => (float)Math.Sqrt(Dot(this, this));
        /// <summary>
        /// A zero vector gives NaN components here; Unity returns the zero vector.
        /// </summary>
        public Vector3 normalized => this / magnitude;

        public static float Dot(Vector3 a, Vector3 b) => a.x * b.x + a.y * b.y + a.z * b.z;
        public static Vector3 Cross(Vector3 a, Vector3 b) => new Vector3(a.y * b.z - a.z * b.y, a.z * b.x - a.x * b.z, a.x * b.y - a.y * b.x);
        public static Vector3 operator +(Vector3 a, Vector3 b) => new Vector3(a.x + b.x, a.y + b.y, a.z + b.z);
        public static Vector3 operator -(Vector3 a, Vector3 b) => new Vector3(a.x - b.x, a.y - b.y, a.z - b.z);
        public static Vector3 operator *(Vector3 a, float d) => new Vector3(a.x * d, a.y * d, a.z * d);
        public static Vector3 operator *(float d, Vector3 a) => a * d;
        public static Vector3 operator /(Vector3 a, float d) => new Vector3(a.x / d, a.y / d, a.z / d);
        public override string ToString() => FormattableString.Invariant($"({x:F2}, {y:F2}, {z:F2})");
    }

    public struct Quaternion
    {
        public float x, y, z, w;

        public Quaternion(float x, float y, float z, float w)
        {
            this.x = x;
            this.y = y;
            this.z = z;
            this.w = w;
        }

        public static Quaternion identity => new Quaternion(0, 0, 0, 1);

        public static Quaternion AngleAxis(float angle, Vector3 axis)
        {
            Vector3 n = axis.normalized;
            double half = angle * Math.PI / 360;
            float s = (float)Math.Sin(half);
            return new Quaternion(n.x * s, n.y * s, n.z * s, (float)Math.Cos(half));
        }

        public static Quaternion Inverse(Quaternion q) => new Quaternion(-q.x, -q.y, -q.z, q.w);

        public static Quaternion operator *(Quaternion a, Quaternion b) => new Quaternion(
            a.w * b.x + a.x * b.w + a.y * b.z - a.z * b.y,
            a.w * b.y - a.x * b.z + a.y * b.w + a.z * b.x,
            a.w * b.z + a.x * b.y - a.y * b.x + a.z * b.w,
            a.w * b.w - a.x * b.x - a.y * b.y - a.z * b.z);

        public static Vector3 operator *(Quaternion q, Vector3 v)
        {
            Vector3 u = new Vector3(q.x, q.y, q.z);
            Vector3 t = 2 * Vector3.Cross(u, v);
            return v + q.w * t + Vector3.Cross(u, t);
        }

        public override string ToString() => FormattableString.Invariant($"({x:F3}, {y:F3}, {z:F3}, {w:F3})");
    }

    public struct Pose
    {
        public Vector3 position;
        public Quaternion rotation;

        public Pose(Vector3 position, Quaternion rotation)
        {
            this.position = position;
            this.rotation = rotation;
        }
    }

    public struct Ray
    {
        public Ray(Vector3 origin, Vector3 direction)
        {
            this.origin = origin;
            this.direction = direction.normalized;
        }

        public Vector3 origin { get; }
        public Vector3 direction { get; }
        public Vector3 GetPoint(float distance) => origin + direction * distance;
    }

    public static class Screen
    {
        /// <summary>
        /// Fixed at 1080 by 1920 and settable; in Unity these are read-only and come from the
        /// device.
        /// </summary>
        public static int width { get; set; } = 1080;
        public static int height { get; set; } = 1920;
    }

    /// <summary>A perspective camera with a vertical field of view and the screen's aspect.</summary>
    public class Camera : Behaviour
    {
        public float fieldOfView { get; set; } = 60;

        /// <summary>
        /// Takes the first enabled camera on an active object; Unity takes the first enabled camera
        /// tagged MainCamera.
        /// </summary>
        public static Camera main => PlayerLoop.Active<Camera>().FirstOrDefault(c => c.enabled);

        float TanHalfHeight => (float)Math.Tan(fieldOfView * Math.PI / 360);
        float TanHalfWidth => TanHalfHeight * Screen.width / Screen.height;

        public Vector3 ViewportToScreenPoint(Vector3 position) => new Vector3(position.x * Screen.width, position.y * Screen.height, position.z);
        public Vector3 ScreenToViewportPoint(Vector3 position) => new Vector3(position.x / Screen.width, position.y / Screen.height, position.z);

        /// <summary>
        /// The ray starts at the camera's position; Unity's starts on the near clip plane.
        /// </summary>
        public Ray ScreenPointToRay(Vector3 position) => new Ray(transform.position, transform.rotation * new Vector3(
            (2 * position.x / Screen.width - 1) * TanHalfWidth, (2 * position.y / Screen.height - 1) * TanHalfHeight, 1));

        public Vector3 WorldToScreenPoint(Vector3 position)
        {
            Vector3 local = Quaternion.Inverse(transform.rotation) * (position - transform.position);
            return new Vector3((local.x / local.z / TanHalfWidth + 1) * Screen.width / 2, (local.y / local.z / TanHalfHeight + 1) * Screen.height / 2, local.z);
        }
    }

    public struct Touch
    {
        public Vector2 position { get; set; }
        public Vector2 deltaPosition { get; set; }
    }

    public static class Input
    {
        public static Touch[] touches { get; set; } = new Touch[0];
        public static int touchCount => touches.Length;
        public static Touch GetTouch(int index) => touches[index];
    }

    public class Collider : Component
    {
    }

    public class SphereCollider : Collider
    {
        public Vector3 center { get; set; }
        public float radius { get; set; } = 0.5f;
    }

    public struct RaycastHit
    {
        public Collider collider { get; internal set; }
        public Vector3 point { get; internal set; }
        public float distance { get; internal set; }
    }

    public static class Physics
    {
        /// <summary>The nearest active sphere collider that the ray meets in front of its origin.</summary>
        public static bool Raycast(Ray ray, out RaycastHit hitInfo)
        {
            hitInfo = default;
            bool found = false;
            // Only sphere colliders are tested, with no layers or scale; Unity tests every enabled
            // collider.
            foreach (SphereCollider sphere in PlayerLoop.Active<SphereCollider>())
            {
                Vector3 fromCentre = ray.origin - (sphere.transform.position + sphere.transform.rotation * sphere.center);
                float along = Vector3.Dot(fromCentre, ray.direction);
                float square = along * along - Vector3.Dot(fromCentre, fromCentre) + sphere.radius * sphere.radius;
                float distance = square < 0 ? -1 : -along - (float)Math.Sqrt(square);
                if (distance < 0 || (found && distance >= hitInfo.distance))
                    continue;
                hitInfo = new RaycastHit { collider = sphere, point = ray.GetPoint(distance), distance = distance };
                found = true;
            }
            return found;
        }
    }

    public class Renderer : Component
    {
        /// <summary>
        /// Gives back the assigned object, so reference comparisons match; Unity's material getter
        /// instances a per-renderer copy of the material.
        /// </summary>
        public Material material { get; set; }
    }

    public class Material : Object
    {
    }

    public struct Color
    {
        public float r, g, b, a;

        public Color(float r, float g, float b, float a = 1)
        {
            this.r = r;
            this.g = g;
            this.b = b;
            this.a = a;
        }

        public static Color white => new Color(1, 1, 1);
        public static Color green => new Color(0, 1, 0);
        public override string ToString() => FormattableString.Invariant($"RGBA({r:F3}, {g:F3}, {b:F3}, {a:F3})");
    }

    public static class Time
    {
        public static float deltaTime { get; internal set; }
    }

    public static class Debug
    {
        public static void Log(object message) => Console.WriteLine(message);
    }

    public class Canvas : Behaviour
    {
    }

    [AttributeUsage(AttributeTargets.Class)]
    public sealed class AddComponentMenu : Attribute
    {
        public AddComponentMenu(string menuName)
        {
        }
    }
}
