using UnityEngine;

namespace Codevember16 {
  /// <summary>
  /// The plain JSON form of one space object, as the level files hold it.
  /// </summary>
  public class JsonSheepzsObject {
    public Vector2 SheepzWorldSpacePosition;

    public Polarity Polarity;

    public JsonGravity Gravity;

    /// <summary>
    /// The values of the object's gravity field.
    /// </summary>
    public class JsonGravity {
      public float Mass;
      public float Range;
      public float StrengthOfAttraction;
    }
  }
}
