// A plain stand-in for the Unity engine, written for this project: box colliders, the ray, animator
// clocks, mouse input, and the frame step that the host calls. It is not Unity; see README.md.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
    public class Collider : Component
    {
        public bool isTrigger;
    }

    public class BoxCollider : Collider
    {
        public Vector3 center;
        public Vector3 size = new Vector3(1, 1, 1);

        /// <summary>
        /// The box ignores the object's scale in this stub, unlike Unity, where size and center are
        /// scaled by it.
        /// </summary>
        internal Vector3 worldCenter { get { return transform.position + transform.rotation * center; } }

        internal Vector3[] Corners()
        {
            Vector3[] corners = new Vector3[8];
            for (int i = 0; i < 8; i++)
            {
                Vector3 h = new Vector3((i & 1) == 0 ? -size.x : size.x, (i & 2) == 0 ? -size.y : size.y, (i & 4) == 0 ? -size.z : size.z) / 2;
                corners[i] = worldCenter + transform.rotation * h;
            }
            return corners;
        }

        // Separating axes: the faces of both boxes and the crosses of their edges.
        internal static bool Overlap(BoxCollider a, Vector3[] ca, BoxCollider b, Vector3[] cb)
        {
            List<Vector3> axes = new List<Vector3>();
            Vector3[] basis = { Vector3.right, Vector3.up, Vector3.forward };
            Quaternion ra = a.transform.rotation, rb = b.transform.rotation;
            foreach (Vector3 u in basis)
            {
                axes.Add(ra * u);
                axes.Add(rb * u);
                foreach (Vector3 v in basis)
                {
                    axes.Add(Vector3.Cross(ra * u, rb * v));
                }
            }
            foreach (Vector3 axis in axes)
            {
                if (Vector3.Dot(axis, axis) < 1e-8f)
                {
                    continue;
                }
                float minA = float.MaxValue, maxA = float.MinValue, minB = float.MaxValue, maxB = float.MinValue;
                for (int i = 0; i < 8; i++)
                {
                    minA = Math.Min(minA, Vector3.Dot(ca[i], axis));
                    maxA = Math.Max(maxA, Vector3.Dot(ca[i], axis));
                    minB = Math.Min(minB, Vector3.Dot(cb[i], axis));
                    maxB = Math.Max(maxB, Vector3.Dot(cb[i], axis));
                }
                if (maxA <= minB || maxB <= minA)
                {
                    return false;
                }
            }
            return true;
        }
    }

    public static class Physics
    {
        // Hits any active box, triggers too, but none on layer 2 (Ignore Raycast) and none that the
        // ray starts inside.
        public static bool Raycast(Vector3 origin, Vector3 direction, float maxDistance)
        {
            foreach (BoxCollider box in Frame.Colliders())
            {
                if (box.gameObject.layer == 2)
                {
                    continue;
                }
                Quaternion toBox = Quaternion.Inverse(box.transform.rotation);
                Vector3 o = toBox * (origin - box.worldCenter);
                Vector3 d = toBox * (direction / (float)Math.Sqrt(Vector3.Dot(direction, direction)));
                float near = float.MinValue, far = float.MaxValue;
                bool inside = true;
                for (int i = 0; i < 3; i++)
                {
                    float h = box.size[i] / 2;
                    inside &= Math.Abs(o[i]) < h;
                    if (Math.Abs(d[i]) < 1e-7f)
                    {
                        if (Math.Abs(o[i]) > h)
                        {
                            far = float.MinValue;
                        }
                        continue;
                    }
                    float t1 = (-h - o[i]) / d[i], t2 = (h - o[i]) / d[i];
                    near = Math.Max(near, Math.Min(t1, t2));
                    far = Math.Min(far, Math.Max(t1, t2));
                }
                if (!inside && near <= far && near >= 0 && near <= maxDistance)
                {
                    return true;
                }
            }
            return false;
        }
    }

    public struct AnimatorStateInfo
    {
        public readonly float normalizedTime;

        internal AnimatorStateInfo(float normalizedTime) { this.normalizedTime = normalizedTime; }
    }

    // No clips exist: a clock stands in for the one that plays, one play per length seconds.
    public class Animator : Behaviour
    {
        public float length = 1;
        internal float time;
        Dictionary<string, bool> bools = new Dictionary<string, bool>();

        public void SetBool(string name, bool value) { bools[name] = value; }

        public bool GetBool(string name)
        {
            bool value;
            return bools.TryGetValue(name, out value) && value;
        }

        /// <summary>
        /// The state name and layer are ignored in this stub, so only the one clock is reset,
        /// unlike Unity, which switches to the named state.
        /// </summary>
        public void Play(string stateName, int layer, float normalizedTime) { time = normalizedTime * length; }

        public AnimatorStateInfo GetCurrentAnimatorStateInfo(int layer) { return new AnimatorStateInfo(time / length); }

        /// <summary>
        /// Always false in this stub, unlike Unity, which reports true while a transition is
        /// blending.
        /// </summary>
        public bool IsInTransition(int layer) { return false; }
    }

    public static class Input
    {
        static Dictionary<string, float> axes = new Dictionary<string, float>();
        static bool[] mouseButtons = new bool[3];

        public static float GetAxis(string axisName)
        {
            float value;
            // An axis never set reads 0 in this stub, unlike Unity, which throws for a name not
            // set up in its input settings.
            return axes.TryGetValue(axisName, out value) ? value : 0;
        }

        public static bool GetMouseButton(int button) { return mouseButtons[button]; }

        // The host's side: an axis holds for the next frame only, a button until let go.
        public static void SetAxis(string axisName, float value) { axes[axisName] = value; }

        public static void SetMouseButton(int button, bool held) { mouseButtons[button] = held; }

        internal static void Clear(bool buttonsToo)
        {
            axes.Clear();
            if (buttonsToo)
            {
                mouseButtons = new bool[3];
            }
        }
    }

    /// <summary>
    /// The host's side of the engine: Clear empties the world for a new scene, Step runs one frame
    /// in Unity's order.
    /// </summary>
    public static class Frame
    {
        static HashSet<(BoxCollider, BoxCollider)> touching = new HashSet<(BoxCollider, BoxCollider)>();

        public static void Clear()
        {
            GameObject.all.Clear();
            MonoBehaviour.coroutines.Clear();
            touching.Clear();
            Input.Clear(true);
        }

        internal static List<BoxCollider> Colliders()
        {
            List<BoxCollider> boxes = new List<BoxCollider>();
            foreach (GameObject o in GameObject.all)
            {
                if (o.activeInHierarchy)
                {
                    boxes.AddRange(o.components.FindAll(c => c is BoxCollider).ConvertAll(c => (BoxCollider)c));
                }
            }
            return boxes;
        }

        static void Send(string message, BoxCollider to, BoxCollider other)
        {
            foreach (Component c in to.gameObject.components.ToArray())
            {
                MethodInfo m = c is MonoBehaviour ? c.GetType().GetMethod(message, BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance, new[] { typeof(Collider) }) : null;
                if (m != null)
                {
                    m.Invoke(c, new object[] { other });
                }
            }
        }

        static void Call(string message, bool onlyNew)
        {
            foreach (GameObject o in GameObject.all.ToArray())
            {
                foreach (Component c in o.components.ToArray())
                {
                    MonoBehaviour script = c as MonoBehaviour;
                    if (script == null || !o.activeInHierarchy || !script.enabled || (onlyNew && script.started))
                    {
                        continue;
                    }
                    script.started |= onlyNew;
                    MethodInfo m = c.GetType().GetMethod(message, BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance, Type.EmptyTypes);
                    if (m != null)
                    {
                        m.Invoke(c, null);
                    }
                }
            }
        }

        public static void Step()
        {
            KeyValuePair<MonoBehaviour, IEnumerator>[] running = MonoBehaviour.coroutines.ToArray();
            List<BoxCollider> boxes = Colliders();
            List<Vector3[]> corners = boxes.ConvertAll(b => b.Corners());
            HashSet<(BoxCollider, BoxCollider)> now = new HashSet<(BoxCollider, BoxCollider)>();
            for (int i = 0; i < boxes.Count; i++)
            {
                for (int j = i + 1; j < boxes.Count; j++)
                {
                    // A pair needs only a trigger here, unlike Unity, where trigger messages also
                    // need a Rigidbody on one of the two objects. Nor does this stub ever send
                    // OnTriggerStay.
                    if ((boxes[i].isTrigger || boxes[j].isTrigger) && BoxCollider.Overlap(boxes[i], corners[i], boxes[j], corners[j]))
                    {
                        now.Add((boxes[i], boxes[j]));
                    }
                }
            }
            foreach ((BoxCollider, BoxCollider) pair in now)
            {
                if (!touching.Contains(pair))
                {
                    Send("OnTriggerEnter", pair.Item1, pair.Item2);
                    Send("OnTriggerEnter", pair.Item2, pair.Item1);
                }
            }
            foreach ((BoxCollider, BoxCollider) pair in touching)
            {
                if (!now.Contains(pair))
                {
                    Send("OnTriggerExit", pair.Item1, pair.Item2);
                    Send("OnTriggerExit", pair.Item2, pair.Item1);
                }
            }
            touching = now;

            // No Awake or OnEnable is ever called, and Start follows this frame's trigger
            // messages, unlike Unity, which calls Awake when a script is added and Start before
            // the physics step.
            Call("Start", true);
            Call("Update", false);

            // Coroutines started during this frame resume from the next one.
            foreach (KeyValuePair<MonoBehaviour, IEnumerator> c in running)
            {
                // Coroutines of an object since switched off keep running here, unlike Unity,
                // which stops them when the object is deactivated.
                if (MonoBehaviour.coroutines.Contains(c) && !c.Value.MoveNext())
                {
                    MonoBehaviour.coroutines.Remove(c);
                }
            }

            foreach (GameObject o in GameObject.all)
            {
                Animator a = o.GetComponent<Animator>();
                // The clock runs even when the Animator is disabled, unlike Unity, where a
                // disabled Animator does not update.
                if (a != null && o.activeInHierarchy)
                {
                    a.time += Time.deltaTime;
                }
            }
            Input.Clear(false);
        }
    }
}
