// Stands in for the engine's object model: game objects, their components and scripts.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public class Object
    {
        public virtual string name { get; set; }

        // A missing reference tests false, as the scripts' `if (!obj)` checks expect.
        public static implicit operator bool(Object obj)
        {
            // Only null tests false here; in Unity a destroyed object also tests false.
            return obj != null;
        }
    }

    public class GameObject : Object
    {
        public string tag = "Untagged";
        public readonly List<Component> Components = new List<Component>();

        public GameObject(string name)
        {
            this.name = name;
            transform = AddComponent<Transform>();
            Engine.Objects.Add(this);
        }

        public Transform transform { get; }

        public T AddComponent<T>() where T : Component, new()
        {
            var component = new T { gameObject = this };
            Components.Add(component);
            return component;
        }

        public T GetComponent<T>()
        {
            return Components.OfType<T>().FirstOrDefault();
        }

        public static GameObject FindGameObjectWithTag(string tag)
        {
            // A tag not defined in the project gives null here, unlike Unity, which throws.
            return Engine.Objects.Find(o => o.tag == tag);
        }

        public static GameObject[] FindGameObjectsWithTag(string tag)
        {
            return Engine.Objects.FindAll(o => o.tag == tag).ToArray();
        }
    }

    public class Component : Object
    {
        public GameObject gameObject { get; internal set; }

        public Transform transform
        {
            get { return gameObject.transform; }
        }

        public override string name
        {
            get { return gameObject.name; }
            set { gameObject.name = value; }
        }

        public T GetComponent<T>()
        {
            return gameObject.GetComponent<T>();
        }
    }

    public class Behaviour : Component
    {
        public bool enabled { get; set; } = true;
    }

    public class MonoBehaviour : Behaviour
    {
        public static void print(object message)
        {
            Debug.Log(message);
        }

        public void InvokeRepeating(string methodName, float time, float repeatRate)
        {
            Engine.Repeat(this, methodName, Time.time + time, repeatRate);
        }
    }

    public class Transform : Component
    {
        public Vector3 position { get; set; }
        public Quaternion localRotation { get; set; }
    }
}
