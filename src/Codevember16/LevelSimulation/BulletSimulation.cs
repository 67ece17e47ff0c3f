using System.Collections;
using System.Collections.Generic;
using UnityEngine;

namespace Codevember16.LevelSimulation {
  /// <summary>
  /// Shoots bullets from the sheep's start, each pushed once along the Direction its Start sets.
  /// </summary>
  public class BulletSimulation : MonoBehaviour {
    public void Simulate(int numBullets) {
      StartCoroutine(Shoot(numBullets));
    }

    private IEnumerator Shoot(int numBullets) {
      Bullet.NumBullets = numBullets;
      var start = FindObjectOfType<FlyingSheepComponent>().StartPosition;
      var bullets = new List<Bullet>();
      for (int i = 0; i < numBullets; i++) {
        var bullet = new GameObject("Bullet", typeof(Rigidbody), typeof(SphereCollider), typeof(Bullet)).GetComponent<Bullet>();
        bullet.SheepzWorldSpacePosition = start;
        bullet.MyIdx = i;
        bullets.Add(bullet);
      }
      // Start runs before the bullets' first frame.
      yield return null;
      foreach (var bullet in bullets) {
        bullet.GetComponent<Rigidbody>().AddForce(bullet.Direction);
      }
    }
  }
}
