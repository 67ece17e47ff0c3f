/*
 * Each cell updates its own position in sheepz world space every frame. It also keeps a list of
 * the attractable flying-sheep components that have entered its trigger, holding each one at most
 * once. Cells among the first CellCount.x children of their parent ignore these entries.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Codevember16;
using UnityEngine;
using UnityEngine.UI;

namespace Assets.Scripts.Level {
  public class CellObject : MonoBehaviour {
    public Vector2 SheepzWorldPosition;
    public List<FlyingSheepComponent> EnteredObjects = new List<FlyingSheepComponent>();

    private BoxCollider _collider;

    public BoxCollider Collider {
      get {
        if (_collider == null) {
          _collider = GetComponent<BoxCollider>();
        }

        return _collider;
      }
    }

    public Color Color {
      get {
        return gameObject.GetComponent<Renderer>().material.color;
      }
      set {
        gameObject.GetComponent<Renderer>().material.color = value;
      }
    }

    private void Update() {
      SheepzWorldPosition = transform.ToSheepzWorldSpace().XZ();
    }

    private void OnTriggerEnter(Collider other) {
      // The grid is looked up again on every trigger entry. With CellCount.x = 100, sibling
      // indices 0 through 99 return here.
      if (transform.GetSiblingIndex() < FindObjectOfType<LevelGrid>().CellCount.x)
        return;

      if (other.GetComponent<FlyingSheepComponent>() != null) {
        var flyingSheepComponent = other.GetComponent<FlyingSheepComponent>();
        if (flyingSheepComponent.IsAttractable) {
          if (!EnteredObjects.Contains(flyingSheepComponent)) {
            EnteredObjects.Add(flyingSheepComponent);
          }
        }
      }
    }
  }
}
