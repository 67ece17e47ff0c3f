/*
 * Turns a sphere trigger of radius Range into a field that pushes or pulls the attractable space
 * objects inside it. The direction depends on the owning SpaceObject's polarity compared with
 * theirs. On each physics step an overlapping object gets a force along the line between the
 * centers, scaled by StrengthOfAttraction and this body's mass and weakening with distance. The
 * last force applied to each object is kept for readers. Enter, stay and exit are broadcast on
 * three static events shared by all fields, and a translucent sphere shows the field colored by
 * polarity.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Events;
using Object = UnityEngine.Object;

namespace Codevember16 {
  /// <summary>
  /// This class describes a gravity field.
  /// </summary>
  [RequireComponent(typeof(SphereCollider))]
  [RequireComponent(typeof(Rigidbody))]
  [ExecuteInEditMode]
  [Newtonsoft.Json.JsonConverter(typeof(JsonPascalCasePropertyAndFieldConverter))]
  public class Gravity : MonoBehaviour {

    private Rigidbody _rigidBody;
    /// <summary>
    /// The SpaceObject whose polarity this field uses, taken from this object or, failing that,
    /// from its parent.
    /// </summary>
    private SpaceObject _spaceObject;

    private SphereCollider _sphereCollider;

    /// <summary>
    /// These events are static, so listeners hear every gravity field in the scene, and the field
    /// is passed as the first argument.
    /// </summary>
    [Newtonsoft.Json.JsonIgnore]
    public static GravityEvent StaticOnTriggerEnterEvent = new GravityEvent();

    [Newtonsoft.Json.JsonIgnore]
    public static GravityEvent StaticOnTriggerExitEvent = new GravityEvent();

    [Newtonsoft.Json.JsonIgnore]
    public static GravityEvent StaticOnTriggerStaysEvent = new GravityEvent();

    /// <summary>
    /// Reads and writes the rigidbody's mass, which also scales the force in OnTriggerStay. It
    /// works only after Awake has cached the rigidbody.
    /// </summary>
    public float Mass {
      get {
        return _rigidBody.mass;
      }
      set {
        _rigidBody.mass = value;
      }
    }

    /// <summary>
    /// Stores all affected objects.
    /// </summary>
    [Newtonsoft.Json.JsonIgnore]
    public List<SpaceObject> AffectingObjects = new List<SpaceObject>();

    /// <summary>
    /// Last applied force dictionary.
    /// </summary>
    [Newtonsoft.Json.JsonIgnore]
    public Dictionary<SpaceObject, Vector3> LastAppliedForceDictionary = new Dictionary<SpaceObject, Vector3>();

    [Newtonsoft.Json.JsonIgnore]
    public SphereCollider VisibleGravitationField;
  
    /// <summary>
    /// Copied into the trigger radius every frame and used as the half-width of the visible sphere,
    /// so radius 10 gives a sphere 20 units across.
    /// </summary>
    public float Range = 10.0f;     // Range of the gravitational field

    public float StrengthOfAttraction = 1.0f;
    private bool _gravisDisplayedOnce = false;
    private UnityAction _onPolarityChange;

    /// <summary>
    /// UnityEngine Awake.
    /// </summary>
    private void Awake() {

      // Kept in a field so that OnDestroy removes the same delegate instance that was added.
      _onPolarityChange = () => {
        StartCoroutine(UpdateVisibleGravitationalFieldSphereAfterFrames());
      };
      ButtonsGameScene.OnPolarityChangeEvent.AddListener(_onPolarityChange);

      _spaceObject = GetComponent<SpaceObject>();
      if (_spaceObject == null) {
        _spaceObject = transform.parent.GetComponent<SpaceObject>();
      }

      _rigidBody = GetComponent<Rigidbody>();
      _sphereCollider = GetComponent<SphereCollider>();

      UpdateVisibleGravitationalFieldSphere();
    }

    private void Start() {
      UpdateVisibleGravitationalFieldSphere();
    }

    private void OnDestroy() {
      ButtonsGameScene.OnPolarityChangeEvent.RemoveListener(_onPolarityChange);
    }

    private IEnumerator UpdateVisibleGravitationalFieldSphereAfterFrames(int frameCount = 2) {
      // The loop yields frameCount + 1 times, so the default of 2 waits three frames before
      // recoloring.
      for (int i = 0; i <= frameCount; i++) {
        yield return null;
      }

      UpdateVisibleGravitationalFieldSphere();
    }

    /// <summary>
    /// UnityEngine Update.
    /// Ensures the sphere radius is the same as the energy field radius.
    /// </summary>
    void Update() {
      // This also runs in edit mode, so changing Range in the inspector resizes the trigger at
      // once.
      _sphereCollider.radius = Range;
      if (Application.isPlaying && !_gravisDisplayedOnce) {
        _gravisDisplayedOnce = true;
        UpdateVisibleGravitationalFieldSphere();
      }
    }

    private void UpdateVisibleGravitationalFieldSphere() {
      if (VisibleGravitationField != null) {
        VisibleGravitationField.transform.localScale = new Vector3(Range * 2, Range * 2, Range * 2);
        Color c = new Color();
        switch (_spaceObject.Polarity) {
          case Polarity.Positive:
          case Polarity.Negative:
            // A charged field shows blue when its polarity differs from the flying sheep's and red
            // when it matches. Matching charges are the only pairs GetForceSign pushes apart, so
            // red marks a field that repels the sheep.
            c = (_spaceObject.Polarity != Object.FindObjectOfType<FlyingSheepComponent>().Polarity) ? Color.blue : Color.red;
            break;
          case Polarity.Neutral:
            c = Color.grey;
            break;
        }
        c.a = 0.125f;
        VisibleGravitationField.GetComponent<Renderer>().material.color = c;
      }
    }

    /// <summary>
    /// UnityEngine OnTriggerEnter.
    /// </summary>
    /// <param name="other">The other collider.</param>
    void OnTriggerEnter(Collider other) {
      var otherComponent = other.GetComponent<SpaceObject>();
      if (otherComponent != null) {
        StaticOnTriggerEnterEvent.Invoke(this, otherComponent);
      }

      if (otherComponent != null && otherComponent.IsAttractable) {
        // Only attractable objects are listed, with no duplicate check. OnTriggerExit removes one
        // entry for any space object.
        AffectingObjects.Add(otherComponent);
      }
    }

    /// <summary>
    /// UnityEngine OnTriggerStay: Called each frame where another collider is
    /// overlapping this collider. This is where we will control the velocity and movement of the object
    /// </summary>
    /// <param name="other">The other collider.</param>
    void OnTriggerStay(Collider other) {
      var otherComponent = other.GetComponent<SpaceObject>();
      if (otherComponent != null) {
        StaticOnTriggerStaysEvent.Invoke(this, otherComponent);
        if (otherComponent.IsAttractable) {
          float forceSign = GetForceSign(_spaceObject.Polarity, otherComponent.Polarity);
          Vector3 dirVector = transform.position - other.transform.position;
          // The vector points from the other object to this field's center. Dividing by the
          // squared length leaves a magnitude of strength × mass / distance; for example, strength
          // 1 and mass 2 at distance 4 gives 0.5.
          Vector3 c = this.StrengthOfAttraction * dirVector / dirVector.sqrMagnitude * _rigidBody.mass;
          // The signed force is stored before it is applied, so readers see the value used this
          // step. A sign of +1 pulls the object in and -1 pushes it out.
          LastAppliedForceDictionary[otherComponent] = forceSign * c;
          other.GetComponent<Rigidbody>().AddForce(forceSign * c);
        }
      }
    }

    /// <summary>
    /// UnityEngine OnTriggerExit
    /// </summary>
    /// <param name="other">The other collider.</param>
    void OnTriggerExit(Collider other) {
      var otherComponent = other.GetComponent<SpaceObject>();
      if (otherComponent != null) {
        StaticOnTriggerExitEvent.Invoke(this, otherComponent);
        AffectingObjects.Remove(otherComponent);
        // Dropping the entry on exit keeps the dictionary limited to objects that are still inside
        // the field.
        LastAppliedForceDictionary.Remove(otherComponent);
      }
    }

    void OnDrawGizmos() {
      Gizmos.color = Color.cyan;
      Gizmos.DrawWireSphere(transform.position, Range);
    }

    /// <summary>
    /// Returns -1 only when both polarities are Positive or both are Negative. Every other pair,
    /// including any pair with a Neutral side, gives 1, which attracts.
    /// </summary>
    public static float GetForceSign(Polarity polarity, Polarity otherPolarity) {
      float sign = 1.0f;
      switch (polarity) {
        case Polarity.Positive:
          switch (otherPolarity) {
            case Polarity.Positive:
              sign = -1.0f;
              break;
            case Polarity.Negative:
              sign = 1.0f;
              break;
            case Polarity.Neutral:
              sign = 1.0f;
              break;
          }
          break;
        case Polarity.Negative:
          switch (otherPolarity) {
            case Polarity.Positive:
              sign = 1.0f;
              break;
            case Polarity.Negative:
              sign = -1.0f;
              break;
            case Polarity.Neutral:
              sign = 1.0f;
              break;
          }
          break;
        case Polarity.Neutral:
          switch (otherPolarity) {
            case Polarity.Positive:
              sign = 1.0f;
              break;
            case Polarity.Negative:
              sign = 1.0f;
              break;
            case Polarity.Neutral:
              sign = 1.0f;
              break;
          }
          break;
      }
      return sign;
    }
  }
}
