/*
 * Scene-side owner of the current level. It holds the obstacle, intermediate-goal and goal
 * containers, returns the live obstacles and the flying sheep, and creates a Level object on first
 * access. On each polarity-change event it swaps the player between its sheep and wolf child
 * models and sets the matching polarity, recording the wolf state in a static flag.
 */
using System.Collections.Generic;
using System.Linq;
using Codevember16;
using UnityEngine;
using UnityEngine.UI;

namespace Codevember16 {
  public class LevelController : MonoBehaviourSingleton<LevelController> {
    private Level _level;

    public GameObject SheepModel;
    public GameObject WolfModel;
    public GameObject PlayerSheep;

    [Newtonsoft.Json.JsonIgnore]
    public GameObject ObstaclesContainer;

    [Newtonsoft.Json.JsonIgnore]
    public GameObject IntermediateGoalsContainer;

    [Newtonsoft.Json.JsonIgnore]
    public GameObject Goal;

    private List<SpaceObject> _obstacles;

    public TextAsset LevelFile;

    public Difficulty Difficulty;

    public List<SpaceObject> IntermediateGoals = new List<SpaceObject>();

    public Vector2 Dimensions = Settings.ReferenceResolution;

    private void Awake() {
      ButtonsGameScene.OnPolarityChangeEvent.AddListener(ChangePolarity);
      // Each time this controller wakes, the stored level index is reset to 0, so progress starts
      // again at the first level.
      FindObjectOfType<GameLogic>().ResetCurrentLevelNum();
    }

    private void OnDestroy() {
      ButtonsGameScene.OnPolarityChangeEvent.RemoveListener(ChangePolarity);
    }

    private void ChangePolarity() {
      if (PlayerSheep == null) {
        PlayerSheep = FindObjectOfType<FlyingSheepComponent>().gameObject;
      }
      if (SheepModel == null) {
        // Child index 1 is taken as the sheep model and index 0 as the wolf, so the player
        // object's child order must match.
        SheepModel = PlayerSheep.transform.GetChild(1).gameObject;
      }
      if (WolfModel == null) {
        WolfModel = PlayerSheep.transform.GetChild(0).gameObject;
      }

      // The active model decides the switch: sheep becomes wolf with Negative polarity, and wolf
      // becomes sheep with Positive polarity.
      if (SheepModel.activeSelf) {
        WolfModel.SetActive(true);
        SheepModel.SetActive(false);
        PlayerSheep.GetComponent<FlyingSheepComponent>().Polarity = Polarity.Negative;
        DontDestroy.WasWolf = true;
      } else {
        WolfModel.SetActive(false);
        SheepModel.SetActive(true);
        PlayerSheep.GetComponent<FlyingSheepComponent>().Polarity = Polarity.Positive;
        DontDestroy.WasWolf = false;
      }
    }

    public Level Level {
      get {
        return _level ?? (_level = new Level());
      }
      set {
        _level = value;
      }
    }

    public List<SpaceObject> Obstacles {
      get {
        // Built from the container's children on every read, so it reflects the scene at the time
        // of the call.
        return ObstaclesContainer.GetComponentsInChildren<SpaceObject>().ToList();
      }
    }

    public FlyingSheepComponent Sheep {
      get {
        return FindObjectOfType<FlyingSheepComponent>();
      }
    }

    protected override void Start() {
      base.Start();
      CameraController.Instance.AdjustCameraToLevelDimensions(Dimensions);
    }

    public void ClearLevelFromObstacles() {
      foreach (var obstacle in ObstaclesContainer.GetComponentsInChildren<SpaceObject>()) {
        // DestroyImmediate removes the obstacles at once, so a level loaded later in the same
        // frame finds an empty container.
        DestroyImmediate(obstacle.gameObject);
      }
    }
  }
}
