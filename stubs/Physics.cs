// Stand-in for the Unity engine, written for this project: bodies and colliders with no world
// gravity and no collision response, with only the members that the game and the example call.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine {
  public class Rigidbody : Component {
    public float mass = 1;
    public Vector3 velocity;
    [NonSerialized] internal Vector3 force;

    /// <summary>
    /// The force changes the velocity by force / mass × time step in the next physics step.
    /// </summary>
    public void AddForce(Vector3 force) {
      this.force += force;
    }
  }

  public class Collider : Component {
    public bool isTrigger;
  }

  /// <summary>
  /// A sphere about its object's position, scaled by the largest axis of the object's scale.
  /// </summary>
  public class SphereCollider : Collider {
    public float radius = 0.5f;
  }

  /// <summary>
  /// A unit box about its object's position, scaled and turned with the object.
  /// </summary>
  public class BoxCollider : Collider {
  }

  public class Collision {
    internal Collision(GameObject gameObject) {
      this.gameObject = gameObject;
    }

    public GameObject gameObject { get; private set; }
  }

  internal static class Physics {
    private static HashSet<(Collider, Collider)> _contacts = new HashSet<(Collider, Collider)>();

    /// <summary>
    /// Moves the bodies, then sends the messages of each pair of overlapping colliders on different
    /// objects, at least one of which has a Rigidbody.
    /// </summary>
    internal static void Simulate() {
      var objects = PlayerLoop.ActiveObjects().ToList();
      foreach (var body in objects.Select(o => o.GetComponent<Rigidbody>()).Where(b => b != null)) {
        body.velocity += body.force * (Time.deltaTime / body.mass);
        body.force = Vector3.zero;
        body.transform.position += body.velocity * Time.deltaTime;
      }
      var colliders = objects.SelectMany(o => o.components.OfType<Collider>()).ToList();
      var hasBody = colliders.Select(c => c.GetComponent<Rigidbody>() != null).ToList();
      var contacts = new HashSet<(Collider, Collider)>();
      for (int i = 0; i < colliders.Count; i++) {
        for (int j = i + 1; j < colliders.Count; j++) {
          var a = colliders[i];
          var b = colliders[j];
          if (a.gameObject == b.gameObject || !hasBody[i] && !hasBody[j] || !Overlap(a, b)) {
            continue;
          }
          contacts.Add((a, b));
          bool touching = _contacts.Contains((a, b));
          if (a.isTrigger || b.isTrigger) {
            Notify(a, b, touching ? "OnTriggerStay" : "OnTriggerEnter", b, a);
          } else if (!touching) {
            Notify(a, b, "OnCollisionEnter", new Collision(b.gameObject), new Collision(a.gameObject));
          }
        }
      }
      foreach (var (a, b) in _contacts.Where(pair => !contacts.Contains(pair))) {
        if (a != null && b != null && (a.isTrigger || b.isTrigger)) {
          Notify(a, b, "OnTriggerExit", b, a);
        }
      }
      _contacts = contacts;
    }

    private static void Notify(Collider a, Collider b, string message, object toA, object toB) {
      foreach (var component in a.gameObject.components.ToList()) {
        PlayerLoop.Send(component, message, toA);
      }
      foreach (var component in b.gameObject.components.ToList()) {
        PlayerLoop.Send(component, message, toB);
      }
    }

    private static bool Overlap(Collider a, Collider b) {
      Bounds(a, out var minA, out var maxA, out var radiusA);
      Bounds(b, out var minB, out var maxB, out var radiusB);
      float radius = radiusA + radiusB;
      float distance = 0;
      float largestGap = float.MinValue;
      foreach (var (gapLow, gapHigh) in new[] {(minB.x - maxA.x, minA.x - maxB.x), (minB.y - maxA.y, minA.y - maxB.y), (minB.z - maxA.z, minA.z - maxB.z)}) {
        float gap = Math.Max(gapLow, gapHigh);
        largestGap = Math.Max(largestGap, gap);
        distance += gap > 0 ? gap * gap : 0;
      }
      return radius > 0 ? distance < radius * radius : largestGap < 0;
    }

    /// <summary>
    /// A sphere is its center with its radius; a box its world bounds with radius 0.
    /// </summary>
    private static void Bounds(Collider collider, out Vector3 min, out Vector3 max, out float radius) {
      var m = collider.transform.localToWorldMatrix;
      Vector3 center = m.c3;
      if (collider is SphereCollider sphere) {
        min = max = center;
        radius = sphere.radius * Math.Max(((Vector3)m.c0).magnitude, Math.Max(((Vector3)m.c1).magnitude, ((Vector3)m.c2).magnitude));
        return;
      }
      var extents = (Abs(m.c0) + Abs(m.c1) + Abs(m.c2)) * 0.5f;
      min = center - extents;
      max = center + extents;
      radius = 0;
    }

    private static Vector3 Abs(Vector3 v) {
      return new Vector3(Math.Abs(v.x), Math.Abs(v.y), Math.Abs(v.z));
    }
  }
}
