namespace Codevember16 {
  /// <summary>
  /// Everything in space. Gravity pulls or pushes only attractable objects.
  /// </summary>
  [Newtonsoft.Json.JsonConverter(typeof(JsonPascalCasePropertyAndFieldConverter))]
  public class SpaceObject : GameObjectPositioner {
    public Polarity Polarity;

    public bool IsAttractable;

    /// <summary>
    /// The object's own gravity field, or null.
    /// </summary>
    public Gravity Gravity {
      get {
        return GetComponent<Gravity>();
      }
    }
  }
}
