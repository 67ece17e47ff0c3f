// Stand-in for the Unity engine, written for this project: events with runtime listeners.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine.Events {
  public delegate void UnityAction();

  public delegate void UnityAction<T0, T1>(T0 arg0, T1 arg1);

  /// <summary>
  /// As in Unity, a listener whose target is a destroyed object is passed over.
  /// </summary>
  public class UnityEventBase {
    private readonly List<Delegate> _listeners = new List<Delegate>();

    protected void Add(Delegate listener) {
      _listeners.Add(listener);
    }

    protected void Remove(Delegate listener) {
      _listeners.Remove(listener);
    }

    protected void Invoke(params object[] args) {
      foreach (var listener in _listeners.ToList()) {
        if (!(listener.Target is Object target) || target != null) {
          listener.DynamicInvoke(args);
        }
      }
    }

    public void RemoveAllListeners() {
      _listeners.Clear();
    }
  }

  public class UnityEvent : UnityEventBase {
    public void AddListener(UnityAction call) {
      Add(call);
    }

    public void RemoveListener(UnityAction call) {
      Remove(call);
    }

    public void Invoke() {
      base.Invoke();
    }
  }

  public class UnityEvent<T0, T1> : UnityEventBase {
    public void AddListener(UnityAction<T0, T1> call) {
      Add(call);
    }

    public void RemoveListener(UnityAction<T0, T1> call) {
      Remove(call);
    }

    public void Invoke(T0 arg0, T1 arg1) {
      base.Invoke(arg0, arg1);
    }
  }
}
