/*
 * Unity projectile that counts its own entries into Gravity triggers through a static event, picks
 * a spread-out direction at Start from its index and the shared bullet count, and destroys itself
 * on leaving the LevelGrid bounds or hitting a Gravity object.
 */
using System;
using UnityEngine;
using UnityEngine.Events;
using Random = System.Random;

namespace Codevember16.LevelSimulation {
  public class Bullet : SpaceObject {
    public static int NumBullets;

    public Vector3 Direction;
    public int MyIdx;
    public int GravityCounter;
    public Vector2 LastGridIndex;

    public static Random Rnd = new Random();

    private UnityAction<Gravity, SpaceObject> _onGravityEnter;

    private void Awake() {
      _onGravityEnter = (grav, spaceObj) => {
        if (spaceObj == this) {
          GravityCounter++;
        }
      };
      Gravity.StaticOnTriggerEnterEvent.AddListener(_onGravityEnter);
    }

    private void OnDestroy() {
      // Unsubscribing keeps the static event from calling this lambda after the bullet is
      // destroyed.
      Gravity.StaticOnTriggerEnterEvent.RemoveListener(_onGravityEnter);
    }

    private void Start() {
      name = $"Bullet_{MyIdx}";

      float randomNum = NextFloat();
      // Spreads x from -80 to 80; with NumBullets 5 the step is 40, so MyIdx 0 to 4 gives -80,
      // -40, 0, 40, 80, and Max avoids dividing by zero.
      float posIncrement = 160f / Math.Max(NumBullets - 1, 1);
      Direction.x = (MyIdx * posIncrement) - 80;
      Direction.y = 0;
      Direction.z = randomNum * 500;
    }

    private void Update() {
      bool xIsInAir = transform.position.x > FindObjectOfType<LevelGrid>().BottomLeft.x &&
                      transform.position.x < FindObjectOfType<LevelGrid>().TopRight.x;
      // The grid's 2D y bounds are checked against world z.
      bool zIsInAir = transform.position.z > FindObjectOfType<LevelGrid>().BottomLeft.y &&
                      transform.position.z < FindObjectOfType<LevelGrid>().TopRight.y;

      if (!xIsInAir || !zIsInAir) {
        Destroy(gameObject);
      }
    }

    private void OnCollisionEnter(Collision other) {
      if (other.gameObject.GetComponent<Gravity>() != null) {
        Destroy(gameObject);
      }
    }

    private float NextFloat() {
      return (float)Rnd.NextDouble();
    }
  }
}
