// Stand-in for the engine's core: the object registry, activation and callbacks found by name (private
// ones too), frames, coroutines and Invoke on game time, Destroy at the end of the frame, Instantiate
// (clones the hierarchy and its serialized fields, pointing references inside the original at the
// clone's counterparts), messages, and the log. The host drives it through PlayerLoop.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Reflection;

namespace UnityEngine
{
    internal static class Engine
    {
        static readonly List<GameObject> _objects = new List<GameObject>();
        static readonly List<Coroutine> _coroutines = new List<Coroutine>();
        static readonly List<Invocation> _invokes = new List<Invocation>();
        static readonly List<Object> _toDestroy = new List<Object>();
        static readonly List<Action> _contacts = new List<Action>();
        static readonly Dictionary<string, MethodInfo> _methods = new Dictionary<string, MethodInfo>();

        internal static float deltaTime;
        internal static double time;
        internal static int frameCount;
        internal static Vector3 pointer;
        internal static bool pointerDown;
        internal static readonly HashSet<KeyCode> keysDown = new HashSet<KeyCode>();
        internal static readonly List<string> guiLabels = new List<string>();
        internal static TextWriter log = Console.Out;

        internal static void Log(string message) { log.WriteLine(message); }

        // A new play session: every object of the last one is gone, without callbacks.
        internal static void Clear()
        {
            foreach (GameObject g in _objects)
            {
                g.destroyed = true;
                foreach (Component c in g.components) c.destroyed = true;
            }
            _objects.Clear();
            _coroutines.Clear();
            _invokes.Clear();
            _toDestroy.Clear();
            _contacts.Clear();
            deltaTime = 0f;
            time = 0;
            frameCount = 0;
            pointer = Vector3.zero;
            pointerDown = false;
            keysDown.Clear();
            guiLabels.Clear();
        }

        // ---------------------------------------------------------------- objects

        internal static void Register(GameObject g) { _objects.Add(g); }

        internal static List<GameObject> Objects() { return new List<GameObject>(_objects); }

        internal static void Attach(GameObject g, Component c)
        {
            c.owner = g;
            g.components.Add(c);
        }

        // The object and its descendants, parents first.
        internal static List<GameObject> Subtree(GameObject root)
        {
            List<GameObject> list = new List<GameObject>();
            addSubtree(root, list);
            return list;
        }

        static void addSubtree(GameObject g, List<GameObject> list)
        {
            list.Add(g);
            foreach (Transform child in g.transform.children.ToArray()) addSubtree(child.gameObject, list);
        }

        internal static Object[] FindObjectsOfType(Type type)
        {
            List<Component> found = new List<Component>();
            foreach (GameObject g in _objects)
            {
                if (!g.activeInHierarchy) continue;
                foreach (Component c in g.components)
                    if (!c.destroyed && type.IsInstanceOfType(c)) found.Add(c);
            }
            Object[] result = (Object[])Array.CreateInstance(type, found.Count);
            for (int i = 0; i < found.Count; i++) result[i] = found[i];
            return result;
        }

        // Applies a change to the hierarchy under root, then sends Awake/OnEnable to what became
        // active and OnDisable to what became inactive (stopping its coroutines).
        internal static void ChangeHierarchy(GameObject root, Action change)
        {
            List<GameObject> subtree = Subtree(root);
            List<bool> before = subtree.ConvertAll(g => g.activeInHierarchy);
            change();
            for (int i = 0; i < subtree.Count; i++)
            {
                GameObject g = subtree[i];
                bool now = g.activeInHierarchy;
                if (now == before[i]) continue;
                foreach (Component c in g.components.ToArray())
                {
                    MonoBehaviour script = c as MonoBehaviour;
                    if (script == null || script.destroyed || g.destroyed) continue;
                    if (now) Activate(g, script);
                    else if (script.awoken && script.enabled) Call(script, "OnDisable");
                }
                if (!now) _coroutines.RemoveAll(co => co.owner.owner == g);
            }
        }

        internal static void Activate(GameObject g, Component c)
        {
            MonoBehaviour script = c as MonoBehaviour;
            if (script == null) return;
            if (!script.awoken)
            {
                script.awoken = true;
                Call(script, "Awake");
            }
            if (!script.destroyed && !g.destroyed && script.enabled && g.activeInHierarchy) Call(script, "OnEnable");
        }

        internal static void SetParent(Transform t, Transform parent)
        {
            ChangeHierarchy(t.gameObject, () =>
            {
                Vector3 position = t.position;
                Quaternion rotation = t.rotation;
                if (t.parentTransform != null) t.parentTransform.children.Remove(t);
                t.parentTransform = parent;
                if (parent != null) parent.children.Add(t);
                t.position = position;
                t.rotation = rotation;
            });
        }

        // ---------------------------------------------------------------- callbacks and messages

        static MethodInfo findMethod(Type type, string name)
        {
            string key = type.FullName + ":" + name;
            MethodInfo method;
            if (_methods.TryGetValue(key, out method)) return method;
            for (Type t = type; t != null && method == null; t = t.BaseType)
            {
                foreach (MethodInfo m in t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                    if (m.Name == name && m.GetParameters().Length <= 1) { method = m; break; }
            }
            _methods[key] = method;
            return method;
        }

        // Calls a method by name; an exception is written to the log and the frame goes on.
        internal static object Call(MonoBehaviour script, string name, object arg = null)
        {
            MethodInfo method = findMethod(script.GetType(), name);
            if (method == null) return null;
            try
            {
                return method.Invoke(script, method.GetParameters().Length == 1 ? new[] { arg } : null);
            }
            catch (TargetInvocationException e)
            {
                LogException(e.InnerException);
                return null;
            }
        }

        static void LogException(Exception e)
        {
            string where = e.StackTrace == null ? "" : e.StackTrace.Split('\n')[0].Trim();
            Log(e.GetType().Name + ": " + e.Message + " " + where);
        }

        // Sent to every script on an active object, disabled ones too.
        internal static void SendMessage(GameObject g, string name, object arg)
        {
            if (!g.activeInHierarchy) return;
            foreach (Component c in g.components.ToArray())
            {
                MonoBehaviour script = c as MonoBehaviour;
                // A name that no script defines is passed over without a word. Unity's
                // SendMessage, with its default RequireReceiver option, logs an error when nothing
                // receives it.
                if (script != null && !script.destroyed) Call(script, name, arg);
            }
        }

        internal static void Broadcast(string name, object arg)
        {
            foreach (GameObject g in Objects()) SendMessage(g, name, arg);
        }

        static List<MonoBehaviour> runningScripts()
        {
            List<MonoBehaviour> list = new List<MonoBehaviour>();
            foreach (GameObject g in _objects)
            {
                if (!g.activeInHierarchy) continue;
                foreach (Component c in g.components)
                {
                    MonoBehaviour script = c as MonoBehaviour;
                    if (script != null && script.enabled && script.awoken && !script.destroyed) list.Add(script);
                }
            }
            return list;
        }

        static bool running(MonoBehaviour script)
        {
            return !script.destroyed && script.enabled && script.owner.activeInHierarchy;
        }

        internal static void SendToAll(string name, object arg)
        {
            foreach (MonoBehaviour script in runningScripts()) Call(script, name, arg);
        }

        // ---------------------------------------------------------------- frames

        internal static void RunFrame(float seconds)
        {
            frameCount++;
            deltaTime = seconds;
            time += seconds;

            List<MonoBehaviour> scripts = runningScripts();
            foreach (MonoBehaviour script in scripts)
            {
                if (script.started || !running(script)) continue;
                script.started = true;
                Call(script, "Start");
            }
            foreach (Action contact in _contacts.ToArray()) contact();
            _contacts.Clear();
            // Only Start and Update are called per script here. FixedUpdate and LateUpdate are
            // never called, while Unity calls both.
            foreach (MonoBehaviour script in scripts)
                if (script.started && running(script)) Call(script, "Update");

            foreach (Coroutine co in _coroutines.ToArray())
            {
                if (co.done || co.steppedFrame == frameCount || time < co.resumeAt) continue;
                if (co.waitingFor != null && !co.waitingFor.done) continue;
                step(co);
            }
            _coroutines.RemoveAll(co => co.done);

            foreach (Invocation invoke in _invokes.ToArray())
            {
                if (invoke.frame == frameCount || time < invoke.at) continue;
                _invokes.Remove(invoke);
                Call(invoke.owner, invoke.method);
            }

            guiLabels.Clear();
            // OnGUI runs once per frame here; Unity calls it once per GUI event, usually a layout
            // pass and a repaint pass each frame.
            foreach (MonoBehaviour script in runningScripts()) Call(script, "OnGUI");

            foreach (Object obj in _toDestroy.ToArray()) DestroyNow(obj);
            _toDestroy.Clear();

            pointerDown = false;
            keysDown.Clear();
        }

        internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator routine)
        {
            Coroutine co = new Coroutine();
            co.owner = owner;
            co.routine = routine;
            if (routine == null) { co.done = true; return co; }
            if (!owner.owner.activeInHierarchy)
            {
                Log("Coroutine couldn't be started because the game object '" + owner.name + "' is inactive!");
                co.done = true;
                return co;
            }
            _coroutines.Add(co);
            step(co);
            return co;
        }

        static void step(Coroutine co)
        {
            co.steppedFrame = frameCount;
            co.waitingFor = null;
            co.resumeAt = 0;
            try
            {
                if (!co.routine.MoveNext()) { co.done = true; return; }
            }
            catch (Exception e)
            {
                LogException(e);
                co.done = true;
                return;
            }
            object current = co.routine.Current;
            WaitForSeconds wait = current as WaitForSeconds;
            if (wait != null) co.resumeAt = time + wait.seconds - 1e-6;
            co.waitingFor = current as Coroutine;
        }

        class Invocation
        {
            internal MonoBehaviour owner;
            internal string method;
            internal double at;
            internal int frame;
        }

        internal static void Invoke(MonoBehaviour owner, string methodName, float delay)
        {
            Invocation invoke = new Invocation();
            invoke.owner = owner;
            invoke.method = methodName;
            invoke.at = time + delay - 1e-6;
            invoke.frame = frameCount;
            _invokes.Add(invoke);
        }

        // Physics contacts are delivered in the next frame, after its Start calls.
        internal static void AddContact(Action contact) { _contacts.Add(contact); }

        // ---------------------------------------------------------------- destroy

        internal static void DestroyAtEndOfFrame(Object obj)
        {
            if ((object)obj != null && !_toDestroy.Contains(obj)) _toDestroy.Add(obj);
        }

        internal static void DestroyNow(Object obj)
        {
            if ((object)obj == null || obj.destroyed) return;
            GameObject g = obj as GameObject;
            Component component = obj as Component;
            if (g != null)
            {
                List<GameObject> subtree = Subtree(g);
                foreach (GameObject each in subtree)
                    foreach (Component c in each.components.ToArray())
                        if (c is MonoBehaviour && ((MonoBehaviour)c).awoken && ((MonoBehaviour)c).enabled && each.activeInHierarchy) Call((MonoBehaviour)c, "OnDisable");
                foreach (GameObject each in subtree)
                    foreach (Component c in each.components.ToArray())
                        if (c is MonoBehaviour && ((MonoBehaviour)c).awoken) Call((MonoBehaviour)c, "OnDestroy");
                if (g.transform.parentTransform != null) g.transform.parentTransform.children.Remove(g.transform);
                foreach (GameObject each in subtree)
                {
                    each.destroyed = true;
                    foreach (Component c in each.components) c.destroyed = true;
                    _objects.Remove(each);
                    forget(each);
                }
            }
            else if (component != null && !(component is Transform))
            {
                MonoBehaviour script = component as MonoBehaviour;
                if (script != null && script.awoken)
                {
                    if (script.enabled && script.owner.activeInHierarchy) Call(script, "OnDisable");
                    Call(script, "OnDestroy");
                }
                component.destroyed = true;
                component.owner.components.Remove(component);
                _coroutines.RemoveAll(co => co.owner == component);
                _invokes.RemoveAll(co => co.owner == component);
            }
            else
            {
                obj.destroyed = true;
            }
        }

        static void forget(GameObject g)
        {
            _coroutines.RemoveAll(co => co.owner.owner == g);
            _invokes.RemoveAll(co => co.owner.owner == g);
        }

        // ---------------------------------------------------------------- instantiate

        internal static Object Clone(Object original, Vector3? position, Quaternion? rotation)
        {
            Component originalComponent = original as Component;
            GameObject source = originalComponent != null ? originalComponent.owner : (GameObject)original;
            Dictionary<Object, Object> map = new Dictionary<Object, Object>();
            GameObject copy = cloneTree(source, null, map);
            foreach (KeyValuePair<Object, Object> pair in map)
            {
                Component from = pair.Key as Component;
                if (from == null || from is Transform) continue;
                Component to = (Component)pair.Value;
                copyFields(from, to, from.GetType(), map);
                Behaviour behaviour = from as Behaviour;
                if (behaviour != null) ((Behaviour)to).enabledFlag = behaviour.enabledFlag;
            }
            copy.name = source.name + "(Clone)";
            copy.transform.localPosition = position ?? source.transform.position;
            copy.transform.localRotation = rotation ?? source.transform.rotation;
            ChangeHierarchy(copy, () =>
            {
                foreach (KeyValuePair<Object, Object> pair in map)
                    if (pair.Key is GameObject) ((GameObject)pair.Value).activeSelfFlag = ((GameObject)pair.Key).activeSelfFlag;
            });
            return map[original];
        }

        static GameObject cloneTree(GameObject source, Transform parent, Dictionary<Object, Object> map)
        {
            GameObject copy = new GameObject(source.name, false);
            copy.layer = source.layer;
            copy.tag = source.tag;
            map[source] = copy;
            map[source.transform] = copy.transform;
            copy.transform.localPosition = source.transform.localPosition;
            copy.transform.localRotation = source.transform.localRotation;
            if (parent != null)
            {
                copy.transform.parentTransform = parent;
                parent.children.Add(copy.transform);
            }
            foreach (Component c in source.components)
            {
                if (c is Transform || c.destroyed) continue;
                Component cc = (Component)Activator.CreateInstance(c.GetType(), true);
                Attach(copy, cc);
                map[c] = cc;
            }
            foreach (Transform child in source.transform.children) cloneTree(child.gameObject, copy.transform, map);
            return copy;
        }

        // The engine copies serialized fields: the game's public (or [SerializeField]) ones, and all
        // of a stand-in's own, never [NonSerialized] ones.
        static void copyFields(object from, object to, Type type, Dictionary<Object, Object> map)
        {
            for (Type t = type; t != null && t != typeof(object); t = t.BaseType)
            {
                bool own = t.Assembly == typeof(Engine).Assembly;
                foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    if (f.IsDefined(typeof(NonSerializedAttribute), false) || f.IsInitOnly && !own) continue;
                    // Private fields of game types are skipped even when marked [SerializeField];
                    // Unity copies those into the clone.
                    if (!own && !f.IsPublic) continue;
                    f.SetValue(to, cloneValue(f.GetValue(from), map));
                }
            }
        }

        static object cloneValue(object value, Dictionary<Object, Object> map)
        {
            if (value == null) return null;
            Object obj = value as Object;
            if (obj != null)
            {
                Object counterpart;
                return map.TryGetValue(obj, out counterpart) ? counterpart : obj;
            }
            Type type = value.GetType();
            if (type.IsArray)
            {
                Array source = (Array)value;
                Array copy = Array.CreateInstance(type.GetElementType(), source.Length);
                for (int i = 0; i < source.Length; i++) copy.SetValue(cloneValue(source.GetValue(i), map), i);
                return copy;
            }
            if (type.IsGenericType && type.GetGenericTypeDefinition() == typeof(List<>))
            {
                IList copy = (IList)Activator.CreateInstance(type);
                foreach (object item in (IList)value) copy.Add(cloneValue(item, map));
                return copy;
            }
            if (type.IsClass && type.IsDefined(typeof(SerializableAttribute), false) && type.Assembly != typeof(object).Assembly)
            {
                object copy = Activator.CreateInstance(type, true);
                copyFields(value, copy, type, map);
                return copy;
            }
            // Any other object, such as a Dictionary or a class without [Serializable], comes back
            // as the same reference, so the clone shares it. Unity does not serialize such fields,
            // and its clone keeps the value of its own field initializer.
            return value;
        }
    }
}
