// Stand-in for Unity's scene objects: Object, GameObject, Component, Transform and MonoBehaviour.
// Not the engine: only what the game's scripts and the example call.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine {
    public class Object {
        public string name;

        /// <summary>Copies the object with its children and its components' field values;
        /// references inside the copied tree point at the copies. The copy joins the scene.</summary>
        public static GameObject Instantiate(GameObject original) {
            var copies = new Dictionary<Object, Object>();
            GameObject copy = original.CopyTree(copies);
            foreach (Object made in copies.Values) {
                for (Type type = made.GetType(); type != typeof(Object); type = type.BaseType) {
                    foreach (FieldInfo field in type.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)) {
                        object value = field.GetValue(made);
                        if (value is Object reference && copies.ContainsKey(reference)) {
                            field.SetValue(made, copies[reference]);
                        } else if (value is List<string> list) {
                            field.SetValue(made, new List<string>(list));
                        }
                    }
                }
            }
            return copy;
        }

        /// <summary>Takes a GameObject and its children out of the scene; anything else is left to
        /// the garbage collector.</summary>
        public static void Destroy(Object obj) {
            // Only a GameObject is removed here, and at once; Unity also removes a destroyed
            // component, and does either at the end of the frame.
            if (obj is GameObject gameObject) {
                Engine.Remove(gameObject);
            }
        }
    }

    public class GameObject : Object {
        public string tag = "Untagged";
        public bool activeSelf = true;
        public Transform transform;
        internal List<Component> components = new List<Component>();

        public GameObject(string name) {
            this.name = name;
            transform = AddComponent<Transform>();
            Engine.Add(this);
        }

        private GameObject() {
        }

        public void SetActive(bool value) {
            // Only the flag changes in this stub: OnEnable and OnDisable are not called, as Unity
            // would.
            activeSelf = value;
        }

        public T AddComponent<T>() where T : Component, new() {
            T component = new T();
            component.gameObject = this;
            components.Add(component);
            Engine.Call(component, "Awake");
            return component;
        }

        public T GetComponent<T>() {
            return components.OfType<T>().FirstOrDefault();
        }

        public T GetComponentInChildren<T>() {
            return GetComponentsInChildren<T>().FirstOrDefault();
        }

        /// <summary>The object's own components first, then its children's.</summary>
        public T[] GetComponentsInChildren<T>() {
            // Inactive children are searched too, unlike Unity, whose default leaves them out.
            return components.OfType<T>().Concat(transform.children.SelectMany(child => child.gameObject.GetComponentsInChildren<T>())).ToArray();
        }

        internal GameObject CopyTree(Dictionary<Object, Object> copies) {
            GameObject copy = new GameObject() { name = name, tag = tag, activeSelf = activeSelf };
            copies[this] = copy;
            foreach (Component component in components) {
                // Copied components get no Awake call here, unlike Unity's Instantiate, which
                // wakes those on an active object.
                Component made = component.Copy();
                made.gameObject = copy;
                copy.components.Add(made);
                copies[component] = made;
            }
            copy.transform = (Transform)copies[transform];
            copy.transform.children = transform.children.Select(child => child.gameObject.CopyTree(copies).transform).ToList();
            Engine.Add(copy);
            return copy;
        }
    }

    public class Component : Object {
        public GameObject gameObject;

        public Transform transform {
            get { return gameObject.transform; }
        }

        public string tag {
            get { return gameObject.tag; }
            set { gameObject.tag = value; }
        }

        public T GetComponent<T>() {
            return gameObject.GetComponent<T>();
        }

        internal Component Copy() {
            return (Component)MemberwiseClone();
        }

        public T GetComponentInChildren<T>() {
            return gameObject.GetComponentInChildren<T>();
        }
    }

    public class Transform : Component {
        public Vector3 position;
        internal List<Transform> children = new List<Transform>();

        public void SetParent(Transform newParent) {
            newParent.children.Add(this);
        }
    }

    public class Coroutine {
        internal MonoBehaviour owner;
        internal IEnumerator body;
        internal int startedInFrame;
        internal float resumeAt;
    }

    public class MonoBehaviour : Component {
        /// <summary>Runs the body at once up to its first yield; the frame loop resumes it.</summary>
        public Coroutine StartCoroutine(IEnumerator routine) {
            Coroutine coroutine = new Coroutine() { owner = this, body = routine, startedInFrame = Engine.frameCount };
            Engine.Resume(coroutine);
            return coroutine;
        }

        public static void print(object message) {
            Debug.Log(message);
        }
    }
}
