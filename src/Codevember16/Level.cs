/*
 * A JSON-serializable level description that moves data between saved levels and the live scene.
 * On first read, each getter takes a snapshot of the scene and caches it, turning scene objects
 * into JSON objects by serializing and then deserializing them. The setters push values back into
 * the scene through the LevelController and ObstacleFactory, which are looked up on demand. A
 * cached snapshot is not refreshed from the scene.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Events;

namespace Codevember16 {
  public class Level {
    public float[,] HeatMap;	//array für heatmap

    private LevelController _levelController;
    private ObstacleFactory _obstacleFactory;

    public Vector2 Dimensions = Settings.ReferenceResolution;

    [Newtonsoft.Json.JsonIgnore]
    public LevelController LevelController {
      get {
        if (_levelController == null) {
          _levelController = CoroutineUtils.FindObjectOfType<LevelController>();
        }

        return _levelController;
      }
    }

    [Newtonsoft.Json.JsonIgnore]
    public ObstacleFactory ObstacleFactory {
      get {
        if (_obstacleFactory == null) {
          _obstacleFactory = CoroutineUtils.FindObjectOfType<ObstacleFactory>();
        }

        return _obstacleFactory;
      }
    }

    public Difficulty Difficulty;

    private List<JsonSheepzsObject> _obstacles;

    public List<JsonSheepzsObject> Obstacles {
      get {
        if (_obstacles == null) {
          // The JSON round trip turns the scene's SpaceObject components into detached
          // JsonSheepzsObject copies, cached after the first read.
          _obstacles = Newtonsoft.Json.JsonConvert.DeserializeObject<List<JsonSheepzsObject>>(
              Newtonsoft.Json.JsonConvert.SerializeObject(LevelController.Obstacles));
        }
        return _obstacles;
      }
      // Assigning a list spawns one scene object per entry under the obstacles container, in
      // addition to anything already there, and then caches the given list.
      set {
        var obstacles = new List<SpaceObject>();
        foreach (var jsonSheepzsObstacleObject in value) {
          var o = ObstacleFactory.CreateSheepzObjectFromJson(jsonSheepzsObstacleObject, this.LevelController.ObstaclesContainer.transform);
          obstacles.Add(o);
        }
        _obstacles = value;
      }
    }

    private JsonSheepzsObject _sheep;
    public JsonSheepzsObject Sheep {
      get {
        if (_sheep == null) {
          _sheep =
              Newtonsoft.Json.JsonConvert.DeserializeObject<JsonSheepzsObject>(
                 Newtonsoft.Json.JsonConvert.SerializeObject(LevelController.Sheep));
        }

        return _sheep;
      }
      set {
        _sheep = value;
        // The values are also copied onto the scene's flying sheep, so the cache and the scene
        // agree.
        LevelController.Sheep.CopyValues(value);
      }
    }

    private Vector2 _goalSheepzWorldPosition;

    public Vector2 GoalSheepzWorldPosition {
      get {
        // Both tests compare against zero, so a goal cached at exactly (0, 0) is read again from
        // the positioner on every access.
        if (_goalSheepzWorldPosition == default(Vector2) || _goalSheepzWorldPosition == new Vector2(0, 0)) {
          _goalSheepzWorldPosition = LevelController.Goal.GetComponent<GameObjectPositioner>().SheepzWorldSpacePosition;
        }
        return _goalSheepzWorldPosition;
      }
      set {
        _goalSheepzWorldPosition = value;
        LevelController.Goal.GetComponent<GameObjectPositioner>().SheepzWorldSpacePosition = value;
      }
    }

    public Quaternion GoalRotation {
      get {
        return LevelController.Goal.transform.rotation;
      }
      set {
        LevelController.Goal.transform.rotation = value;
      }
    }
  }
}
