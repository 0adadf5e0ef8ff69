// Stand-in for the Unity engine: objects, components, transforms, 2D triggers and the frame loop.
// Nothing is rendered; Engine is the host's side (scene builders, frames, app pause).
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public class Object
    {
        public string name;
        internal bool destroyed;
        static int count;
        internal readonly int id = ++count;
        internal Object copy() => (Object)MemberwiseClone();

        // As in Unity, a destroyed object compares equal to null.
        public static bool operator ==(Object a, Object b) => ReferenceEquals(alive(a), alive(b));
        public static bool operator !=(Object a, Object b) => !(a == b);
        static Object alive(Object o) => o is null || o.destroyed ? null : o;

        public static T Instantiate<T>(T original) where T : Object => Engine.clone(original, null);
        public static T Instantiate<T>(T original, Transform parent) where T : Object => Engine.clone(original, parent);

        public static void Destroy(Object obj, float t = 0f)
        {
            if (obj is not null) Engine.destroys.Add((obj, Time.time + t));
        }

        public override string ToString() => name;
    }

    public class GameObject : Object
    {
        public string tag = "Untagged";
        public Transform transform;
        internal List<Component> components = new List<Component>();
        public bool activeSelf = true;

        public GameObject(string name = "GameObject")
        {
            this.name = name;
            transform = new RectTransform { gameObject = this };
            components.Add(transform);
            Engine.roots.Add(this);
        }

        public bool activeInHierarchy => activeSelf && (transform.parent == null || transform.parent.gameObject.activeInHierarchy);
        public void SetActive(bool value) => activeSelf = value;
        public T GetComponent<T>() where T : class => components.OfType<T>().FirstOrDefault();

        public T GetComponentInParent<T>() where T : class
        {
            for (Transform t = transform; t != null; t = t.parent)
            {
                T c = t.gameObject.GetComponent<T>();
                if (c != null) return c;
            }
            return null;
        }

        // Unity's serializer gives an unset public array an empty one; scripts added while a scene is built wake once it is done.
        public T AddComponent<T>() where T : Component, new()
        {
            T c = new T { gameObject = this };
            foreach (FieldInfo f in typeof(T).GetFields())
                if (f.FieldType.IsArray && f.GetValue(c) == null) f.SetValue(c, Array.CreateInstance(f.FieldType.GetElementType(), 0));
            components.Add(c);
            if (!Engine.building && c is MonoBehaviour m) Engine.awake(m);
            return c;
        }

        // The first active object in the scene with that name.
        public static GameObject Find(string name) => Engine.active().FirstOrDefault(g => g.name == name);

        /// <summary>
        /// Unity's SendMessage returns nothing and logs an error when no script has the method;
        /// this stub returns false and prints nothing.
        /// </summary>
        public bool SendMessage(string methodName, params object[] args) => Engine.send(this, methodName, args);
    }

    public class Component : Object
    {
        public GameObject gameObject;
        public Transform transform => gameObject.transform;
        public T GetComponent<T>() where T : class => gameObject.GetComponent<T>();
    }

    public class Behaviour : Component
    {
        public bool enabled = true;
    }

    public class MonoBehaviour : Behaviour
    {
        internal bool awoken, started;

        public void Invoke(string methodName, float time) => Engine.invokes.Add((this, methodName, Time.time + time));

        // Runs to the first yield now; each yield (WaitForEndOfFrame or another) resumes at the end of a frame.
        public void StartCoroutine(IEnumerator routine)
        {
            if (routine.MoveNext()) Engine.coroutines.Add(routine);
        }
    }

    public class WaitForEndOfFrame { }

    public class Transform : Component
    {
        public Vector3 localPosition;
        public Quaternion localRotation = Quaternion.identity;
        public Vector3 localScale = Vector3.one;
        Transform parentField;
        internal List<Transform> children = new List<Transform>();

        public int childCount => children.Count;
        public Transform GetChild(int index) => children[index];
        public Transform Find(string name) => children.FirstOrDefault(c => c.gameObject.name == name);

        public Vector3 TransformPoint(Vector3 p)
        {
            Vector3 v = localPosition + localRotation * Vector3.Scale(localScale, p);
            return parentField == null ? v : parentField.TransformPoint(v);
        }

        public Vector3 InverseTransformPoint(Vector3 p)
        {
            if (parentField != null) p = parentField.InverseTransformPoint(p);
            Vector3 v = Quaternion.Inverse(localRotation) * (p - localPosition);
            return new Vector3(v.x / localScale.x, v.y / localScale.y, v.z / localScale.z);
        }

        public Vector3 position
        {
            get => parentField == null ? localPosition : parentField.TransformPoint(localPosition);
            set => localPosition = parentField == null ? value : parentField.InverseTransformPoint(value);
        }

        public Quaternion rotation
        {
            get => parentField == null ? localRotation : parentField.rotation * localRotation;
            set => localRotation = parentField == null ? value : Quaternion.Inverse(parentField.rotation) * value;
        }

        public Vector3 lossyScale => parentField == null ? localScale : Vector3.Scale(parentField.lossyScale, localScale);

        // Setting the parent keeps the world position, rotation and scale, as Unity does.
        public Transform parent
        {
            get => parentField;
            set => SetParent(value, true);
        }

        public void SetParent(Transform p, bool worldPositionStays)
        {
            Vector3 pos = position, scale = lossyScale;
            Quaternion rot = rotation;
            if (parentField != null) parentField.children.Remove(this);
            else Engine.roots.Remove(gameObject);
            parentField = p;
            if (p != null) p.children.Add(this);
            else Engine.roots.Add(gameObject);
            if (!worldPositionStays) return;
            position = pos;
            rotation = rot;
            Vector3 ps = p == null ? Vector3.one : p.lossyScale;
            localScale = new Vector3(scale.x / ps.x, scale.y / ps.y, scale.z / ps.z);
        }

        // Moves along the object's own axes, in world units.
        public void Translate(Vector3 translation) => position += rotation * translation;

        /// <summary>
        /// A root object keeps its place here, while Unity reorders it among the scene's roots.
        /// </summary>
        public void SetSiblingIndex(int index)
        {
            if (parentField == null) return;
            parentField.children.Remove(this);
            parentField.children.Insert(index, this);
        }
    }

    public class RectTransform : Transform { }

    // A box trigger; its size is scaled with the object. Rotation is not taken into account.
    public class Collider2D : Behaviour
    {
        /// <summary>
        /// Unity's Collider2D has no size of its own; BoxCollider2D carries it.
        /// </summary>
        public Vector2 size = new Vector2(1f, 1f);
    }

    // No clips run: the state and parameters are only remembered.
    public class Animator : Behaviour
    {
        public string state = "";
        public Dictionary<string, object> parameters = new Dictionary<string, object>();
        public void SetInteger(string name, int value) => parameters[name] = value;
        public void SetBool(string name, bool value) => parameters[name] = value;
        /// <summary>
        /// The layer and time are ignored; only the state name is kept.
        /// </summary>
        public void Play(string stateName, int layer, float normalizedTime) => state = stateName;
    }

    public class AudioSource : Behaviour
    {
        public int plays;
        /// <summary>
        /// No sound plays; each call only adds one to the count.
        /// </summary>
        public void Play() => plays++;
    }

    public class Camera : Behaviour
    {
        /// <summary>
        /// A fixed camera with no object; Unity's Camera.main looks up the camera tagged
        /// MainCamera.
        /// </summary>
        public static Camera main = new Camera();
        public float orthographicSize = 6.4f;

        public Vector3 ScreenToWorldPoint(Vector3 p)
        {
            // The camera is taken to sit at the origin, where Unity would add its position, and z
            // is passed through; the screen's centre maps to 0, 0.
            float unit = 2 * orthographicSize / Screen.height;
            return new Vector3((p.x - Screen.width / 2f) * unit, (p.y - Screen.height / 2f) * unit, p.z);
        }
    }

    // The host's side of the engine: scene builders, the frame loop and the app going to the background.
    public static class Engine
    {
        public static Dictionary<string, Action> scenes = new Dictionary<string, Action>();
        internal static List<GameObject> roots = new List<GameObject>();
        internal static List<(Object obj, float time)> destroys = new List<(Object, float)>();
        internal static List<(MonoBehaviour target, string method, float time)> invokes = new List<(MonoBehaviour, string, float)>();
        internal static List<IEnumerator> coroutines = new List<IEnumerator>();
        internal static List<Action> endOfFrame = new List<Action>();
        internal static bool building;
        internal static string nextScene;
        static HashSet<(Collider2D, Collider2D)> touching = new HashSet<(Collider2D, Collider2D)>();
        static Dictionary<(Type, string), MethodInfo> methods = new Dictionary<(Type, string), MethodInfo>();

        public static string sceneName { get; private set; }
        public static IReadOnlyList<GameObject> sceneRoots => roots;

        // Ends the running scene and builds the named one; its scripts wake and start once it is whole.
        public static void loadScene(string name)
        {
            foreach (GameObject g in roots.ToList()) kill(g);
            roots.Clear();
            invokes.Clear();
            coroutines.Clear();
            touching.Clear();
            sceneName = name;
            building = true;
            try { scenes[name](); }
            finally { building = false; }
            start(behaviours());
        }

        // A prefab: built by the scene but kept out of it, as an asset is.
        public static GameObject prefab(GameObject g)
        {
            roots.Remove(g);
            return g;
        }

        public static void frame()
        {
            List<MonoBehaviour> all = behaviours();
            start(all);
            triggers();
            foreach (MonoBehaviour m in all)
                if (!m.destroyed && m.enabled && m.gameObject.activeInHierarchy) call(m, "Update");
            Time.time += Time.deltaTime;
            foreach (var inv in invokes.Where(i => i.time <= Time.time + 1e-4f).ToList())
            {
                invokes.Remove(inv);
                if (!inv.target.destroyed) call(inv.target, inv.method);
            }
            foreach (IEnumerator c in coroutines.ToList())
                if (!c.MoveNext()) coroutines.Remove(c);
            foreach (Action a in endOfFrame.ToList())
            {
                endOfFrame.Remove(a);
                a();
            }
            foreach (var d in destroys.Where(d => d.time <= Time.time + 1e-4f).ToList())
            {
                destroys.Remove(d);
                kill(d.obj);
            }
            Input.down = Input.up = false;
            if (nextScene != null)
            {
                string name = nextScene;
                nextScene = null;
                loadScene(name);
                // The new scene runs its first frame before it is seen.
                frame();
            }
        }

        public static void applicationPause(bool paused)
        {
            foreach (GameObject g in active()) send(g, "OnApplicationPause", paused);
        }

        // The active objects of the scene, parents before children.
        public static List<GameObject> active()
        {
            List<GameObject> list = new List<GameObject>();
            void walk(Transform t)
            {
                if (t.destroyed || !t.gameObject.activeSelf) return;
                list.Add(t.gameObject);
                foreach (Transform c in t.children.ToList()) walk(c);
            }
            foreach (GameObject g in roots.ToList()) walk(g.transform);
            return list;
        }

        static void start(List<MonoBehaviour> all)
        {
            foreach (MonoBehaviour m in all) awake(m);
            foreach (MonoBehaviour m in all)
                if (!m.started && !m.destroyed)
                {
                    m.started = true;
                    call(m, "Start");
                }
        }

        static List<MonoBehaviour> behaviours() => active().SelectMany(g => g.components.OfType<MonoBehaviour>()).ToList();

        internal static void awake(MonoBehaviour m)
        {
            if (m.awoken || !m.gameObject.activeInHierarchy || !inScene(m.gameObject)) return;
            m.awoken = true;
            call(m, "Awake");
        }

        static bool inScene(GameObject g)
        {
            Transform t = g.transform;
            while (t.parent != null) t = t.parent;
            return roots.Contains(t.gameObject);
        }

        // Calls the method, public or private, on every script of the object; false when none has it.
        public static bool send(GameObject g, string method, params object[] args)
        {
            bool found = false;
            foreach (MonoBehaviour m in g.components.OfType<MonoBehaviour>().ToList())
                found |= call(m, method, args);
            return found;
        }

        static bool call(MonoBehaviour m, string method, params object[] args)
        {
            Type type = m.GetType();
            if (!methods.TryGetValue((type, method), out MethodInfo info))
            {
                info = type.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic)
                    .FirstOrDefault(mi => mi.Name == method && mi.GetParameters().Length == args.Length);
                methods[(type, method)] = info;
            }
            if (info == null) return false;
            // A message method that returns IEnumerator only builds its routine here, so none of
            // its body runs; Unity runs such a Start as a coroutine.
            try { info.Invoke(m, args); }
            catch (TargetInvocationException e) { Debug.Log(e.InnerException); }
            return true;
        }

        static void triggers()
        {
            // Any two enabled colliders of active objects can meet here; Unity also needs one of
            // them marked as a trigger and a Rigidbody2D on one of them.
            List<Collider2D> colliders = active().SelectMany(g => g.components.OfType<Collider2D>()).Where(c => c.enabled).ToList();
            // Each box once a frame: its centre and its size in world units.
            List<(Vector3 at, Vector3 size)> boxes = colliders.Select(c => (c.transform.position, Vector3.Scale(c.size, c.transform.lossyScale))).ToList();
            bool overlap(int i, int j) =>
                Math.Abs(boxes[i].at.x - boxes[j].at.x) * 2 < Math.Abs(boxes[i].size.x) + Math.Abs(boxes[j].size.x)
                && Math.Abs(boxes[i].at.y - boxes[j].at.y) * 2 < Math.Abs(boxes[i].size.y) + Math.Abs(boxes[j].size.y);
            HashSet<(Collider2D, Collider2D)> now = new HashSet<(Collider2D, Collider2D)>();
            for (int i = 0; i < colliders.Count; i++)
                for (int j = i + 1; j < colliders.Count; j++)
                    if (overlap(i, j))
                        now.Add(colliders[i].id < colliders[j].id ? (colliders[i], colliders[j]) : (colliders[j], colliders[i]));
            // Only entering is reported; Unity also sends OnTriggerStay2D and OnTriggerExit2D.
            foreach (var (a, b) in now.Where(p => !touching.Contains(p)).ToList())
            {
                if (a.destroyed || b.destroyed) continue;
                send(a.gameObject, "OnTriggerEnter2D", b);
                send(b.gameObject, "OnTriggerEnter2D", a);
            }
            touching = now;
        }

        static void kill(Object obj)
        {
            if (obj.destroyed) return;
            obj.destroyed = true;
            if (obj is Component c)
            {
                c.gameObject.components.Remove(c);
                return;
            }
            if (obj is not GameObject g) return;
            // Destroyed scripts get no OnDisable or OnDestroy here, unlike Unity.
            foreach (Component comp in g.components) comp.destroyed = true;
            foreach (Transform child in g.transform.children.ToList()) kill(child.gameObject);
            if (g.transform.parent != null) g.transform.parent.children.Remove(g.transform);
            else roots.Remove(g);
        }

        // Copies the whole hierarchy with its components; references inside the original point at the copies.
        internal static T clone<T>(T original, Transform parent) where T : Object
        {
            GameObject source = original as GameObject ?? ((Component)(object)original).gameObject;
            Dictionary<Object, Object> map = new Dictionary<Object, Object>();
            GameObject copy(GameObject g, Transform p)
            {
                GameObject n = new GameObject(g.name) { tag = g.tag, activeSelf = g.activeSelf };
                map[g] = n;
                map[g.transform] = n.transform;
                n.transform.localPosition = g.transform.localPosition;
                n.transform.localRotation = g.transform.localRotation;
                n.transform.localScale = g.transform.localScale;
                if (p != null) n.transform.SetParent(p, false);
                foreach (Component c in g.components.Where(c => c is not Transform))
                {
                    Component k = (Component)c.copy();
                    k.gameObject = n;
                    if (k is MonoBehaviour m) m.awoken = m.started = false;
                    if (k is Animator a) a.parameters = new Dictionary<string, object>(a.parameters);
                    n.components.Add(k);
                    map[c] = k;
                }
                foreach (Transform child in g.transform.children.ToList()) copy(child.gameObject, n.transform);
                return n;
            }
            GameObject clone = copy(source, parent);
            foreach (Component k in map.Values.OfType<Component>().Where(k => k is not Transform))
                for (Type t = k.GetType(); t != typeof(Component); t = t.BaseType)
                    foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                        if (f.GetValue(k) is Object o && map.TryGetValue(o, out Object mapped)) f.SetValue(k, mapped);
            foreach (GameObject g in map.Values.OfType<GameObject>())
                foreach (MonoBehaviour m in g.components.OfType<MonoBehaviour>().ToList()) awake(m);
            return original is GameObject ? (T)(Object)clone : (T)map[original];
        }
    }
}
