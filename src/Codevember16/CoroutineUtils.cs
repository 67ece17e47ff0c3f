/*
 * Forwards a type lookup to UnityEngine.Object.FindObjectOfType.
 */
using UnityEngine;

namespace Codevember16 {
  public static class CoroutineUtils {
    public static T FindObjectOfType<T>() where T : Object {
      return Object.FindObjectOfType<T>();
    }
  }
}
