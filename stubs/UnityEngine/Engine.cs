// Stand-in of the Unity engine, not Unity itself: objects, components and a frame loop with a clock,
// only what the game's scripts call, plus Engine, which the host that plays Unity's part drives.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Reflection;
using UnityEngine.SceneManagement;

namespace UnityEngine
{
    public class Object
    {
        public String name;

        /// <summary>
        /// The object is marked destroyed when its timer comes due at the end of a frame. The cast
        /// to GameObject makes passing a component throw here, unlike Unity, which then removes
        /// just that component.
        /// </summary>
        public static void Destroy(Object obj, float t = 0)
        {
            Engine.timers.Add((Engine.time + t, null, () => ((GameObject)obj).destroyed = true));
        }
    }

    public class GameObject : Object
    {
        public List<Component> components = new List<Component>();
        public Boolean activeSelf = true;
        public Boolean destroyed;
        public Transform transform;

        public GameObject(String name)
        {
            this.name = name;
            transform = AddComponent<Transform>();
            Engine.objects.Add(this);
        }

        public T AddComponent<T>() where T : Component
        {
            return (T)AddComponent(typeof(T));
        }

        public Component AddComponent(Type componentType)
        {
            Component component = (Component)Activator.CreateInstance(componentType);
            component.gameObject = this;
            components.Add(component);
            return component;
        }

        public T GetComponent<T>()
        {
            return components.OfType<T>().FirstOrDefault();
        }

        /// <summary>
        /// Reactivating only resets OnEnable, which is then sent on the next frame, and OnDisable
        /// is never sent. Unity calls both inside SetActive.
        /// </summary>
        public void SetActive(Boolean value)
        {
            if (value && !activeSelf)
            {
                foreach (MonoBehaviour behaviour in components.OfType<MonoBehaviour>())
                {
                    behaviour.enableSent = false;
                }
            }
            activeSelf = value;
        }
    }

    public class Component : Object
    {
        public GameObject gameObject;

        public Transform transform => gameObject.transform;

        public T GetComponent<T>()
        {
            return gameObject.GetComponent<T>();
        }
    }

    public class Transform : Component
    {
        public Vector3 localScale = new Vector3(1, 1, 1);
    }

    public struct Vector3
    {
        public float x, y, z;

        public Vector3(float x, float y, float z)
        {
            this.x = x;
            this.y = y;
            this.z = z;
        }

        public override String ToString()
        {
            return String.Format(CultureInfo.InvariantCulture, "({0}, {1}, {2})", x, y, z);
        }
    }

    public class Sprite : Object {}

    public class SpriteRenderer : Component
    {
        public Sprite sprite;
    }

    public class Coroutine {}

    public class WaitForSeconds
    {
        internal float seconds;

        public WaitForSeconds(float seconds)
        {
            this.seconds = seconds;
        }
    }

    public class MonoBehaviour : Component
    {
        internal Boolean enableSent, started;

        public Coroutine StartCoroutine(IEnumerator routine)
        {
            Step(routine);
            return new Coroutine();
        }

        public void Invoke(String methodName, float time)
        {
            Engine.timers.Add((Engine.time + time, this, () => Send(methodName)));
        }

        // A coroutine runs to its next yield, and resumes on a later frame, or once a WaitForSeconds' time has passed.
        void Step(IEnumerator routine)
        {
            if (routine.MoveNext())
            {
                WaitForSeconds wait = routine.Current as WaitForSeconds;
                // Any yielded value other than WaitForSeconds, a nested coroutine included, waits
                // only one frame here. Unity waits for a nested coroutine to finish.
                Engine.timers.Add((Engine.time + (wait?.seconds ?? 0), this, () => Step(routine)));
            }
        }

        internal void Send(String message)
        {
            GetType().GetMethod(message, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic)?.Invoke(this, null);
        }
    }

    // Not a Unity API: the player loop, driven by the host.
    public static class Engine
    {
        public static double time;
        public static List<GameObject> objects = new List<GameObject>();
        internal static List<(double at, MonoBehaviour owner, Action action)> timers = new List<(double, MonoBehaviour, Action)>();

        // Lets the given seconds pass in frames of a tenth of a second, then runs the frames that are due now.
        public static void Run(double seconds)
        {
            double end = time + seconds;
            while (time < end)
            {
                time = Math.Min(time + 0.1, end);
                Frame();
            }
            for (int i = 0; i < 10; i++)
            {
                Frame();
            }
        }

        static void Frame()
        {
            foreach (GameObject gameObject in objects.ToArray())
            {
                foreach (MonoBehaviour behaviour in gameObject.components.OfType<MonoBehaviour>().ToArray())
                {
                    if (gameObject.activeSelf && !gameObject.destroyed)
                    {
                        if (!behaviour.enableSent)
                        {
                            behaviour.enableSent = true;
                            behaviour.Send("OnEnable");
                        }
                        if (!behaviour.started)
                        {
                            behaviour.started = true;
                            behaviour.Send("Start");
                        }
                        behaviour.Send("Update");
                    }
                }
            }
            foreach (var timer in timers.ToArray())
            {
                if (timer.at <= time)
                {
                    timers.Remove(timer);
                    if (timer.owner == null || !timer.owner.gameObject.destroyed)
                    {
                        timer.action();
                    }
                }
            }
            Input.pressed = null;
            if (SceneManager.pending != null)
            {
                objects.ForEach(gameObject => gameObject.destroyed = true);
                objects.Clear();
                SceneManager.current = SceneManager.pending;
                SceneManager.pending = null;
                SceneManager.loader?.Invoke(SceneManager.current);
            }
        }
    }
}
