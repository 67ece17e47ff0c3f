// Stand-in for the Unity engine, written for this project: objects, components and the transform
// hierarchy, with only the members that the game, the example and the tests call.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine {
  public class Object {
    [NonSerialized] internal bool destroyed;
    [NonSerialized] private string _name;

    public virtual string name {
      get {
        return _name;
      }
      set {
        _name = value;
      }
    }

    /// <summary>
    /// A destroyed object equals null, as in Unity.
    /// </summary>
    public static bool operator ==(Object a, Object b) {
      bool aIsNull = ReferenceEquals(a, null) || a.destroyed;
      bool bIsNull = ReferenceEquals(b, null) || b.destroyed;
      return aIsNull || bIsNull ? aIsNull && bIsNull : ReferenceEquals(a, b);
    }

    public static bool operator !=(Object a, Object b) {
      return !(a == b);
    }

    public static implicit operator bool(Object o) {
      return o != null;
    }

    /// <summary>
    /// Reference equality in this stub; Unity's Equals compares as == does, so there a destroyed
    /// object equals null.
    /// </summary>
    public override bool Equals(object other) {
      return base.Equals(other);
    }

    public override int GetHashCode() {
      return base.GetHashCode();
    }

    public static T FindObjectOfType<T>() where T : Object {
      return FindObjectsOfType<T>().FirstOrDefault();
    }

    /// <summary>
    /// The components of type T on active objects.
    /// </summary>
    public static T[] FindObjectsOfType<T>() where T : Object {
      return PlayerLoop.ActiveObjects().SelectMany(o => o.components).OfType<T>().ToArray();
    }

    public static T Instantiate<T>(T original, Transform parent) where T : Object {
      return (T)(Object)PlayerLoop.Copy(original as GameObject, parent);
    }

    /// <summary>
    /// Destroys the object at the end of the frame.
    /// </summary>
    public static void Destroy(Object obj) {
      PlayerLoop.toDestroy.Add(obj);
    }

    public static void DestroyImmediate(Object obj) {
      PlayerLoop.DestroyNow(obj);
    }

    public static void DontDestroyOnLoad(Object target) {
      var transform = (target as GameObject ?? ((Component)target).gameObject).transform;
      while (transform.parent != null) {
        transform = transform.parent;
      }
      transform.gameObject.keepOnLoad = true;
    }
  }

  public sealed class GameObject : Object {
    [NonSerialized] internal readonly List<Component> components = new List<Component>();
    [NonSerialized] internal bool keepOnLoad;
    private bool _active = true;

    public GameObject() : this("New Game Object") {
    }

    /// <summary>
    /// A RectTransform among the components takes the place of the Transform.
    /// </summary>
    public GameObject(string name, params Type[] components) {
      this.name = name;
      var transformType = components.FirstOrDefault(typeof(Transform).IsAssignableFrom) ?? typeof(Transform);
      transform = (Transform)Activator.CreateInstance(transformType);
      transform.gameObject = this;
      this.components.Add(transform);
      PlayerLoop.objects.Add(this);
      foreach (var type in components.Where(type => type != transformType)) {
        AddComponent(type);
      }
    }

    public Transform transform { get; private set; }

    public bool activeSelf {
      get {
        return _active;
      }
    }

    public bool activeInHierarchy {
      get {
        return _active && (transform.parent == null || transform.parent.gameObject.activeInHierarchy);
      }
    }

    /// <summary>
    /// Only sets the flag in this stub; Unity also calls OnEnable or OnDisable on the object's
    /// components.
    /// </summary>
    public void SetActive(bool value) {
      _active = value;
    }

    public T AddComponent<T>() where T : Component {
      return (T)AddComponent(typeof(T));
    }

    /// <summary>
    /// Adds first what the type's RequireComponent attributes name. While the scene runs, an active
    /// object's new component gets Awake at once.
    /// </summary>
    public Component AddComponent(Type type) {
      foreach (RequireComponent required in type.GetCustomAttributes(typeof(RequireComponent), true)) {
        if (GetComponent(required.m_Type0) == null) {
          AddComponent(required.m_Type0);
        }
      }
      var component = (Component)Activator.CreateInstance(type, true);
      component.gameObject = this;
      components.Add(component);
      PlayerLoop.Awake(component);
      return component;
    }

    public T GetComponent<T>() {
      return components.OfType<T>().FirstOrDefault();
    }

    public Component GetComponent(Type type) {
      return components.FirstOrDefault(type.IsInstanceOfType);
    }

    /// <summary>
    /// The components of this object and its descendants, active objects only.
    /// </summary>
    public T[] GetComponentsInChildren<T>() {
      return PlayerLoop.Subtree(this).Where(o => o.activeInHierarchy).SelectMany(o => o.components.OfType<T>()).ToArray();
    }

    /// <summary>
    /// Finds an active object by name, or by a path of names such as "PopUpWindow/Text".
    /// </summary>
    public static GameObject Find(string name) {
      var names = name.Split('/');
      return PlayerLoop.ActiveObjects().FirstOrDefault(o => Matches(o.transform, names, names.Length - 1));
    }

    private static bool Matches(Transform transform, string[] names, int index) {
      return transform.name == names[index] &&
             (index == 0 || transform.parent != null && Matches(transform.parent, names, index - 1));
    }
  }

  public class Component : Object {
    [NonSerialized] internal bool awoken;
    [NonSerialized] internal bool started;

    public GameObject gameObject { get; internal set; }

    public Transform transform {
      get {
        return gameObject.transform;
      }
    }

    public override string name {
      get {
        return gameObject.name;
      }
      set {
        gameObject.name = value;
      }
    }

    public T GetComponent<T>() {
      return gameObject.GetComponent<T>();
    }

    public T[] GetComponentsInChildren<T>() {
      return gameObject.GetComponentsInChildren<T>();
    }
  }

  public class Behaviour : Component {
  }

  public class MonoBehaviour : Behaviour {
    public Coroutine StartCoroutine(IEnumerator routine) {
      return PlayerLoop.StartCoroutine(this, routine);
    }

    public void StopAllCoroutines() {
      PlayerLoop.StopCoroutines(this);
    }
  }

  public sealed class Coroutine {
  }

  public sealed class WaitForSeconds {
    internal readonly float seconds;

    public WaitForSeconds(float seconds) {
      this.seconds = seconds;
    }
  }

  public class Transform : Component {
    [NonSerialized] private Transform _parent;
    [NonSerialized] internal readonly List<Transform> children = new List<Transform>();

    public Vector3 localPosition;
    public Quaternion localRotation = Quaternion.identity;
    public Vector3 localScale = Vector3.one;

    /// <summary>
    /// Setting it keeps the world position and rotation.
    /// </summary>
    public Transform parent {
      get {
        return _parent;
      }
      // This stub keeps localScale unchanged; Unity's parent setter also adjusts the scale so that
      // the world scale stays the same.
      set {
        var position = this.position;
        var rotation = this.rotation;
        SetParent(value);
        this.position = position;
        this.rotation = rotation;
      }
    }

    internal void SetParent(Transform parent) {
      _parent?.children.Remove(this);
      _parent = parent;
      parent?.children.Add(this);
    }

    public int childCount {
      get {
        return children.Count;
      }
    }

    public Transform GetChild(int index) {
      return children[index];
    }

    public int GetSiblingIndex() {
      return _parent == null ? -1 : _parent.children.IndexOf(this);
    }

    public Matrix4x4 localToWorldMatrix {
      get {
        var local = Matrix4x4.TRS(localPosition, localRotation, localScale);
        return _parent == null ? local : _parent.localToWorldMatrix * local;
      }
    }

    public Vector3 position {
      get {
        return localToWorldMatrix.c3;
      }
      set {
        localPosition = _parent == null ? value : _parent.InverseTransformPoint(value);
      }
    }

    public Quaternion rotation {
      get {
        return _parent == null ? localRotation : _parent.rotation * localRotation;
      }
      set {
        localRotation = _parent == null ? value : Quaternion.Inverse(_parent.rotation) * value;
      }
    }

    public Vector3 forward {
      get {
        return rotation * Vector3.forward;
      }
    }

    public Vector3 InverseTransformPoint(Vector3 position) {
      if (_parent != null) {
        position = _parent.InverseTransformPoint(position);
      }
      var p = Quaternion.Inverse(localRotation) * (position - localPosition);
      return new Vector3(p.x / localScale.x, p.y / localScale.y, p.z / localScale.z);
    }
  }

  public class RectTransform : Transform {
    public Vector2 sizeDelta;
  }

  [AttributeUsage(AttributeTargets.Class, AllowMultiple = true)]
  public sealed class RequireComponent : Attribute {
    public Type m_Type0;

    public RequireComponent(Type requiredComponent) {
      m_Type0 = requiredComponent;
    }
  }

  [AttributeUsage(AttributeTargets.Class)]
  public sealed class ExecuteInEditMode : Attribute {
  }
}
