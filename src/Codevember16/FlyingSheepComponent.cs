using System.Collections;
using UnityEngine;
using UnityEngine.Events;

namespace Codevember16 {
  /// <summary>
  /// The player's flying object. Its polarity follows the visible model, which only
  /// LevelController.ChangePolarity switches.
  /// </summary>
  public class FlyingSheepComponent : SpaceObject {
    /// <summary>
    /// Raised with this object and the other when it hits a space object.
    /// </summary>
    [Newtonsoft.Json.JsonIgnore]
    public UnityEvent<GameObject, GameObject> OnSpaceObjectHitEvent = new UnityEvent<GameObject, GameObject>();

    /// <summary>
    /// The level's start, where Reset puts it back.
    /// </summary>
    [Newtonsoft.Json.JsonIgnore]
    public Vector2 StartPosition;

    private void Awake() {
      IsAttractable = true;
      StartPosition = SheepzWorldSpacePosition;
    }

    private void OnTriggerEnter(Collider other) {
      if (other.GetComponent<SpaceObject>() != null) {
        OnSpaceObjectHitEvent.Invoke(gameObject, other.gameObject);
      }
    }

    public void CopyValues(JsonSheepzsObject sheepzsObject) {
      StartPosition = sheepzsObject.SheepzWorldSpacePosition;
      SheepzWorldSpacePosition = StartPosition;
      GetComponent<Rigidbody>().velocity = Vector3.zero;
    }

    /// <summary>
    /// Puts it back at its start, at rest, and drops the hit listeners: GameLogic adds its own again.
    /// </summary>
    public IEnumerator Reset() {
      OnSpaceObjectHitEvent.RemoveAllListeners();
      SheepzWorldSpacePosition = StartPosition;
      GetComponent<Rigidbody>().velocity = Vector3.zero;
      yield break;
    }
  }
}
