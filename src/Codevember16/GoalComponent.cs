/*
 * A space object that holds a Reward value and is serialized with the PascalCase
 * property-and-field JSON converter.
 */
using UnityEngine;
using UnityEngine.Events;

namespace Codevember16 {
  [Newtonsoft.Json.JsonConverter(typeof(JsonPascalCasePropertyAndFieldConverter))]
  public class GoalComponent : SpaceObject {
    public int Reward;	// Reward points

    void OnTriggerEnter(Collider other) {
      if (other.GetComponent<FlyingSheepComponent>() != null) {
      }
    }
  }
}
