// Stand-in for the Unity engine.
using System.Reflection;

namespace UnityEngine
{
    public enum HideFlags { HideAndDontSave = 61 }

    public class Object
    {
        public HideFlags hideFlags;
        public bool destroyed;

        // No scenes load here.
        public static void DontDestroyOnLoad(Object target) { }

        /// <summary>
        /// This stub destroys at once, unlike Unity, which defers destruction until after the
        /// current update loop.
        /// </summary>
        public static void Destroy(Object obj)
        {
            obj.destroyed = true;
            if (obj is GameObject gameObject) gameObject.components.ForEach(Destroy);
            else obj.Send("OnDestroy");
        }

        internal void Send(string message) => this.GetType().GetMethod(message, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic)?.Invoke(this, null);
    }

    public class GameObject : Object
    {
        internal List<Component> components = new();

        public T AddComponent<T>() where T : Component, new()
        {
            var component = new T { gameObject = this };
            this.components.Add(component);
            component.Send("Awake");
            return component;
        }
    }

    public class Component : Object { public GameObject gameObject; }

    public class MonoBehaviour : Component { }
}
