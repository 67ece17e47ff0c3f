// Stand-in for the LeanTween library, written for this project: tweens over game time, run by the
// player loop, with only the members that the game calls.
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public class LTDescr {
  internal GameObject target;
  internal float duration;
  internal float passed;
  internal Action<float> apply;
  internal Action<float> onUpdate;
  internal bool easeInOutSine;

  public LTDescr setEaseInOutSine() {
    easeInOutSine = true;
    return this;
  }

  public LTDescr setOnUpdate(Action<float> onUpdate) {
    this.onUpdate = onUpdate;
    return this;
  }
}

public static class LeanTween {
  private static readonly List<LTDescr> _tweens = new List<LTDescr>();

  public static LTDescr move(GameObject gameObject, Vector3 to, float time) {
    var from = gameObject.transform.position;
    return Add(gameObject, time, t => gameObject.transform.position = from * (1 - t) + to * t);
  }

  public static LTDescr value(GameObject gameObject, float from, float to, float time) {
    LTDescr tween = null;
    tween = Add(gameObject, time, t => tween.onUpdate?.Invoke(from * (1 - t) + to * t));
    return tween;
  }

  /// <summary>
  /// Turns the object about the x axis alone, from its present angle about it.
  /// </summary>
  public static LTDescr rotateX(GameObject gameObject, float to, float time) {
    var rotation = gameObject.transform.rotation;
    var from = (float)(Math.Atan2(rotation.x, rotation.w) * 360 / Math.PI);
    return Add(gameObject, time, t => gameObject.transform.rotation = Quaternion.Euler(from * (1 - t) + to * t, 0, 0));
  }

  private static LTDescr Add(GameObject gameObject, float time, Action<float> apply) {
    var tween = new LTDescr {target = gameObject, duration = time, apply = apply};
    _tweens.Add(tween);
    return tween;
  }

  /// <summary>
  /// Advances each tween by a frame; the last step lands exactly on the target.
  /// </summary>
  internal static void Update() {
    foreach (var tween in _tweens.ToList()) {
      tween.passed += Time.deltaTime;
      float progress = Math.Min(1, tween.passed / tween.duration);
      float t = tween.easeInOutSine ? (float)(1 - Math.Cos(Math.PI * progress)) / 2 : progress;
      if (tween.target != null) {
        tween.apply(t);
      }
      if (progress >= 1 || tween.target == null) {
        _tweens.Remove(tween);
      }
    }
  }
}
