/*
 * A Unity event whose listeners receive the gravity field and the space object involved.
 */
using UnityEngine;
using UnityEngine.Events;

namespace Codevember16 {
  public class GravityEvent : UnityEvent<Gravity, SpaceObject> {
  }
}
