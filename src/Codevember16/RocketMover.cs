/*
 * Pushes its rigidbody once along its forward axis, with force Velocity, as soon as the object
 * wakes.
 */
using UnityEngine;

namespace Codevember16 {
  public class RocketMover : MonoBehaviour {
    public float Velocity = 2.0f;
    public float TargetZ = 3;

    protected virtual void Awake() {
      GetComponent<Rigidbody>().AddForce(transform.forward * this.Velocity);
    }
  }
}
