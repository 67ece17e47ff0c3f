using UnityEngine;

namespace Codevember16 {
  public static class Settings {
    /// <summary>
    /// The level size at which the camera keeps its field of view. A level twice as wide doubles it.
    /// </summary>
    public static readonly Vector2 ReferenceResolution = new Vector2(32, 18);
  }
}
