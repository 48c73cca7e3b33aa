// Stands in for the Unity engine: objects, game objects and their components, with Unity's
// rules for null, cloning and destruction.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public class Object
    {
        public string name;
        internal bool destroyed;

        /// <summary>
        /// A destroyed object equals null and is false, as in Unity.
        /// </summary>
        public static implicit operator bool(Object o) => !(o is null) && !o.destroyed;

        public static bool operator ==(Object a, Object b)
        {
            bool aGone = !a, bGone = !b;
            return aGone || bGone ? aGone && bGone : ReferenceEquals(a, b);
        }

        public static bool operator !=(Object a, Object b) => !(a == b);

        public override bool Equals(object other) => other is Object o && this == o;

        public override int GetHashCode() => base.GetHashCode();

        public static GameObject Instantiate(GameObject original) =>
            Instantiate(original, original.transform.position, original.transform.rotation);

        public static GameObject Instantiate(GameObject original, Vector3 position, Quaternion rotation)
        {
            var clone = original.Clone();
            clone.transform.position = position;
            clone.transform.rotation = rotation;
            foreach (var behaviour in clone.components.OfType<MonoBehaviour>().ToList())
            {
                behaviour.Send("Awake");
            }
            return clone;
        }

        /// <summary>
        /// Removes the object at the end of the frame, or once t seconds have passed.
        /// </summary>
        public static void Destroy(Object obj, float t = 0) => Engine.doomed.Add((obj, t));

        public static T FindObjectOfType<T>() where T : Component =>
            Engine.objects.Where(o => o.activeSelf).Select(o => o.GetComponent<T>()).FirstOrDefault(c => c);

        internal void Kill()
        {
            destroyed = true;
            if (this is GameObject go)
            {
                Engine.objects.Remove(go);
                go.components.ForEach(c => c.destroyed = true);
            }
        }
    }

    public class GameObject : Object
    {
        internal readonly List<Component> components = new List<Component>();

        public bool activeSelf { get; private set; } = true;

        /// <summary>
        /// Every game object is made with its Transform first; it joins the loading or running scene.
        /// </summary>
        public Transform transform => (Transform)components[0];

        public GameObject(string name)
        {
            this.name = name;
            Engine.objects.Add(this);
            Attach(new Transform());
        }

        public T AddComponent<T>() where T : Component, new() => Attach(new T());

        public T GetComponent<T>() where T : Component => components.OfType<T>().FirstOrDefault();

        public void SetActive(bool value) => activeSelf = value;

        T Attach<T>(T component) where T : Component
        {
            component.gameObject = this;
            components.Add(component);
            return component;
        }

        /// <summary>
        /// Copies every component with its serialized (public) fields; references to the original
        /// or its components point at the clone's.
        /// </summary>
        internal GameObject Clone()
        {
            // The clone is always made active, even from an inactive original, whereas in Unity a
            // clone keeps the original's active state.
            var clone = new GameObject(name + "(Clone)");
            foreach (var component in components.Skip(1))
            {
                clone.Attach((Component)Activator.CreateInstance(component.GetType()));
            }
            for (int i = 0; i < components.Count; i++)
            {
                // Only public fields are copied; Unity also copies private fields marked
                // SerializeField.
                foreach (var field in components[i].GetType().GetFields(BindingFlags.Instance | BindingFlags.Public))
                {
                    var value = field.GetValue(components[i]);
                    if (value is Component c && ReferenceEquals(c.gameObject, this))
                    {
                        value = clone.components[components.IndexOf(c)];
                    }
                    else if (ReferenceEquals(value, this))
                    {
                        value = clone;
                    }
                    // Values are copied by reference, so a List field ends up shared by the
                    // original and every clone, whereas Unity's serialization gives each clone its
                    // own list.
                    field.SetValue(clone.components[i], value);
                }
            }
            return clone;
        }
    }

    public class Component : Object
    {
        public GameObject gameObject { get; internal set; }

        public Transform transform => gameObject.transform;

        public T GetComponent<T>() where T : Component => gameObject.GetComponent<T>();
    }

    public class Behaviour : Component
    {
        public bool enabled = true;
    }

    public class MonoBehaviour : Behaviour
    {
        static readonly Dictionary<(Type, string), MethodInfo> messages = new Dictionary<(Type, string), MethodInfo>();
        internal bool started;

        /// <summary>
        /// Calls a message such as Update by name, on the script's class or a base class, private
        /// ones included.
        /// </summary>
        internal void Send(string message)
        {
            if (!messages.TryGetValue((GetType(), message), out var method))
            {
                for (var type = GetType(); method == null && type != typeof(MonoBehaviour); type = type.BaseType)
                {
                    method = type.GetMethod(message, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly, Type.EmptyTypes);
                }
                messages[(GetType(), message)] = method;
            }
            method?.Invoke(this, BindingFlags.DoNotWrapExceptions, null, null, null);
        }
    }

    public class ScriptableObject : Object
    {
        public static T CreateInstance<T>() where T : ScriptableObject, new() => new T { name = typeof(T).Name };
    }

    public class Transform : Component
    {
        public Vector3 position;
        public Quaternion rotation = Quaternion.identity;
        public Vector3 localScale = new Vector3(1, 1, 1);

        /// <summary>
        /// Angles simply add up and are never wrapped, unlike Unity, whose eulerAngles read back
        /// within 0 to 360.
        /// </summary>
        public void Rotate(Vector3 eulers) => rotation = Quaternion.Euler(rotation.eulerAngles + eulers);
    }

    public class RectTransform : Transform
    {
        public Vector2 sizeDelta;
    }

    [AttributeUsage(AttributeTargets.Class)]
    public class CreateAssetMenuAttribute : Attribute
    {
        public string menuName;
    }

    [AttributeUsage(AttributeTargets.Field)]
    public class HeaderAttribute : Attribute
    {
        public HeaderAttribute(string header)
        {
        }
    }

    [AttributeUsage(AttributeTargets.Field)]
    public class HideInInspectorAttribute : Attribute
    {
    }
}
