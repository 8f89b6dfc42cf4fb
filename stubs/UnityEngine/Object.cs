// A stand-in for the Unity engine, written for this project: only what the scripts in src/ use.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    /// <summary>
    /// Base of all the engine's objects; a destroyed object compares equal to null.
    /// </summary>
    public class Object
    {
        public string name;
        internal bool destroyed;

        static bool Alive(Object o) => o is not null && !o.destroyed;

        public static implicit operator bool(Object o) => Alive(o);
        public static bool operator ==(Object a, Object b) => ReferenceEquals(a, b) || !Alive(a) && !Alive(b);
        public static bool operator !=(Object a, Object b) => !(a == b);

        /// <summary>
        /// Each call schedules one removal, at the end of the frame or t seconds later; the earliest wins.
        /// </summary>
        public static void Destroy(Object obj, float t = 0f)
        {
            GameObject g = (GameObject)obj;
            g.doom = Math.Min(g.doom, Time.time + t);
        }

        /// <summary>
        /// Clones the original's object with a copy of each component and its fields; a field that
        /// points into the original points into the clone. Returns the clone's counterpart of original.
        /// </summary>
        public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation) where T : Object
        {
            GameObject source = original as GameObject ?? (original as Component).gameObject;
            GameObject clone = new GameObject(source.name + "(Clone)") { tag = source.tag };
            var map = new Dictionary<Object, Object> { [source] = clone, [source.transform] = clone.transform };
            foreach (Component c in source.components.Skip(1))
            {
                map[c] = clone.Attach((Component)Activator.CreateInstance(c.GetType()));
            }
            foreach (Component c in source.components.Skip(1))
            {
                for (Type t = c.GetType(); t != typeof(Component) && t != typeof(MonoBehaviour); t = t.BaseType)
                {
                    foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                    {
                        object value = f.GetValue(c);
                        f.SetValue(map[c], value is Object o && map.ContainsKey(o) ? map[o] : value);
                    }
                }
            }
            clone.transform.position = position;
            clone.transform.rotation = rotation;
            Player.Wake();
            return (T)map[original];
        }
    }

    public class GameObject : Object
    {
        public string tag = "Untagged";
        public Transform transform;
        internal List<Component> components = new List<Component>();
        internal float doom = float.PositiveInfinity;

        public GameObject(string name)
        {
            this.name = name;
            transform = (Transform)Attach(new Transform());
            Player.objects.Add(this);
        }

        public GameObject gameObject => this;

        internal Component Attach(Component c)
        {
            c.gameObject = this;
            components.Add(c);
            if (c is MonoBehaviour b && Player.objects.Contains(this))
            {
                Player.behaviours.Add(b);
            }
            return c;
        }

        public T AddComponent<T>() where T : Component, new()
        {
            T c = (T)Attach(new T());
            if (!Player.loading)
            {
                Player.Wake();
            }
            return c;
        }

        public T GetComponent<T>() => components.OfType<T>().FirstOrDefault();

        public static GameObject Find(string name) => Player.objects.FirstOrDefault(g => g.name == name);

        public static GameObject[] FindGameObjectsWithTag(string tag) => Player.objects.Where(g => g.tag == tag).ToArray();
    }

    public class Component : Object
    {
        public GameObject gameObject { get; internal set; }

        public Transform transform => gameObject.transform;

        public T GetComponent<T>() => gameObject.GetComponent<T>();
    }

    /// <summary>
    /// The engine calls Awake, Start, Update and OnDestroy where a script declares them.
    /// </summary>
    public class MonoBehaviour : Component
    {
        internal bool awake;
        internal bool started;

        public void Invoke(string methodName, float time)
        {
            Player.invokes.Add((this, methodName, Time.time + time, 0f));
        }

        public void InvokeRepeating(string methodName, float time, float repeatRate)
        {
            Player.invokes.Add((this, methodName, Time.time + time, repeatRate));
        }

        /// <summary>
        /// Runs to the first yield at once; each yield resumes in the next frame.
        /// </summary>
        public void StartCoroutine(IEnumerator routine)
        {
            if (routine.MoveNext())
            {
                Player.routines.Add((this, routine));
            }
        }

        public static void print(object message)
        {
            Debug.Log(message);
        }
    }

    public class Transform : Component
    {
        public Vector3 position;
        public Quaternion rotation = Quaternion.identity;

        /// <summary>
        /// Moves along the object's own axes.
        /// </summary>
        public void Translate(Vector3 translation)
        {
            position += rotation * translation;
        }

        public void Rotate(float xAngle, float yAngle, float zAngle)
        {
            rotation *= Quaternion.Euler(xAngle, yAngle, zAngle);
        }

        public void RotateAround(Vector3 point, Vector3 axis, float angle)
        {
            Quaternion turn = Quaternion.AngleAxis(angle, axis);
            position = point + turn * (position - point);
            rotation = turn * rotation;
        }

        public void LookAt(Transform target)
        {
            LookAt(target.position);
        }

        /// <summary>
        /// Turns the forward axis toward the point, keeping up; its own position changes nothing.
        /// </summary>
        public void LookAt(Vector3 worldPosition)
        {
            Vector3 forward = worldPosition - position;
            float length = forward.magnitude;
            if (length > 0)
            {
                rotation = Quaternion.Euler(-MathF.Asin(forward.y / length) * 180 / MathF.PI, MathF.Atan2(forward.x, forward.z) * 180 / MathF.PI, 0);
            }
        }
    }
}
