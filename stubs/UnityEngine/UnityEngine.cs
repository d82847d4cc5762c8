// Stand-in for the Unity engine, which cannot run here: only the members that src/, the example
// and the tests call. Engine.Frame plays one frame in the engine's place; the scene is global.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public struct Vector3
    {
        public float x;
        public float y;
        public float z;

        public Vector3(float x, float y, float z)
        {
            this.x = x;
            this.y = y;
            this.z = z;
        }

        public override string ToString()
        {
            return $"({x:F2}, {y:F2}, {z:F2})";
        }
    }

    public struct Vector2
    {
        public float x;
        public float y;

        public Vector2(float x, float y)
        {
            this.x = x;
            this.y = y;
        }

        public static implicit operator Vector3(Vector2 v)
        {
            return new Vector3(v.x, v.y, 0);
        }
    }

    public struct Quaternion
    {
        public static Quaternion identity => new Quaternion();
    }

    public static class Time
    {
        public static float deltaTime { get; internal set; }
        public static float time { get; internal set; }
    }

    public static class Random
    {
        private static readonly System.Random generator = new System.Random();

        // The max is left out.
        public static int Range(int min, int max)
        {
            return generator.Next(min, max);
        }

        // Anywhere between the two bounds, whichever is larger.
        public static float Range(float min, float max)
        {
            // NextDouble is below 1, so this never returns max, unlike Unity, whose float Range
            // can return either bound.
            return min + (float)generator.NextDouble() * (max - min);
        }
    }

    public class Object
    {
        public string name;
        private bool destroyed;

        // A destroyed object compares equal to null, as the engine's do.
        public static bool operator ==(Object a, Object b)
        {
            bool aNull = a is null || a.destroyed;
            bool bNull = b is null || b.destroyed;
            return aNull || bNull ? aNull && bNull : ReferenceEquals(a, b);
        }

        public static bool operator !=(Object a, Object b)
        {
            return !(a == b);
        }

        public override bool Equals(object other)
        {
            return base.Equals(other);
        }

        public override int GetHashCode()
        {
            return base.GetHashCode();
        }

        public static GameObject Instantiate(GameObject original, Vector3 position, Quaternion rotation)
        {
            GameObject clone = new GameObject(original.name + "(Clone)");
            clone.transform.position = position;
            foreach (Component component in original.components)
            {
                // Components are memberwise copies, so reference fields stay shared with the
                // original's, unlike Unity, which copies the serialized state. The Transform is
                // not in the list and only gets the given position.
                clone.components.Add(component.CloneFor(clone));
            }
            return clone;
        }

        public static void Destroy(Object obj)
        {
            if (obj == null)
            {
                return;
            }
            // The object is destroyed at once, unlike Unity, which destroys it at the end of the
            // frame.
            obj.destroyed = true;
            Engine.scene.Remove(obj as GameObject);
        }
    }

    public class GameObject : Object
    {
        internal readonly List<Component> components = new List<Component>();
        public Transform transform { get; }
        public bool activeSelf { get; private set; } = true;

        public GameObject(string name)
        {
            this.name = name;
            transform = new Transform { gameObject = this };
            Engine.scene.Add(this);
        }

        public void SetActive(bool value)
        {
            activeSelf = value;
        }

        public T AddComponent<T>() where T : Component, new()
        {
            T component = new T { gameObject = this };
            components.Add(component);
            return component;
        }

        public T GetComponent<T>()
        {
            return components.OfType<T>().FirstOrDefault();
        }
    }

    public class Component : Object
    {
        public GameObject gameObject { get; internal set; }
        public Transform transform => gameObject.transform;

        internal Component CloneFor(GameObject owner)
        {
            Component clone = (Component)MemberwiseClone();
            clone.gameObject = owner;
            return clone;
        }
    }

    public class Transform : Component
    {
        public Vector3 position;
    }

    public class MonoBehaviour : Component
    {
        // Runs the routine up to its first yield at once; Engine.Frame resumes it when its wait ends.
        public void StartCoroutine(IEnumerator routine)
        {
            Engine.Resume(routine);
        }
    }

    public class WaitForSeconds
    {
        internal readonly float seconds;

        public WaitForSeconds(float seconds)
        {
            this.seconds = seconds;
        }
    }

    public class Renderer : Component
    {
        public string sortingLayerName = "Default";
        public int sortingOrder;
    }

    public class SpriteRenderer : Renderer
    {
        public Sprite sprite;
    }

    public class LineRenderer : Renderer
    {
        private readonly Vector3[] positions = new Vector3[2];

        public void SetPosition(int index, Vector3 position)
        {
            positions[index] = position;
        }

        public Vector3 GetPosition(int index)
        {
            return positions[index];
        }
    }

    public class Rigidbody2D : Component
    {
        public Vector2 position;
    }

    public class Sprite : Object
    {
    }

    public class AudioClip : Object
    {
    }

    public class AudioSource : Component
    {
        // Stands in for the sound device: each clip played shows as a line on the console.
        public static void PlayClipAtPoint(AudioClip clip, Vector3 position)
        {
            Console.WriteLine($"sound {clip.name} at {position}");
        }
    }

    public static class Engine
    {
        internal static readonly List<GameObject> scene = new List<GameObject>();
        private static readonly HashSet<MonoBehaviour> started = new HashSet<MonoBehaviour>();
        private static readonly List<(float wake, IEnumerator routine)> waiting = new List<(float, IEnumerator)>();

        public static IReadOnlyList<GameObject> objects => scene;

        // Empties the scene and sets the clock back to 0.
        public static void Clear()
        {
            scene.Clear();
            started.Clear();
            waiting.Clear();
            Time.time = 0;
        }

        // One frame: Start once before a behaviour's first Update, then Update on each behaviour of
        // an active object, then the coroutines whose wait has run out.
        public static void Frame(float deltaTime)
        {
            Time.deltaTime = deltaTime;
            Time.time += deltaTime;
            List<MonoBehaviour> behaviours = scene.Where(o => o.activeSelf).SelectMany(o => o.components.OfType<MonoBehaviour>()).ToList();
            foreach (MonoBehaviour behaviour in behaviours)
            {
                if (started.Add(behaviour))
                {
                    Call(behaviour, "Start");
                }
            }
            foreach (MonoBehaviour behaviour in behaviours)
            {
                Call(behaviour, "Update");
            }
            // Routines stay queued after their object is destroyed, unlike Unity, which stops a
            // destroyed behaviour's coroutines.
            List<(float wake, IEnumerator routine)> due = waiting.FindAll(w => w.wake <= Time.time);
            waiting.RemoveAll(w => w.wake <= Time.time);
            foreach ((float wake, IEnumerator routine) in due)
            {
                Resume(routine);
            }
        }

        internal static void Resume(IEnumerator routine)
        {
            if (routine.MoveNext())
            {
                // Anything yielded other than WaitForSeconds throws here, unlike Unity, where
                // yield return null waits one frame.
                waiting.Add((Time.time + ((WaitForSeconds)routine.Current).seconds, routine));
            }
        }

        private static void Call(MonoBehaviour behaviour, string method)
        {
            behaviour.GetType().GetMethod(method, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic)?.Invoke(behaviour, null);
        }
    }
}
