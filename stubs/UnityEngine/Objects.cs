/*
 * Stand-in of the Unity engine (not the engine itself): game objects holding components in a
 * transform tree. SendMessage calls the named method, public or not, on each component, the way
 * the host's part calls Awake, Update, OnPostRender and OnDestroy.
 */
using System;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
    public class Object
    {
        public string name;
    }

    public class GameObject : Object
    {
        internal readonly List<Component> _components = new List<Component>();

        /// <summary>
        /// A nameless game object is called GameObject here, where Unity names it New Game Object.
        /// </summary>
        public GameObject(string name = "GameObject")
        {
            this.name = name;
            transform = AddComponent<Transform>();
        }

        public Transform transform { get; private set; }

        public T AddComponent<T>() where T : Component, new()
        {
            T component = new T();
            component.gameObject = this;
            // The name is copied once, so renaming the game object later leaves its components'
            // names as they were, unlike Unity, where a component's name is its game object's
            // name.
            component.name = name;
            _components.Add(component);
            return component;
        }

        public T GetComponent<T>() where T : Component
        {
            foreach (Component c in _components)
            {
                if (c is T) return (T)c;
            }
            return null;
        }

        /// <summary>
        /// A method that no component has is skipped silently here, unlike Unity, whose default
        /// RequireReceiver option logs an error.
        /// </summary>
        public void SendMessage(string methodName)
        {
            foreach (Component c in _components.ToArray())
            {
                for (Type t = c.GetType(); t != null; t = t.BaseType)
                {
                    MethodInfo m = t.GetMethod(methodName, BindingFlags.Instance | BindingFlags.Public
                        | BindingFlags.NonPublic | BindingFlags.DeclaredOnly, null, Type.EmptyTypes, null);
                    if (m != null)
                    {
                        m.Invoke(c, null);
                        break;
                    }
                }
            }
        }
    }

    public class Component : Object
    {
        public GameObject gameObject { get; internal set; }

        public Transform transform { get { return gameObject.transform; } }

        public T GetComponent<T>() where T : Component
        {
            return gameObject.GetComponent<T>();
        }

        /// <summary>
        /// This object's components first, then each child's, depth first.
        /// </summary>
        public T[] GetComponentsInChildren<T>() where T : Component
        {
            List<T> result = new List<T>();
            Collect(transform, result);
            return result.ToArray();
        }

        private static void Collect<T>(Transform t, List<T> result) where T : Component
        {
            foreach (Component c in t.gameObject._components)
            {
                if (c is T) result.Add((T)c);
            }
            foreach (Transform child in t._children)
            {
                Collect(child, result);
            }
        }
    }

    public class Transform : Component
    {
        internal readonly List<Transform> _children = new List<Transform>();

        public Vector3 position;

        private Transform _parent;

        public void SetParent(Transform parent)
        {
            if (_parent != null) _parent._children.Remove(this);
            _parent = parent;
            if (_parent != null) _parent._children.Add(this);
        }
    }

    public class Behaviour : Component
    {
    }

    public class MonoBehaviour : Behaviour
    {
    }

    public class Camera : Behaviour
    {
        /// <summary>
        /// Every field starts at zero, unlike a new Unity camera, whose rect covers the whole
        /// screen and whose culling mask takes every layer.
        /// </summary>
        public CameraClearFlags clearFlags;
        public float nearClipPlane;
        public float farClipPlane;
        public float depth;
        public Rect rect;
        public bool orthographic;
        public float orthographicSize;
        public int cullingMask;
    }
}
