// Stands in for the Unity engine: the player loop. This is the one place that the host program and
// the tests use to register and load scenes, feed the mouse and keys, and run frames.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public static class Engine
    {
        /// <summary>
        /// Where what a player would see or hear is written, a line each.
        /// </summary>
        public static Action<string> Print = Console.WriteLine;

        public static int Scene { get; private set; } = -1;
        public static bool QuitRequested { get; internal set; }

        static readonly Dictionary<int, Action> builders = new Dictionary<int, Action>();
        internal static readonly List<GameObject> objects = new List<GameObject>();
        internal static readonly List<(Object obj, float time)> doomed = new List<(Object, float)>();
        internal static int pendingScene = -1;
        internal static Vector2 mouse;
        internal static KeyCode? keyDown;
        static bool button, wasButton;
        static GameObject pressed, hovered;

        /// <summary>
        /// The builder makes the scene's objects with their fields set; Awake runs after it.
        /// </summary>
        public static void Register(int buildIndex, Action build) => builders[buildIndex] = build;

        /// <summary>
        /// The running scene's active objects, in the order they were made.
        /// </summary>
        public static IEnumerable<GameObject> Objects => objects.Where(o => o.activeSelf).ToList();

        /// <summary>
        /// Takes an object the builder made out of the scene, to be cloned: its scripts never run.
        /// </summary>
        public static GameObject Prefab(GameObject go)
        {
            objects.Remove(go);
            return go;
        }

        /// <summary>
        /// The mouse, in world units, and whether the left button is held.
        /// </summary>
        public static void Mouse(Vector2 world, bool held)
        {
            mouse = world;
            button = held;
        }

        /// <summary>
        /// The key goes down in the next frame.
        /// </summary>
        public static void Key(KeyCode key) => keyDown = key;

        public static void Load(int buildIndex)
        {
            objects.ToList().ForEach(o => o.Kill());
            doomed.Clear();
            pressed = hovered = null;
            Scene = buildIndex;
            Print("scene " + buildIndex);
            builders[buildIndex]();
            foreach (var behaviour in Behaviours(objects.ToList()))
            {
                behaviour.Send("Awake");
            }
        }

        /// <summary>
        /// One frame of the player, which runs 60 a second.
        /// </summary>
        public static void Frame()
        {
            const float deltaTime = 1 / 60f;
            Time.deltaTime = deltaTime;
            var now = objects.ToList();
            foreach (var behaviour in Behaviours(now))
            {
                Begin(behaviour);
            }
            MouseMessages();
            foreach (var behaviour in Behaviours(now))
            {
                Begin(behaviour);
                behaviour.Send("Update");
            }
            foreach (var source in now.SelectMany(o => o.components).OfType<AudioSource>().Where(s => s.isPlaying))
            {
                source.time += deltaTime;
            }
            VisibilityMessages(now);

            for (int i = doomed.Count - 1; i >= 0; i--)
            {
                var (obj, time) = doomed[i];
                doomed[i] = (obj, time - deltaTime);
                if (time - deltaTime <= 0)
                {
                    doomed.RemoveAt(i);
                    obj.Kill();
                }
            }
            keyDown = null;
            if (pendingScene >= 0)
            {
                var scene = pendingScene;
                pendingScene = -1;
                Load(scene);
            }
        }

        /// <summary>
        /// Enabled scripts of active, living objects, checked as they are reached.
        /// </summary>
        static IEnumerable<MonoBehaviour> Behaviours(List<GameObject> gameObjects)
        {
            foreach (var go in gameObjects)
            {
                for (int i = 0; i < go.components.Count; i++)
                {
                    if (go && go.activeSelf && go.components[i] is MonoBehaviour b && b.enabled)
                    {
                        yield return b;
                    }
                }
            }
        }

        static void Begin(MonoBehaviour behaviour)
        {
            if (!behaviour.started)
            {
                behaviour.started = true;
                behaviour.Send("Start");
            }
        }

        static void Send(GameObject go, string message)
        {
            foreach (var behaviour in Behaviours(new List<GameObject> { go }))
            {
                behaviour.Send(message);
            }
        }

        static void MouseMessages()
        {
            var over = objects.LastOrDefault(o => o.activeSelf && o.GetComponent<Collider2D>() is Collider2D c && c.enabled && c.Contains(mouse));
            if (hovered && hovered != over)
            {
                Send(hovered, "OnMouseExit");
            }
            hovered = over;
            if (button && !wasButton && over)
            {
                pressed = over;
                Send(over, "OnMouseDown");
            }
            if (!button && wasButton && pressed)
            {
                Send(pressed, "OnMouseUp");
                pressed = null;
            }
            wasButton = button;
        }

        /// <summary>
        /// A renderer coming into the main camera's view, or leaving it after being in it.
        /// </summary>
        static void VisibilityMessages(List<GameObject> gameObjects)
        {
            var camera = Camera.main;
            if (!camera)
            {
                return;
            }
            Vector3 low = camera.ViewportToWorldPoint(new Vector2(0, 0)), high = camera.ViewportToWorldPoint(new Vector2(1, 1));
            foreach (var go in gameObjects.Where(o => o && o.activeSelf))
            {
                var renderer = go.GetComponent<Renderer>();
                if (!renderer)
                {
                    continue;
                }
                var bounds = renderer.bounds;
                bool seen = Math.Abs(bounds.center.x - (low.x + high.x) / 2) < (bounds.size.x + high.x - low.x) / 2 &&
                    Math.Abs(bounds.center.y - (low.y + high.y) / 2) < (bounds.size.y + high.y - low.y) / 2;
                if (seen != renderer.visible)
                {
                    renderer.visible = seen;
                    Send(go, seen ? "OnBecameVisible" : "OnBecameInvisible");
                }
            }
        }
    }
}
