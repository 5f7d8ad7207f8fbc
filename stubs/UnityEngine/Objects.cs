// A plain stand-in for the Unity engine, written for this project: game objects, their components,
// scripts with coroutines, and transforms with a parent. It is not Unity; see README.md.
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
    public class GameObject
    {
        internal static List<GameObject> all = new List<GameObject>();
        internal List<Component> components = new List<Component>();

        public string name;
        /// <summary>
        /// Any string can be set as a tag in this stub, unlike Unity, which throws when the tag is
        /// not defined in the project.
        /// </summary>
        public string tag = "Untagged";
        public int layer;
        public bool activeSelf { get; private set; } = true;
        public Transform transform { get; private set; }

        public GameObject(string name)
        {
            this.name = name;
            all.Add(this);
            transform = AddComponent<Transform>();
        }

        public bool activeInHierarchy
        {
            get { return activeSelf && (transform.parent == null || transform.parent.gameObject.activeInHierarchy); }
        }

        // An animator's clock restarts when its object is switched on.
        public void SetActive(bool value)
        {
            if (value && !activeSelf)
            {
                foreach (Component c in components)
                {
                    if (c is Animator)
                    {
                        ((Animator)c).time = 0;
                    }
                }
            }
            activeSelf = value;
        }

        public T AddComponent<T>() where T : Component, new()
        {
            T c = new T();
            c.gameObject = this;
            components.Add(c);
            return c;
        }

        public T GetComponent<T>() where T : Component
        {
            foreach (Component c in components)
            {
                if (c is T)
                {
                    return (T)c;
                }
            }
            return null;
        }
    }

    public class Component
    {
        public GameObject gameObject { get; internal set; }
        public Transform transform { get { return gameObject.transform; } }

        public T GetComponent<T>() where T : Component { return gameObject.GetComponent<T>(); }

        public bool CompareTag(string tag) { return gameObject.tag == tag; }
    }

    public class Behaviour : Component
    {
        public bool enabled = true;
    }

    public class Coroutine
    {
    }

    public class MonoBehaviour : Behaviour
    {
        internal static List<KeyValuePair<MonoBehaviour, IEnumerator>> coroutines = new List<KeyValuePair<MonoBehaviour, IEnumerator>>();
        internal bool started;

        // Runs to the first yield at once; the frame step resumes it once a frame after that.
        public Coroutine StartCoroutine(IEnumerator routine)
        {
            // The yielded value is never looked at, so a WaitForSeconds or other yield instruction
            // resumes on the next frame, unlike Unity, which waits for it.
            if (routine.MoveNext())
            {
                coroutines.Add(new KeyValuePair<MonoBehaviour, IEnumerator>(this, routine));
            }
            return new Coroutine();
        }

        // Only the very enumerator that was started is stopped.
        public void StopCoroutine(IEnumerator routine)
        {
            coroutines.RemoveAll(c => c.Key == this && c.Value == routine);
        }

        public static void print(object message)
        {
            Console.WriteLine(message);
        }
    }

    public class Transform : Component
    {
        Transform parentTransform;
        public Vector3 localPosition;
        public Quaternion localRotation = Quaternion.identity;
        public Vector3 localScale = new Vector3(1, 1, 1);

        // Keeps the world position and rotation, as Unity does.
        public Transform parent
        {
            get { return parentTransform; }
            set
            {
                Vector3 p = position;
                Quaternion r = rotation;
                parentTransform = value;
                position = p;
                rotation = r;
            }
        }

        public Vector3 position
        {
            // Parent scale plays no part in this stub, unlike Unity, where a scaled parent scales
            // the child's offset too.
            get { return parent == null ? localPosition : parent.position + parent.rotation * localPosition; }
            set { localPosition = parent == null ? value : Quaternion.Inverse(parent.rotation) * (value - parent.position); }
        }

        public Quaternion rotation
        {
            get { return parent == null ? localRotation : parent.rotation * localRotation; }
            set { localRotation = parent == null ? value : Quaternion.Inverse(parent.rotation) * value; }
        }

        public Vector3 eulerAngles
        {
            get { return rotation.eulerAngles; }
            set { rotation = Quaternion.Euler(value); }
        }

        public Vector3 localEulerAngles
        {
            get { return localRotation.eulerAngles; }
            set { localRotation = Quaternion.Euler(value); }
        }

        public Vector3 TransformDirection(Vector3 direction) { return rotation * direction; }

        public void Translate(Vector3 translation) { Translate(translation, Space.Self); }

        public void Translate(Vector3 translation, Space relativeTo)
        {
            position += relativeTo == Space.Self ? TransformDirection(translation) : translation;
        }

        public void Translate(float x, float y, float z, Space relativeTo) { Translate(new Vector3(x, y, z), relativeTo); }

        public void Rotate(Vector3 eulers, Space relativeTo)
        {
            if (relativeTo == Space.Self)
            {
                localRotation = localRotation * Quaternion.Euler(eulers);
            }
            else
            {
                rotation = Quaternion.Euler(eulers) * rotation;
            }
        }
    }
}
