/*
 * Builds one obstacle from its level-file JSON form. The obstacle is a space object placed in the
 * level plane with the file's polarity. A child object's trigger sphere and renderer form the
 * visible gravity field. The file's mass, range and strength are copied onto the obstacle's
 * Gravity, so the JSON's Gravity part must be present.
 */
using UnityEngine;

namespace Codevember16 {
  public class ObstacleFactory : MonoBehaviour {
    /// <summary>
    /// Makes an obstacle under parent: a space object with its gravity field, a solid body, and a
    /// child sphere that shows the field.
    /// </summary>
    public SpaceObject CreateSheepzObjectFromJson(JsonSheepzsObject sheepzsObject, Transform parent) {
      var obstacle = new GameObject("Obstacle", typeof(SpaceObject), typeof(Gravity), typeof(BoxCollider));
      obstacle.transform.parent = parent;
      obstacle.GetComponent<SphereCollider>().isTrigger = true;
      var spaceObject = obstacle.GetComponent<SpaceObject>();
      spaceObject.SheepzWorldSpacePosition = sheepzsObject.SheepzWorldSpacePosition;
      spaceObject.Polarity = sheepzsObject.Polarity;

      var field = new GameObject("GravitationField", typeof(SphereCollider), typeof(Renderer));
      field.transform.parent = obstacle.transform;
      // Set after the parent, because the parent setter keeps the world position; this puts the
      // field on the obstacle's centre.
      field.transform.localPosition = Vector3.zero;
      field.GetComponent<SphereCollider>().isTrigger = true;

      var gravity = obstacle.GetComponent<Gravity>();
      gravity.VisibleGravitationField = field.GetComponent<SphereCollider>();
      gravity.Mass = sheepzsObject.Gravity.Mass;
      gravity.Range = sheepzsObject.Gravity.Range;
      gravity.StrengthOfAttraction = sheepzsObject.Gravity.StrengthOfAttraction;
      return spaceObject;
    }
  }
}
