/*
 * Stand-in for the Unity engine: the frame loop, time, input, scenes and the host calls that play
 * the engine's part. The host registers scene builders, makes prefabs, presses keys, sends
 * trigger contacts with SendMessage and runs frames; Reset clears the whole world.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public static class Engine
    {
        internal class Routine { public MonoBehaviour owner; public IEnumerator body; public int frame; public double resumeAt; public bool endOfFrame; }
        internal class Invocation { public MonoBehaviour owner; public string method; public double due; public float rate; }

        internal static readonly List<GameObject> objects = new List<GameObject>();
        internal static readonly List<MonoBehaviour> behaviours = new List<MonoBehaviour>();
        internal static readonly List<Routine> routines = new List<Routine>();
        internal static readonly List<Invocation> invokes = new List<Invocation>();
        internal static readonly List<(Object obj, double at)> destroys = new List<(Object, double)>();
        internal static readonly List<Action> scenes = new List<Action>();
        internal static double clock;
        internal static int activeScene;
        static int frameCount, pendingScene = -1;

        /// <summary>Active, not destroyed objects of the scene: prefabs are left out.</summary>
        public static IEnumerable<GameObject> Objects => objects.Where(g => g.inScene && g.activeInHierarchy).ToList();

        public static void Reset()
        {
            objects.Clear(); behaviours.Clear(); routines.Clear(); invokes.Clear(); destroys.Clear(); scenes.Clear();
            clock = 0; frameCount = 0; activeScene = 0; pendingScene = -1;
            Time.deltaTime = 0f; Time.time = 0f;
            Input.Clear();
            Application.quitRequested = false;
        }

        /// <summary>Registers the next build scene as the code that builds it.</summary>
        public static void AddScene(Action build) => scenes.Add(build);

        /// <summary>Takes the object out of the scene: it is not found, updated or unloaded, and Instantiate copies it.</summary>
        public static GameObject MakePrefab(GameObject g)
        {
            g.prefab = true;
            return g;
        }

        /// <summary>Sets a serialized field of a component, private ones too, as a scene file would.</summary>
        public static void Serialize(Component component, string field, object value) =>
            component.GetType().GetField(field, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic).SetValue(component, value);

        internal static void LoadScene(int index) => pendingScene = index;

        /// <summary>Runs one frame of the given length.</summary>
        public static void Frame(float deltaTime)
        {
            frameCount++;
            clock += deltaTime;
            Time.deltaTime = deltaTime;
            Time.time = (float)clock;
            foreach (MonoBehaviour b in behaviours.ToList().Where(b => !b.started && Runs(b)))
            {
                b.started = true;
                Call(b, "Start", null);
            }
            foreach (MonoBehaviour b in behaviours.ToList().Where(b => b.started && Runs(b)))
            {
                Call(b, "Update", null);
            }
            // Non-kinematic bodies move by their velocity once per frame, after Update, with no
            // gravity and no collisions. Unity instead steps physics on a fixed timestep and, by
            // default, pulls such bodies down with gravity.
            foreach (Rigidbody body in Objects.SelectMany(g => g.components.OfType<Rigidbody>()).Where(r => !r.isKinematic))
            {
                body.transform.position = body.transform.position + body.velocity * deltaTime;
            }
            foreach (Invocation i in invokes.ToList().Where(i => clock >= i.due && Runs(i.owner)))
            {
                i.due += i.rate;
                Call(i.owner, i.method, null);
            }
            foreach (Routine r in routines.ToList().Where(r => !r.endOfFrame && frameCount > r.frame && clock >= r.resumeAt))
            {
                Step(r);
            }
            foreach (Routine r in routines.ToList().Where(r => r.endOfFrame))
            {
                r.endOfFrame = false;
                Step(r);
            }
            foreach (var d in destroys.ToList().Where(d => clock >= d.at))
            {
                destroys.Remove(d);
                Kill(d.obj);
            }
            // An index outside the registered builders is dropped without a word here. Unity logs
            // an error saying the scene has not been added to the build settings.
            if (pendingScene >= 0 && pendingScene < scenes.Count)
            {
                objects.Where(g => g.transform.parent == null && g.inScene).ToList().ForEach(Kill);
                activeScene = pendingScene;
                scenes[activeScene]();
            }
            pendingScene = -1;
            Input.EndFrame();
        }

        static bool Runs(MonoBehaviour b) => !b.destroyed && b.enabled && b.gameObject.inScene && b.gameObject.activeInHierarchy;

        internal static void Step(Routine r)
        {
            if (!r.owner.gameObject.inScene || !r.owner.gameObject.activeInHierarchy || !r.body.MoveNext())
            {
                routines.Remove(r);
                return;
            }
            r.frame = frameCount;
            r.resumeAt = r.body.Current is WaitForSeconds wait ? clock + wait.seconds : 0;
            r.endOfFrame = r.body.Current is WaitForEndOfFrame;
        }

        internal static object Call(MonoBehaviour b, string methodName, object value)
        {
            MethodInfo method = b.GetType().GetMethod(methodName, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
            if (method == null)
            {
                return null;
            }
            object[] args = method.GetParameters().Length == 0 ? null : new[] { value };
            return method.Invoke(b, BindingFlags.DoNotWrapExceptions, null, args, null);
        }

        /// <summary>Gives Awake to every behaviour of an active scene object and its active children that has not had it.</summary>
        internal static void AwakeTree(GameObject g)
        {
            if (!g.inScene || !g.activeInHierarchy)
            {
                return;
            }
            foreach (MonoBehaviour b in g.transform.GetComponentsInChildren<MonoBehaviour>().Where(b => !b.awoken))
            {
                b.awoken = true;
                Call(b, "Awake", null);
            }
        }

        static void Kill(Object obj)
        {
            if (obj is GameObject g)
            {
                g.transform.parent?.children.Remove(g.transform);
                foreach (Transform t in g.transform.Tree().ToList())
                {
                    t.gameObject.destroyed = true;
                    t.gameObject.components.ForEach(c => c.destroyed = true);
                    objects.Remove(t.gameObject);
                }
                behaviours.RemoveAll(b => b.destroyed);
            }
            else if (obj is Component c)
            {
                c.destroyed = true;
                c.gameObject.components.Remove(c);
                behaviours.RemoveAll(b => b.destroyed);
            }
        }

        /// <summary>
        /// Copies a hierarchy with its components' fields, points every field that refers into the
        /// original hierarchy at its copy, places the copy in the scene and gives it Awake.
        /// </summary>
        internal static GameObject Copy(GameObject original, Vector3 position, Quaternion rotation)
        {
            var copies = new Dictionary<Object, Object>();
            GameObject copy = CopyTree(original.transform, null, copies).gameObject;
            copy.name = original.name + "(Clone)";
            foreach (var pair in copies.Where(p => p.Key is Component && !(p.Key is Transform)))
            {
                for (Type type = pair.Key.GetType(); type != typeof(MonoBehaviour) && type != typeof(Component); type = type.BaseType)
                {
                    // Every instance field is copied, private and unserialized ones too. Unity's
                    // Instantiate carries over only serialized fields.
                    foreach (FieldInfo field in type.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                    {
                        object value = field.GetValue(pair.Key);
                        value = value is Object o && copies.TryGetValue(o, out Object inner) ? inner
                            : value is Material m ? m.Copy()
                            : value is Dictionary<string, bool> d ? new Dictionary<string, bool>(d)
                            : value;
                        field.SetValue(pair.Value, value);
                    }
                }
            }
            copy.transform.position = position;
            copy.transform.rotation = rotation;
            AwakeTree(copy);
            return copy;
        }

        static Transform CopyTree(Transform original, Transform parent, Dictionary<Object, Object> copies)
        {
            var g = new GameObject(original.gameObject.name) { tag = original.gameObject.tag, activeSelf = original.gameObject.activeSelf };
            g.transform.SetParent(parent);
            g.transform.localPosition = original.localPosition;
            g.transform.localRotation = original.localRotation;
            g.transform.localScale = original.localScale;
            copies[original.gameObject] = g;
            copies[original] = g.transform;
            foreach (Component c in original.gameObject.components.Where(c => !(c is Transform)))
            {
                copies[c] = g.Attach((Component)Activator.CreateInstance(c.GetType()));
            }
            foreach (Transform child in original.children)
            {
                CopyTree(child, g.transform, copies);
            }
            return g.transform;
        }
    }

    public static class Time
    {
        public static float deltaTime { get; internal set; }
        public static float time { get; internal set; }
    }

    /// <summary>
    /// Only three keys exist in this stub, against Unity's full key list.
    /// </summary>
    public enum KeyCode { UpArrow, X, Z }

    /// <summary>Keys and buttons that the host holds down, and the axes it sets.</summary>
    public static class Input
    {
        static readonly HashSet<string> held = new HashSet<string>(), pressed = new HashSet<string>();
        static readonly Dictionary<string, float> axes = new Dictionary<string, float>();

        public static bool GetKey(KeyCode key) => held.Contains(key.ToString());
        public static bool GetKeyDown(KeyCode key) => pressed.Contains(key.ToString());
        /// <summary>
        /// Any name counts as a button here. Unity reads buttons and axes from its input settings
        /// and throws an ArgumentException for a name that is not set up, where this stub gives
        /// false or 0.
        /// </summary>
        public static bool GetButton(string buttonName) => held.Contains(buttonName);
        public static bool GetButtonDown(string buttonName) => pressed.Contains(buttonName);
        /// <summary>
        /// The axis reads back exactly the value the host set, without the smoothing Unity applies
        /// to keyboard axes.
        /// </summary>
        public static float GetAxis(string axisName) => axes.TryGetValue(axisName, out float v) ? v : 0f;

        /// <summary>Holds a KeyCode or a named button down; its "down" reads true through the next frame.</summary>
        public static void Press(object keyOrButton)
        {
            if (held.Add(keyOrButton.ToString()))
            {
                pressed.Add(keyOrButton.ToString());
            }
        }
        public static void Release(object keyOrButton) => held.Remove(keyOrButton.ToString());
        public static void SetAxis(string axisName, float value) => axes[axisName] = value;

        internal static void EndFrame() => pressed.Clear();
        internal static void Clear() { held.Clear(); pressed.Clear(); axes.Clear(); }
    }

    public static class Application
    {
        /// <summary>Set once the game has asked to quit.</summary>
        public static bool quitRequested { get; internal set; }

        /// <summary>
        /// Only raises the flag the host can read. Unity closes the running player, and ignores the
        /// call in the editor.
        /// </summary>
        public static void Quit() => quitRequested = true;
    }

    public class WaitForSeconds
    {
        internal readonly float seconds;

        public WaitForSeconds(float seconds) { this.seconds = seconds; }
    }

    public class WaitForEndOfFrame
    {
    }

    [AttributeUsage(AttributeTargets.Field)]
    public class SerializeField : Attribute
    {
    }
}

namespace UnityEngine.SceneManagement
{
    public struct Scene
    {
        public int buildIndex { get; internal set; }
    }

    /// <summary>Scenes are the builders the host registered; a load happens at the end of the frame.</summary>
    public static class SceneManager
    {
        public static int sceneCountInBuildSettings => Engine.scenes.Count;

        public static void LoadScene(int sceneBuildIndex) => Engine.LoadScene(sceneBuildIndex);
        public static Scene GetActiveScene() => new Scene { buildIndex = Engine.activeScene };
    }
}
