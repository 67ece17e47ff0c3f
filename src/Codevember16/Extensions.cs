using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

namespace Codevember16 {
  public static class Extensions {
    /// <summary>
    /// The level lies flat in the world's x-z plane: level x is world x and level y is world z, so
    /// XZ() of the result is the place in the level.
    /// </summary>
    public static Vector3 ToSheepzWorldSpace(this Transform transform) {
      return transform.position;
    }

    public static Vector2 XZ(this Vector3 vector) {
      return new Vector2(vector.x, vector.z);
    }

    /// <summary>
    /// The level files in Resources/Levels, in file-name order.
    /// </summary>
    public static List<TextAsset> LoadLevelList() {
      return Resources.LoadAll<TextAsset>("Levels").OrderBy(level => level.name, StringComparer.Ordinal).ToList();
    }
  }
}
