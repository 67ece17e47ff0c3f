/*
 * Generic base that gives each MonoBehaviour subclass one static instance. Duplicates are
 * destroyed in Awake, and Instance creates a named object when none exists.
 */
using UnityEngine;
using Object = UnityEngine.Object;

public abstract class MonoBehaviourSingleton<T> : MonoBehaviour where T : MonoBehaviour {
  protected static T _instance;

  protected MonoBehaviourSingleton() {
  }

  public static T Instance {
    get {
      // Unity's overloaded bool test also treats destroyed objects as missing.
      if (!_instance) {
        _instance = new GameObject {name = typeof(T) + string.Empty}.AddComponent<T>();
      }
      return _instance;
    }
  }

  protected virtual void Awake() {
    if (!_instance && _instance != this)
      _instance = this as T;
    else {
      Debug.Log(GetType() + " Singleton._instance already set, destroy this.");
      Destroy(gameObject);
    }
  }

  protected virtual void Start() {
  }

  protected virtual void Update() {
  }
}
