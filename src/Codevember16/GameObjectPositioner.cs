using UnityEngine;

namespace Codevember16 {
  /// <summary>
  /// Places its object in the level's plane, keeping its height.
  /// </summary>
  public class GameObjectPositioner : MonoBehaviour {
    public Vector2 SheepzWorldSpacePosition {
      get {
        return transform.ToSheepzWorldSpace().XZ();
      }
      set {
        transform.position = new Vector3(value.x, transform.position.y, value.y);
      }
    }
  }
}
