// Stand-in for Unity's UnityEngine object model (Object, GameObject, Component, Transform,
// MonoBehaviour): only what the plug-in, the example host and the tests call. Not the engine.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine.SceneManagement;

namespace UnityEngine
{
    public class Object
    {
        public string name { get; set; }
    }

    public class GameObject : Object
    {
        private readonly List<Component> _components = new();

        internal Scene scene;

        public GameObject(string name, params Type[] components)
        {
            this.name = name;
            scene = SceneManager.activeScene;
            scene.objects.Add(this);
            transform = (Transform)Add(components.Contains(typeof(RectTransform)) ? typeof(RectTransform) : typeof(Transform));
            foreach (var type in components.Where(t => t != typeof(RectTransform)))
            {
                Add(type);
            }
        }

        public Transform transform { get; }

        public T GetComponent<T>() => _components.OfType<T>().FirstOrDefault();

        public T AddComponent<T>() where T : Component => (T)Add(typeof(T));

        /// <summary>
        /// Runs the named method, private or not, on every component that has it.
        /// </summary>
        public void SendMessage(string methodName)
        {
            // When no component has the method, this stub does nothing, whereas Unity's
            // SendMessage by default logs an error saying the message had no receiver.
            foreach (var component in _components.ToList())
            {
                Run(component, methodName);
            }
        }

        private static void Run(Component component, string methodName) =>
            component.GetType()
                .GetMethod(methodName, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic)
                ?.Invoke(component, null);

        private Component Add(Type type)
        {
            var component = (Component)Activator.CreateInstance(type);
            component.gameObject = this;
            _components.Add(component);
            Run(component, "Awake");
            return component;
        }
    }

    public class Component : Object
    {
        public GameObject gameObject { get; internal set; }

        public Transform transform => gameObject.transform;

        public T GetComponent<T>() => gameObject.GetComponent<T>();
    }

    public class Transform : Component
    {
        private readonly List<Transform> _children = new();

        internal Transform parent { get; private set; }

        public Vector3 localPosition { get; set; }

        /// <summary>
        /// worldPositionStays is ignored and the local position never changes, whereas Unity, when
        /// it is true, adjusts the local position to keep the world position.
        /// </summary>
        public void SetParent(Transform parent, bool worldPositionStays)
        {
            this.parent?._children.Remove(this);
            this.parent = parent;
            parent?._children.Add(this);
        }

        /// <summary>
        /// Follows a path of child names such as "a/b/c"; null when a name is missing.
        /// </summary>
        public Transform Find(string path)
        {
            var found = this;
            foreach (var childName in path.Split('/'))
            {
                found = found?._children.FirstOrDefault(child => child.gameObject.name == childName);
            }
            return found;
        }
    }

    public class RectTransform : Transform
    {
        public Vector2 anchorMin { get; set; }
        public Vector2 anchorMax { get; set; }
        public Vector2 offsetMin { get; set; }
        public Vector2 offsetMax { get; set; }
    }

    public class Behaviour : Component
    {
    }

    /// <summary>
    /// Unity calls Start and Update by itself, but nothing does here, so hosts and tests send them
    /// by name.
    /// </summary>
    public class MonoBehaviour : Behaviour
    {
    }
}
