// Stand-in for the Unity engine (UnityEngine): objects and components, the life cycle in Unity's
// order, frames and Time, input set for one frame, scenes built by registered builders, Animator and
// Animation clips with events, audio, the camera, GUI labels, PlayerPrefs kept in a file and the
// lines the engine prints. Plain: no rendering, layout or physics. Engine is the host's side of it.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Runtime.ExceptionServices;

namespace UnityEngine
{
  /// <summary>What the host drives: it resets the engine, registers scene builders, sets input and runs frames.</summary>
  public static class Engine
  {
    internal static readonly List<GameObject> _objects = new List<GameObject>();
    static readonly List<Object> _toDestroy = new List<Object>();
    static readonly List<(MonoBehaviour owner, IEnumerator routine)> _coroutines = new List<(MonoBehaviour, IEnumerator)>();
    static readonly Dictionary<string, Action> _builders = new Dictionary<string, Action>();
    static readonly Dictionary<(Type, string), MethodInfo> _methods = new Dictionary<(Type, string), MethodInfo>();
    internal static readonly List<string> _labels = new List<string>();
    internal static AsyncOperation _pendingScene;
    internal static bool _building;

    public static string SceneName { get; private set; }
    public static bool QuitRequested { get; internal set; }
    public static IEnumerable<GameObject> Objects => _objects;
    /// <summary>The GUI labels of the last frame.</summary>
    public static IReadOnlyList<string> Labels => _labels;

    public static void Reset()
    {
      foreach (var go in _objects.ToList()) Kill(go);
      _toDestroy.Clear(); _coroutines.Clear(); _builders.Clear(); _labels.Clear();
      _pendingScene = null; SceneName = null; QuitRequested = false;
      Time.timeScale = 1; Time.deltaTime = 0;
      Input.EndFrame(); Input.mousePosition = Vector3.zero; Input.acceleration = Vector3.zero;
      Advertisements.Advertisement.isInitialized = false;
    }

    public static void AddScene(string name, Action builder) => _builders[name] = builder;

    public static void Key(KeyCode key) => Input._key = key;
    public static void Mouse(float x, float y, bool down, bool held, bool up)
    {
      Input.mousePosition = new Vector3(x, y, 0);
      Input._down = down; Input._held = held; Input._up = up;
    }
    public static void Tilt(float x, float y) => Input.acceleration = new Vector3(x, y, 0);

    /// <summary>One frame: a waiting scene, Awake, Start, Update, coroutines, animation clips, OnGUI, destruction.</summary>
    public static void Frame(float seconds)
    {
      Time.deltaTime = seconds * Time.timeScale;
      if (_pendingScene != null && _pendingScene.allowSceneActivation) Activate();
      // Components get Awake, Start, Update, OnGUI and OnDestroy here, and never OnEnable,
      // OnDisable, FixedUpdate or LateUpdate, unlike Unity, which also sends those.
      foreach (var c in Running<Component>(false)) if (!c._awoken) Awake(c);
      foreach (var b in Running<MonoBehaviour>()) if (!b._started && b._awoken) { b._started = true; Send(b, "Start"); }
      foreach (var b in Running<MonoBehaviour>()) if (b._started) Send(b, "Update");
      foreach (var co in _coroutines.ToList())
        if (!co.owner || !co.owner.gameObject.activeInHierarchy || !co.routine.MoveNext()) _coroutines.Remove(co);
      foreach (var p in Running<ClipPlayer>()) p.Advance(Time.deltaTime);
      _labels.Clear();
      // OnGUI runs once per frame here, while Unity may call it several times a frame, once for
      // each GUI event such as layout and repaint.
      foreach (var b in Running<MonoBehaviour>()) if (b._started) Send(b, "OnGUI");
      foreach (var o in _toDestroy.ToList()) Kill(o);
      _toDestroy.Clear();
      Input.EndFrame();
    }

    static IEnumerable<T> Running<T>(bool enabledOnly = true) where T : Component
    {
      foreach (var c in _objects.SelectMany(o => o._components).OfType<T>().ToList())
        if (c && c.gameObject.activeInHierarchy && (!enabledOnly || !(c is Behaviour b) || b.enabled)) yield return c;
    }

    static void Activate()
    {
      var scene = _pendingScene._scene;
      _pendingScene = null;
      foreach (var go in _objects.Where(o => !o._keep && o.transform.parent == null).ToList()) Kill(go);
      SceneName = scene;
      _building = true;
      try { _builders[scene](); }
      finally { _building = false; }
      Console.WriteLine("[scene] " + scene);
    }

    internal static AsyncOperation LoadScene(string name)
    {
      if (!_builders.ContainsKey(name))
      {
        Console.WriteLine("[error] no scene " + name);
        return null;
      }
      return _pendingScene = new AsyncOperation { _scene = name };
    }

    internal static void Awake(Component c)
    {
      c._awoken = true;
      Send(c, "Awake");
    }

    internal static void Awaken(GameObject go)
    {
      if (_building) return;
      foreach (var c in go.Tree().Where(g => g.activeInHierarchy).SelectMany(g => g._components).ToList())
        if (!c._awoken) Awake(c);
    }

    /// <summary>Calls the parameterless method of that name on the component's class or its bases, private or not.</summary>
    internal static void Send(Component c, string name)
    {
      var key = (c.GetType(), name);
      if (!_methods.TryGetValue(key, out var method))
      {
        for (var t = key.Item1; method == null && t != null; t = t.BaseType)
          method = t.GetMethod(name, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly, null, Type.EmptyTypes, null);
        _methods[key] = method;
      }
      try { method?.Invoke(c, null); }
      catch (TargetInvocationException e) { ExceptionDispatchInfo.Capture(e.InnerException).Throw(); }
    }

    internal static void StartCoroutine(MonoBehaviour owner, IEnumerator routine)
    {
      if (routine.MoveNext()) _coroutines.Add((owner, routine));
    }

    internal static void Destroy(Object o) => _toDestroy.Add(o);

    static void Kill(Object o)
    {
      if (o == null || o._destroyed) return;
      if (o is GameObject go)
      {
        foreach (var child in go.transform._children.ToList()) Kill(child.gameObject);
        foreach (var c in go._components.ToList()) Kill(c);
        go.transform._parent?._children.Remove(go.transform);
        _objects.Remove(go);
      }
      else if (o is Component c)
      {
        if (c._awoken) Send(c, "OnDestroy");
        c.gameObject._components.Remove(c);
      }
      o._destroyed = true;
    }
  }

  public class Object
  {
    internal bool _destroyed;
    public virtual string name { get; set; }

    /// <summary>False for null and for a destroyed object, as in Unity.</summary>
    public static implicit operator bool(Object o) => (object)o != null && !o._destroyed;

    public static void Destroy(Object obj) => Engine.Destroy(obj);

    public static void DontDestroyOnLoad(Object target) =>
      ((target as GameObject) ?? ((Component)target).gameObject)._keep = true;

    public static GameObject Instantiate(GameObject original) => Instantiate(original, original.transform.position, original.transform.rotation);

    public static GameObject Instantiate(GameObject original, Vector3 position, Quaternion rotation)
    {
      var copy = new GameObject(original, "(Clone)");
      copy.transform.position = position;
      copy.transform.rotation = rotation;
      Engine.Awaken(copy);
      return copy;
    }

    public static T FindObjectOfType<T>() where T : Object => FindObjectsOfType<T>().FirstOrDefault();

    /// <summary>
    /// Only components are searched here, so asking for GameObject gives an empty array, unlike
    /// Unity, which finds active GameObjects too.
    /// </summary>
    public static T[] FindObjectsOfType<T>() where T : Object =>
      Engine._objects.Where(o => o.activeInHierarchy).SelectMany(o => o._components).OfType<T>().ToArray();
  }

  public class GameObject : Object
  {
    internal readonly List<Component> _components = new List<Component>();
    internal bool _active = true, _keep;

    public string tag { get; set; } = "Untagged";
    public Transform transform { get; }

    /// <summary>A new object; with RectTransform among the types it is a UI object.</summary>
    public GameObject(string name, params Type[] components)
    {
      this.name = name;
      transform = components.Contains(typeof(RectTransform)) ? new RectTransform() : new Transform();
      transform.gameObject = this;
      _components.Add(transform);
      Engine._objects.Add(this);
      foreach (var type in components.Where(t => t != typeof(RectTransform))) AddComponent(type);
    }

    /// <summary>A copy of the original, its components and its children, for Instantiate.</summary>
    internal GameObject(GameObject original, string suffix)
    {
      name = original.name + suffix;
      tag = original.tag;
      _active = original._active;
      foreach (var c in original._components) _components.Add(c.CopyTo(this));
      transform = (Transform)_components[0];
      transform.position = original.transform.position;
      Engine._objects.Add(this);
      foreach (var child in original.transform._children.ToList())
        new GameObject(child.gameObject, "").transform.SetParent(transform);
    }

    public bool activeInHierarchy => _active && (transform.parent == null || transform.parent.gameObject.activeInHierarchy);
    /// <summary>
    /// Only the flag changes here: an object switched on gets its first Awake at the next Frame,
    /// while Unity runs Awake inside SetActive.
    /// </summary>
    public void SetActive(bool value) => _active = value;

    public T AddComponent<T>() where T : Component => (T)AddComponent(typeof(T));

    public Component AddComponent(Type type)
    {
      var c = (Component)Activator.CreateInstance(type, true);
      c.gameObject = this;
      _components.Add(c);
      if (!Engine._building && activeInHierarchy) Engine.Awake(c);
      return c;
    }

    public T GetComponent<T>() => (T)(object)GetComponent(typeof(T));
    public Component GetComponent(Type type) => _components.FirstOrDefault(c => type.IsInstanceOfType(c) && c);
    public T[] GetComponents<T>() => _components.Where(c => c).OfType<T>().ToArray();
    public T GetComponentInChildren<T>() => GetComponentsInChildren<T>().FirstOrDefault();
    public T[] GetComponentsInChildren<T>() =>
      Tree().Where(g => g.activeInHierarchy).SelectMany(g => g.GetComponents<T>()).ToArray();

    internal IEnumerable<GameObject> Tree() =>
      new[] { this }.Concat(transform._children.ToList().SelectMany(c => c.gameObject.Tree()));

    /// <summary>
    /// A name with slashes is matched whole here, unlike Unity, which reads it as a path through
    /// the hierarchy.
    /// </summary>
    public static GameObject Find(string name) => Engine._objects.FirstOrDefault(o => o.name == name && o.activeInHierarchy);
    public static GameObject FindGameObjectWithTag(string tag) => Engine._objects.FirstOrDefault(o => o.tag == tag && o.activeInHierarchy);
  }

  public class Component : Object
  {
    internal bool _awoken, _started;

    public GameObject gameObject { get; internal set; }
    public Transform transform => gameObject.transform;
    public string tag => gameObject.tag;
    public override string name { get => gameObject.name; set => gameObject.name = value; }

    public T GetComponent<T>() => gameObject.GetComponent<T>();
    public Component GetComponent(Type type) => gameObject.GetComponent(type);
    public T[] GetComponents<T>() => gameObject.GetComponents<T>();
    public T GetComponentInChildren<T>() => gameObject.GetComponentInChildren<T>();
    public T[] GetComponentsInChildren<T>() => gameObject.GetComponentsInChildren<T>();

    /// <summary>
    /// Inactive ancestors are searched too here, while Unity by default skips components on
    /// inactive objects.
    /// </summary>
    public T GetComponentInParent<T>()
    {
      for (var t = transform; t != null; t = t.parent)
      {
        var c = t.GetComponent<T>();
        if (c != null) return c;
      }
      return default;
    }

    internal virtual Component CopyTo(GameObject go)
    {
      var c = (Component)MemberwiseClone();
      c.gameObject = go;
      c._awoken = c._started = false;
      return c;
    }
  }

  public class Behaviour : Component
  {
    public bool enabled { get; set; } = true;
  }

  public class Coroutine { }

  public class MonoBehaviour : Behaviour
  {
    /// <summary>
    /// Whatever the routine yields, it resumes one frame later here, while Unity waits on what was
    /// yielded, such as a WaitForSeconds or another coroutine.
    /// </summary>
    public Coroutine StartCoroutine(IEnumerator routine)
    {
      Engine.StartCoroutine(this, routine);
      return new Coroutine();
    }
  }

  /// <summary>Position passes down from the parent; rotation and scale are each transform's own.</summary>
  public class Transform : Component
  {
    internal Transform _parent;
    internal List<Transform> _children = new List<Transform>();

    public Vector3 localPosition { get; set; }
    public Quaternion rotation { get; set; } = Quaternion.identity;
    public Vector3 localScale { get; set; } = Vector3.one;
    public Transform parent => _parent;

    public Vector3 position
    {
      // The parent's rotation and scale play no part in the world position here, unlike Unity,
      // where they turn and scale the child's offset.
      get => _parent == null ? localPosition : _parent.position + localPosition;
      set => localPosition = _parent == null ? value : value - _parent.position;
    }

    public void SetParent(Transform parent)
    {
      var world = position;
      _parent?._children.Remove(this);
      _parent = parent;
      parent?._children.Add(this);
      position = world;
    }

    /// <summary>
    /// A root object has no parent list here, so this throws, while Unity reorders root objects
    /// within the scene.
    /// </summary>
    public void SetAsFirstSibling()
    {
      _parent._children.Remove(this);
      _parent._children.Insert(0, this);
    }

    /// <summary>
    /// The step is added in world axes here, unlike Unity, which by default moves along the
    /// object's own rotated axes.
    /// </summary>
    public void Translate(float x, float y, float z) => position += new Vector3(x, y, z);

    internal override Component CopyTo(GameObject go)
    {
      var t = (Transform)base.CopyTo(go);
      t._parent = null;
      t._children = new List<Transform>();
      return t;
    }
  }

  public class RectTransform : Transform
  {
    public Vector2 sizeDelta { get; set; }

    /// <summary>The rect's lower-left and upper-right edges, for anchors and pivot at the parent's centre;
    /// setting one keeps the other and moves and resizes the rect to match.</summary>
    public Vector2 offsetMin
    {
      get => new Vector2(localPosition.x - sizeDelta.x / 2, localPosition.y - sizeDelta.y / 2);
      set => SetEdges(value, offsetMax);
    }

    public Vector2 offsetMax
    {
      get => new Vector2(localPosition.x + sizeDelta.x / 2, localPosition.y + sizeDelta.y / 2);
      set => SetEdges(offsetMin, value);
    }

    void SetEdges(Vector2 min, Vector2 max)
    {
      sizeDelta = new Vector2(max.x - min.x, max.y - min.y);
      localPosition = new Vector3((min.x + max.x) / 2, (min.y + max.y) / 2, localPosition.z);
    }
  }

  public class SerializeField : Attribute { }

  public class HeaderAttribute : Attribute
  {
    public HeaderAttribute(string header) { }
  }

  public class RequireComponent : Attribute
  {
    public RequireComponent(Type type) { }
  }

  public class AsyncOperation
  {
    internal string _scene;
    public bool allowSceneActivation { get; set; } = true;
  }

  public static class Time
  {
    public static float deltaTime { get; internal set; }
    public static float timeScale { get; set; } = 1;
  }

  public enum KeyCode { Escape }

  public enum TouchPhase { Began, Moved, Ended, Canceled }

  public struct Touch
  {
    public Vector2 position;
    public TouchPhase phase;
  }

  /// <summary>Set by the host: keys and buttons for one frame; the pointer and the tilt stay where they were put.</summary>
  public static class Input
  {
    internal static KeyCode? _key;
    internal static bool _down, _held, _up;

    public static Vector3 mousePosition { get; internal set; }
    public static Vector3 acceleration { get; internal set; }
    public static bool multiTouchEnabled { get; set; } = true;
    /// <summary>
    /// No touches ever occur here, unlike a Unity device, which reports the fingers on the screen.
    /// </summary>
    public static int touchCount => 0;

    public static Touch GetTouch(int index) => throw new ArgumentOutOfRangeException(nameof(index), "no touches on this device");
    public static bool GetKeyDown(KeyCode key) => _key == key;
    /// <summary>
    /// Only button 0 is ever reported pressed here; Unity also reports the other mouse buttons.
    /// </summary>
    public static bool GetMouseButtonDown(int button) => button == 0 && _down;
    public static bool GetMouseButton(int button) => button == 0 && _held;
    public static bool GetMouseButtonUp(int button) => button == 0 && _up;

    internal static void EndFrame()
    {
      _key = null;
      _down = _held = _up = false;
    }
  }

  public static class Screen
  {
    /// <summary>
    /// The size is fixed here, unlike Unity, which reports the real screen or window.
    /// </summary>
    public static int width => 1080;
    public static int height => 1920;
  }

  public static class Debug
  {
    public static void Log(object message) => Console.WriteLine(message);
  }

  public static class Application
  {
    public static void OpenURL(string url) => Console.WriteLine("[open] " + url);

    public static void Quit()
    {
      Console.WriteLine("[quit]");
      Engine.QuitRequested = true;
    }
  }

  /// <summary>Kept in PlayerPrefs.txt in the working directory, one key=value a line.</summary>
  public static class PlayerPrefs
  {
    const string FileName = "PlayerPrefs.txt";
    static Dictionary<string, int> _values;

    static Dictionary<string, int> Values => _values ??= File.Exists(FileName)
      ? File.ReadAllLines(FileName).Select(l => l.Split('=')).ToDictionary(p => p[0], p => int.Parse(p[1]))
      : new Dictionary<string, int>();

    public static int GetInt(string key, int defaultValue = 0) => Values.TryGetValue(key, out var v) ? v : defaultValue;

    /// <summary>
    /// Each set writes the file at once here, while Unity keeps changes in memory until Save or a
    /// normal quit.
    /// </summary>
    public static void SetInt(string key, int value)
    {
      Values[key] = value;
      Save();
    }

    public static void DeleteAll()
    {
      Values.Clear();
      Save();
    }

    static void Save() => File.WriteAllLines(FileName, Values.Select(p => p.Key + "=" + p.Value));
  }

  /// <summary>Placeholder art and sound: a name only.</summary>
  public class Sprite : Object
  {
    public Sprite(string name) { this.name = name; }
  }

  public class AudioClip : Object
  {
    public AudioClip(string name) { this.name = name; }
  }

  public class AudioSource : Behaviour
  {
    public AudioClip clip { get; set; }
    public bool loop { get; set; }

    public void Play()
    {
      if (enabled) Console.WriteLine("[sound] " + clip?.name);
    }
  }

  public class Camera : Behaviour
  {
    public Color backgroundColor { get; set; }
    /// <summary>
    /// Only the first active object tagged MainCamera is checked, whether or not its Camera is
    /// enabled, while Unity returns the first enabled camera with that tag.
    /// </summary>
    public static Camera main => GameObject.FindGameObjectWithTag("MainCamera")?.GetComponent<Camera>();
  }

  public class Canvas : Behaviour
  {
    /// <summary>
    /// Always 1 here, while Unity reports the scale the canvas actually uses.
    /// </summary>
    public float scaleFactor => 1;
  }

  /// <summary>What Animator and Animation share here: named clips with a length and events, played in time.</summary>
  public abstract class ClipPlayer : Behaviour
  {
    class Clip
    {
      public float length;
      public (float time, string method)[] events;
    }

    Dictionary<string, Clip> _clips = new Dictionary<string, Clip>();
    Clip _clip;
    float _time;
    int _next;

    public string currentClip { get; private set; }

    /// <summary>Gives this object a clip; each event calls the method of that name on this object's components.</summary>
    public void AddClip(string name, float length, params (float time, string method)[] events) =>
      _clips[name] = new Clip { length = length, events = events.OrderBy(e => e.time).ToArray() };

    protected void PlayClip(string name)
    {
      currentClip = name;
      _clip = _clips.TryGetValue(name, out var clip) ? clip : null;
      _time = 0;
      _next = 0;
    }

    internal virtual float Speed => 1;

    internal void Advance(float deltaTime)
    {
      var clip = _clip;
      if (clip == null) return;
      // Time stops at the clip's end here, with no looping or blending as Unity's clips can have.
      _time = Math.Min(_time + deltaTime * Speed, clip.length);
      while (_clip == clip && _next < clip.events.Length && clip.events[_next].time <= _time)
      {
        var method = clip.events[_next++].method;
        foreach (var c in gameObject._components.ToList()) Engine.Send(c, method);
      }
    }
  }

  public class Animator : ClipPlayer
  {
    public float speed { get; set; } = 1;
    internal override float Speed => speed;
    public void Play(string stateName) => PlayClip(stateName);
  }

  public class Animation : ClipPlayer
  {
    /// <summary>
    /// Always true here, even for a clip that was never added, while Unity returns false when it
    /// cannot play the clip.
    /// </summary>
    public bool Play(string animation)
    {
      PlayClip(animation);
      return true;
    }
  }

  public enum TextAnchor { UpperLeft }

  public class GUIStyleState
  {
    public Color textColor { get; set; }
  }

  public class GUIStyle
  {
    public TextAnchor alignment { get; set; }
    public int fontSize { get; set; }
    public GUIStyleState normal { get; } = new GUIStyleState();
  }

  public static class GUI
  {
    /// <summary>
    /// Only the text is recorded, and nothing is drawn, unlike Unity, which draws the label.
    /// </summary>
    public static void Label(Rect position, string text, GUIStyle style) => Engine._labels.Add(text);
  }
}

namespace UnityEngine.SceneManagement
{
  public static class SceneManager
  {
    /// <summary>The scene replaces the current one at the start of the next frame that allows its activation.</summary>
    public static AsyncOperation LoadSceneAsync(string sceneName) => Engine.LoadScene(sceneName);
  }
}
