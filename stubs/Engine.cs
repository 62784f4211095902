// Stand-in for the Unity engine's object model and life cycle (no engine here): plain state, the frame loop and scene driven by the host through Engine.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Reflection;
using System.Runtime.CompilerServices;
using System.Runtime.ExceptionServices;

namespace UnityEngine;

public class Object
{
    internal bool destroyed;
    string _name = "";
    public virtual string name { get => _name; set => _name = value; }

    public static bool operator ==(Object a, Object b)
    {
        bool an = (object)a == null || a.destroyed, bn = (object)b == null || b.destroyed;
        return an || bn ? an && bn : ReferenceEquals(a, b);
    }
    public static bool operator !=(Object a, Object b) => !(a == b);
    public static implicit operator bool(Object o) => (object)o != null && !o.destroyed;
    public override bool Equals(object o) => ReferenceEquals(this, o);
    public override int GetHashCode() => RuntimeHelpers.GetHashCode(this);

    public static T Instantiate<T>(T original) where T : Object => Instantiate(original, null);

    public static T Instantiate<T>(T original, Transform parent) where T : Object
    {
        var src = original as GameObject ?? (original as Component).gameObject;
        var map = new Dictionary<object, object>();
        var root = Engine.Clone(src, map);
        root.name = src.name + "(Clone)";
        foreach (var pair in map.ToArray())
            if (pair.Key is Component from && !(from is Transform)) Engine.CopyFields(from, pair.Value, map);
        if (parent != null) root.transform.SetParent(parent, false);
        else { root.transform.position = src.transform.position; root.transform.rotation = src.transform.rotation; }
        if (!Engine.loading) Engine.Activate(root);
        return (T)map[original];
    }

    public static void Destroy(Object obj, float t = 0f)
    {
        if ((object)obj != null) Engine.pending.Add((obj, Time.t + t));
    }

    public static T FindObjectOfType<T>() where T : Object
    {
        foreach (var g in Engine.Scene())
            if (g.activeInHierarchy)
                foreach (var c in g.comps)
                    if (c is T found) return found;
        return null;
    }
}

public class GameObject : Object
{
    internal readonly List<Component> comps = new List<Component>();
    internal bool active = true, asset;
    public Transform transform { get; }
    public string tag { get; set; } = "Untagged";
    public GameObject gameObject => this;

    public GameObject(string name, params Type[] components)
    {
        this.name = name;
        transform = components.Contains(typeof(RectTransform)) ? new RectTransform() : new Transform();
        transform.gameObject = this;
        comps.Add(transform);
        Engine.roots.Add(this);
        foreach (var t in components) if (!typeof(Transform).IsAssignableFrom(t)) AddComponent(t);
    }

    public bool activeSelf => active;
    public bool activeInHierarchy => active && !asset && !destroyed && (transform.parent == null || transform.parent.gameObject.activeInHierarchy);

    public void SetActive(bool value)
    {
        if (active == value) return;
        bool was = activeInHierarchy;
        active = value;
        if (value && !Engine.loading) Engine.Activate(this);
        else if (!value && was) Engine.Deactivate(this);
    }

    public T AddComponent<T>() where T : Component => (T)AddComponent(typeof(T));
    public Component AddComponent(Type type)
    {
        foreach (RequireComponent r in type.GetCustomAttributes(typeof(RequireComponent), true))
            if (GetComponent(r.type) == null) AddComponent(r.type);
        var c = (Component)Activator.CreateInstance(type, true);
        c.gameObject = this;
        comps.Add(c);
        if (!Engine.loading && c is Behaviour b && activeInHierarchy) Engine.Wake(b);
        return c;
    }

    public T GetComponent<T>() => comps.OfType<T>().FirstOrDefault();
    public Component GetComponent(Type type) => comps.FirstOrDefault(type.IsInstanceOfType);
    public T GetComponentInChildren<T>(bool includeInactive = false) => GetComponentsInChildren<T>(includeInactive).FirstOrDefault();
    public T[] GetComponentsInChildren<T>(bool includeInactive = false) =>
        Engine.Tree(this, includeInactive).SelectMany(g => g.comps.OfType<T>()).ToArray();

    public void SendMessage(string methodName, object value = null)
    {
        if (destroyed) return;
        // Finds no receiver silently, unlike Unity, whose default SendMessage logs an error when
        // no component has a method of that name.
        foreach (var c in comps.ToArray()) if (!c.destroyed) Engine.Send(c, methodName, value);
    }

}

public class Component : Object
{
    public GameObject gameObject { get; internal set; }
    public Transform transform => gameObject.transform;
    public override string name { get => gameObject.name; set => gameObject.name = value; }
    public string tag => gameObject.tag;
    public T GetComponent<T>() => gameObject.GetComponent<T>();
    public T GetComponentInChildren<T>(bool includeInactive = false) => gameObject.GetComponentInChildren<T>(includeInactive);
    public T[] GetComponentsInChildren<T>(bool includeInactive = false) => gameObject.GetComponentsInChildren<T>(includeInactive);
    /// <summary>
    /// Compares the strings only, unlike Unity, which logs an error when the tag is not defined in
    /// the project.
    /// </summary>
    public bool CompareTag(string t) => gameObject.tag == t;
}

public class Behaviour : Component
{
    internal bool awoken, on, started;
    bool _enabled = true;
    public bool enabled
    {
        get => _enabled;
        set
        {
            if (_enabled == value) return;
            _enabled = value;
            if (!awoken || destroyed || !gameObject.activeInHierarchy) return;
            if (value) Engine.Wake(this); else Engine.Sleep(this);
        }
    }
}

public sealed class Coroutine
{
    internal MonoBehaviour owner;
    internal readonly Stack<IEnumerator> stack = new Stack<IEnumerator>();
    internal double due;
    internal int frame;
    internal bool done;
}

public class WaitForSeconds
{
    internal float seconds;
    public WaitForSeconds(float seconds) { this.seconds = seconds; }
}

public class MonoBehaviour : Behaviour
{
    public Coroutine StartCoroutine(IEnumerator routine)
    {
        if (!gameObject.activeInHierarchy)
        {
            Debug.LogError($"No coroutine can start on {name}: it is inactive");
            return null;
        }
        var c = new Coroutine { owner = this };
        c.stack.Push(routine);
        Engine.coroutines.Add(c);
        Engine.Step(c);
        return c;
    }

    public void StopAllCoroutines()
    {
        foreach (var c in Engine.coroutines) if (c.owner == (object)this) c.done = true;
    }

    public void Invoke(string methodName, float time) => Engine.invokes.Add((this, methodName, Time.t + time));
}

public class ScriptableObject : Object
{
    public static T CreateInstance<T>() where T : ScriptableObject => (T)CreateInstance(typeof(T));
    /// <summary>
    /// Only constructs the object and calls neither Awake nor OnEnable, unlike Unity, which runs
    /// both on a new ScriptableObject.
    /// </summary>
    public static ScriptableObject CreateInstance(Type type) => (ScriptableObject)Activator.CreateInstance(type, true);
}

public class Transform : Component
{
    Transform _parent;
    internal readonly List<Transform> children = new List<Transform>();
    public Vector3 localPosition, localScale = Vector3.one;
    public Quaternion localRotation = Quaternion.identity;

    public Transform parent => _parent;
    public int childCount => children.Count;
    public Transform GetChild(int index) => children[index];

    public void SetParent(Transform p) => SetParent(p, true);
    public void SetParent(Transform p, bool worldPositionStays)
    {
        if (p == (object)_parent) return;
        Vector3 pos = position, scale = lossyScale;
        Quaternion rot = rotation;
        bool was = gameObject.activeInHierarchy;
        Attach(p);
        if (worldPositionStays)
        {
            position = pos;
            rotation = rot;
            localScale = p == null ? scale : Div(scale, p.lossyScale);
        }
        bool now = gameObject.activeInHierarchy;
        if (now && !was && !Engine.loading) Engine.Activate(gameObject);
        else if (was && !now) Engine.Deactivate(gameObject);
    }

    internal void Attach(Transform p)
    {
        if (_parent != null) _parent.children.Remove(this); else Engine.roots.Remove(gameObject);
        _parent = p;
        if (p != null) p.children.Add(this); else if (!gameObject.asset && !destroyed) Engine.roots.Add(gameObject);
    }

    public Vector3 position
    {
        get => _parent == null ? localPosition : _parent.TransformPoint(localPosition);
        set => localPosition = _parent == null ? value : _parent.InverseTransformPoint(value);
    }
    public Quaternion rotation
    {
        get => _parent == null ? localRotation : _parent.rotation * localRotation;
        set => localRotation = _parent == null ? value : Quaternion.Inverse(_parent.rotation) * value;
    }
    public Vector3 lossyScale => _parent == null ? localScale : Vector3.Scale(_parent.lossyScale, localScale);

    Vector3 TransformPoint(Vector3 p)
    {
        for (var t = this; t != null; t = t._parent) p = t.localPosition + t.localRotation * Vector3.Scale(t.localScale, p);
        return p;
    }
    Vector3 InverseTransformPoint(Vector3 p)
    {
        if (_parent != null) p = _parent.InverseTransformPoint(p);
        return Div(Quaternion.Inverse(localRotation) * (p - localPosition), localScale);
    }
    static Vector3 Div(Vector3 a, Vector3 b) => new Vector3(b.x == 0 ? a.x : a.x / b.x, b.y == 0 ? a.y : a.y / b.y, b.z == 0 ? a.z : a.z / b.z);

    public void Translate(Vector3 translation) => position += rotation * translation;
    public void Translate(float x, float y, float z) => Translate(new Vector3(x, y, z));
    public void Rotate(Vector3 eulers) => localRotation = localRotation * Quaternion.Euler(eulers);
}

public class RectTransform : Transform
{
    public Vector2 sizeDelta, anchoredPosition, offsetMin, offsetMax;
}

// The host side: builds the scene, runs frames and delivers what the device and the player would.
public static class Engine
{
    public static Action<string> Output = Console.WriteLine;
    public static Action BuildScene;
    internal static readonly List<GameObject> roots = new List<GameObject>();
    internal static readonly List<(Object obj, double due)> pending = new List<(Object, double)>();
    internal static readonly List<Coroutine> coroutines = new List<Coroutine>();
    internal static readonly List<(MonoBehaviour target, string method, double due)> invokes = new List<(MonoBehaviour, string, double)>();
    internal static bool loading, reload;
    const double Dt = 1.0 / 60;

    public static IReadOnlyList<GameObject> Roots => roots.ToArray();

    public static void LoadScene()
    {
        foreach (var g in roots.ToArray()) Kill(g);
        loading = true;
        try { BuildScene?.Invoke(); }
        finally { loading = false; }
        foreach (var g in roots.ToArray()) Activate(g);
    }

    public static void Frame()
    {
        // Every frame advances a fixed 1/60 second times timeScale, unlike Unity, where deltaTime
        // and time follow the measured frame time, so Run(1) always moves time.time by exactly one
        // scaled second.
        Time.deltaTime = (float)(Dt * Time.timeScale);
        Time.t += Dt * Time.timeScale;
        Time.frameCount++;
        UnityMainThreadDispatcher.Drain();
        var all = Behaviours().ToArray();
        foreach (var b in all)
            if (!b.started && Live(b))
            {
                b.started = true;
                Call(b, "Start");
            }
        foreach (var b in all) if (b.started && Live(b)) Call(b, "Update");
        foreach (var c in coroutines.ToArray())
            if (!c.done && !(c.owner && c.owner.gameObject.activeInHierarchy)) c.done = true;
            else if (!c.done && c.frame < Time.frameCount && Time.t >= c.due - 1e-6) Step(c);
        coroutines.RemoveAll(c => c.done);
        foreach (var i in invokes.ToArray())
            if (Time.t >= i.due - 1e-6)
            {
                invokes.Remove(i);
                if (i.target) Call(i.target, i.method);
            }
        Input.touched = false;
        for (var due = Due(); due.Length > 0; due = Due())
            foreach (var p in due) { pending.Remove(p); Kill(p.obj); }
        if (reload) { reload = false; LoadScene(); }
    }

    public static void Run(float seconds)
    {
        for (int i = (int)Math.Round(seconds * 60); i > 0; i--) Frame();
    }

    public static void Touch() => Input.touched = true;

    public static void Press(GameObject go)
    {
        foreach (var h in go.comps.OfType<EventSystems.IPointerDownHandler>().ToArray()) h.OnPointerDown(new EventSystems.PointerEventData());
        foreach (var h in go.comps.OfType<EventSystems.IPointerUpHandler>().ToArray()) h.OnPointerUp(new EventSystems.PointerEventData());
        var b = go.GetComponent<UI.Button>();
        if (b && b.interactable && b.enabled && go.activeInHierarchy) b.onClick.Invoke();
    }

    public static void Hit(GameObject ball, GameObject other)
    {
        Collider bc = ball.GetComponent<Collider>(), oc = other.GetComponent<Collider>();
        foreach (var (g, c) in new[] { (ball, oc), (other, bc) })
            foreach (var m in g.comps.OfType<MonoBehaviour>().ToArray())
                if (m && m.gameObject.activeInHierarchy) Send(m, "OnTriggerEnter", c);
    }

    public static void Asset(GameObject go)
    {
        if (go.activeInHierarchy) Deactivate(go);
        foreach (var g in Tree(go, true)) g.asset = true;
        go.transform.Attach(null);
    }

    static (Object obj, double due)[] Due() => pending.Where(p => Time.t >= p.due - 1e-6).ToArray();
    static bool Live(Behaviour b) => !b.destroyed && b.awoken && b.enabled && b.gameObject.activeInHierarchy;

    internal static IEnumerable<GameObject> Tree(GameObject g, bool inactive)
    {
        if (!inactive && !g.activeInHierarchy) yield break;
        yield return g;
        foreach (var c in g.transform.children.ToArray())
            foreach (var d in Tree(c.gameObject, inactive)) yield return d;
    }

    internal static IEnumerable<GameObject> Scene() => roots.ToArray().SelectMany(r => Tree(r, true));
    static IEnumerable<Behaviour> Behaviours() => Scene().SelectMany(g => g.comps.OfType<Behaviour>());

    // Awake (once) then OnEnable for each component, parent before children.
    internal static void Activate(GameObject g)
    {
        if (!g.activeInHierarchy) return;
        foreach (var c in g.comps.ToArray()) if (c is Behaviour b && !b.destroyed && g.activeInHierarchy) Wake(b);
        foreach (var t in g.transform.children.ToArray()) Activate(t.gameObject);
    }

    internal static void Wake(Behaviour b)
    {
        if (!b.awoken) { b.awoken = true; Call(b, "Awake"); }
        if (b.enabled && !b.on && !b.destroyed && b.gameObject.activeInHierarchy) { b.on = true; Call(b, "OnEnable"); }
    }

    internal static void Sleep(Behaviour b)
    {
        if (b.on) { b.on = false; Call(b, "OnDisable"); }
    }

    internal static void Deactivate(GameObject g)
    {
        foreach (var c in g.comps.ToArray())
        {
            if (c is MonoBehaviour m) m.StopAllCoroutines();
            if (c is Behaviour b) Sleep(b);
        }
        foreach (var t in g.transform.children.ToArray()) Deactivate(t.gameObject);
    }

    static void Kill(Object o)
    {
        if (o.destroyed) return;
        if (o is GameObject g)
        {
            if (g.activeInHierarchy) Deactivate(g);
            var tree = Tree(g, true).ToArray();
            foreach (var x in tree)
                foreach (var c in x.comps.ToArray())
                    if (c is Behaviour b && b.awoken && !b.destroyed) Call(b, "OnDestroy");
            g.transform.Attach(null);
            roots.Remove(g);
            foreach (var x in tree) { x.destroyed = true; foreach (var c in x.comps) c.destroyed = true; }
        }
        else if (o is Component c)
        {
            // Silently keeps the Transform, unlike Unity, which logs an error saying a Transform
            // cannot be destroyed and the GameObject should be destroyed instead.
            if (c is Transform) return;
            if (c is MonoBehaviour m) m.StopAllCoroutines();
            if (c is Behaviour b) { Sleep(b); if (b.awoken) Call(b, "OnDestroy"); }
            c.gameObject.comps.Remove(c);
            c.destroyed = true;
        }
        else o.destroyed = true;
    }

    // Runs the coroutine until its next yield: null waits a frame, WaitForSeconds waits for Time.time, an IEnumerator runs nested.
    internal static void Step(Coroutine c)
    {
        c.frame = Time.frameCount;
        while (!c.done)
        {
            var top = c.stack.Peek();
            if (!top.MoveNext())
            {
                c.stack.Pop();
                if (c.stack.Count == 0) c.done = true;
                continue;
            }
            var y = top.Current;
            if (y is IEnumerator nested) { c.stack.Push(nested); continue; }
            // Any yielded value other than WaitForSeconds or an IEnumerator, including a
            // Coroutine, resumes on the next frame, unlike Unity, which waits for a yielded
            // Coroutine to finish.
            c.due = y is WaitForSeconds w ? Time.t + w.seconds : 0;
            return;
        }
    }

    // Instantiate's first half: the object tree with transforms, tags and fresh components; map links originals to copies.
    internal static GameObject Clone(GameObject src, Dictionary<object, object> map)
    {
        var g = new GameObject(src.name, src.transform is RectTransform ? new[] { typeof(RectTransform) } : Type.EmptyTypes);
        g.active = src.active;
        g.tag = src.tag;
        Transform s = src.transform, t = g.transform;
        t.localPosition = s.localPosition; t.localRotation = s.localRotation; t.localScale = s.localScale;
        if (s is RectTransform sr && t is RectTransform tr)
        {
            tr.sizeDelta = sr.sizeDelta; tr.anchoredPosition = sr.anchoredPosition; tr.offsetMin = sr.offsetMin; tr.offsetMax = sr.offsetMax;
        }
        map[src] = g;
        map[s] = t;
        foreach (var c in src.comps)
        {
            if (c is Transform) continue;
            var n = (Component)Activator.CreateInstance(c.GetType(), true);
            n.gameObject = g;
            g.comps.Add(n);
            map[c] = n;
            if (c is Behaviour b) ((Behaviour)n).enabled = b.enabled;
        }
        foreach (var ch in s.children) Clone(ch.gameObject, map).transform.Attach(t);
        return g;
    }

    static readonly Dictionary<Type, FieldInfo[]> fieldCache = new Dictionary<Type, FieldInfo[]>();

    // Serialized fields: public or [SerializeField], not static, [NonSerialized] or delegates; all plain state of the stand-in's own components.
    static FieldInfo[] Fields(Type type)
    {
        if (fieldCache.TryGetValue(type, out var fs)) return fs;
        var list = new List<FieldInfo>();
        for (var t = type; t != null && t != typeof(MonoBehaviour) && t != typeof(Behaviour) && t != typeof(Component) && t != typeof(object); t = t.BaseType)
            foreach (var f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                if (!f.IsDefined(typeof(NonSerializedAttribute), false) && (t.Assembly == typeof(Engine).Assembly
                    || (f.IsPublic || f.IsDefined(typeof(SerializeField), false)) && !f.IsInitOnly && !typeof(Delegate).IsAssignableFrom(f.FieldType)))
                    list.Add(f);
        return fieldCache[type] = list.ToArray();
    }

    internal static void CopyFields(object from, object to, Dictionary<object, object> map)
    {
        foreach (var f in Fields(from.GetType())) f.SetValue(to, Map(f.GetValue(from), map));
    }

    static object Map(object v, Dictionary<object, object> map)
    {
        if (v == null) return null;
        if (v is Object o) return map.TryGetValue(o, out var c) ? c : o;
        if (v is Delegate d) return d.Target != null && map.TryGetValue(d.Target, out var t) ? Delegate.CreateDelegate(d.GetType(), t, d.Method) : d;
        var type = v.GetType();
        if (v is Array a)
        {
            var n = Array.CreateInstance(type.GetElementType(), a.Length);
            for (int i = 0; i < a.Length; i++) n.SetValue(Map(a.GetValue(i), map), i);
            return n;
        }
        if (type.IsGenericType && type.GetGenericTypeDefinition() == typeof(List<>))
        {
            var n = (IList)Activator.CreateInstance(type);
            foreach (var e in (IList)v) n.Add(Map(e, map));
            return n;
        }
        if (type.IsValueType || type.Assembly == typeof(object).Assembly || !type.IsDefined(typeof(SerializableAttribute), false)) return v;
        object copy;
        try { copy = Activator.CreateInstance(type, true); }
        catch (MissingMethodException) { copy = RuntimeHelpers.GetUninitializedObject(type); }
        CopyFields(v, copy, map);
        return copy;
    }

    static readonly Dictionary<(Type, string), MethodInfo[]> methodCache = new Dictionary<(Type, string), MethodInfo[]>();

    static MethodInfo[] Methods(Type type, string name)
    {
        if (methodCache.TryGetValue((type, name), out var ms)) return ms;
        var list = new List<MethodInfo>();
        for (var t = type; t != null; t = t.BaseType)
            list.AddRange(t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly).Where(m => m.Name == name && !m.IsGenericMethod));
        return methodCache[(type, name)] = list.ToArray();
    }

    // A life cycle method or Invoke target: the parameterless method of that name, any visibility.
    static void Call(object target, string name)
    {
        var m = Methods(target.GetType(), name).FirstOrDefault(x => x.GetParameters().Length == 0);
        if (m != null) Run(m, target, null);
    }

    // SendMessage's choice: a one-parameter overload that takes the value (a number converts), else the parameterless one.
    internal static void Send(object target, string name, object value)
    {
        Type One(MethodInfo m) => m.GetParameters() is var p && p.Length == 1 ? p[0].ParameterType : null;
        var ms = Methods(target.GetType(), name);
        var pick = value == null ? null : ms.FirstOrDefault(m => One(m)?.IsInstanceOfType(value) == true)
            ?? (value is IConvertible && !(value is string) ? ms.FirstOrDefault(m => One(m)?.IsPrimitive == true) : null);
        if (pick != null)
            Run(pick, target, new[] { One(pick).IsInstanceOfType(value) ? value : Convert.ChangeType(value, One(pick), CultureInfo.InvariantCulture) });
        else if ((pick = ms.FirstOrDefault(m => m.GetParameters().Length == 0)) != null)
            Run(pick, target, null);
    }

    static void Run(MethodInfo m, object target, object[] args)
    {
        try { m.Invoke(target, args); }
        catch (TargetInvocationException e) { ExceptionDispatchInfo.Capture(e.InnerException).Throw(); }
    }
}
