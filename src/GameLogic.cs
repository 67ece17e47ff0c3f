/*
 * Drives level progression. At Start it loads the level at the index stored in PlayerPrefs, and
 * when the flying sheep hits an object named Goal it awards the full-level score and shows the
 * finish popup. Levels are JSON text assets that are deserialized into Level objects. Their sheep
 * values are copied onto the scene's sheep, and ObstacleFactory rebuilds their obstacles under the
 * obstacles container. Each reset counts as a try, and tries lower the level reward.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.UI;
using Codevember16;
using System.Collections.Generic;

public class GameLogic : MonoBehaviourSingleton<GameLogic> {
  public GameObject LevelFinished;
  public GameObject bg;
  public Text LevelName;

  public int CurrentLevelNum {
    get {
      return PlayerPrefs.GetInt("CurrentLevelNum");
    }
    set {
      PlayerPrefs.SetInt("CurrentLevelNum", value);
    }
  }

  protected override void Awake() {
    base.Awake();
    GameObject.FindObjectOfType<FlyingSheepComponent>().OnSpaceObjectHitEvent.AddListener(OnCollision);
    _numResets = 0;
    LevelFinished = GameObject.Find("Popup");
    bg = GameObject.Find("Background");
  }

  protected override void Start() {
    StartNextLevel();
  }

  int _numResets = 0;
  public bool IsSimulation = false;

  private void OnCollision(GameObject flyingGo, GameObject hittedGo) {
    if (hittedGo.name.Equals("Goal")) {
      // The reset count is passed as the tries count, so each reset since the level loaded lowers
      // the reward by one point.
      ScoreCounter.Instance.AwardScore(ScoreCounter.EScoreType.FullLevel, _numResets);

      LevelFinished.SetActive(true);
      LevelFinished.GetComponent<CanvasGroup>().alpha = 1;
      GameObject.Find("Menu").GetComponent<Button>().interactable = false;
      bg.SetActive(true);
      bg.GetComponent<CanvasGroup>().alpha = 1;
      GameObject.Find("PopUpWindow/Text").GetComponent<Text>().text =
		  ScoreCounter.Instance.Points.ToString();
    }
  }

  /// <summary>
  /// Counts a try and starts the sheep's own reset coroutine. It then waits three frames before
  /// adding the collision listener again.
  /// </summary>
  public IEnumerator ResetCurrentLevel() {
    _numResets += 1;
    StartCoroutine(FindObjectOfType<FlyingSheepComponent>().Reset());
    GameObject.Find("Menu").GetComponent<Button>().interactable = true;
    yield return null;
    yield return null;
    yield return null;
    FindObjectOfType<FlyingSheepComponent>().OnSpaceObjectHitEvent.AddListener(OnCollision);
  }

  public void StartNextLevel() {
    StartCoroutine(ResetCurrentLevel());

    FindObjectOfType<LevelController>().ClearLevelFromObstacles();

    // Load next level
    var list = Extensions.LoadLevelList();
    // Finishes once the stored index is past the last list index. With 5 levels that is index 5.
    if (this.CurrentLevelNum > list.Count - 1) {
      Debug.Log("finished game!");
      GameObject.Find("Canvas").GetComponent<FinishMessage>().OpenFinishBox();
    } else {
      // The post-increment loads the current index and stores index + 1; for example, a stored 2
      // loads list[2] and leaves 3 for the next call.
      TextAsset textAssetNextLevel = list[Mathf.Min(this.CurrentLevelNum++, list.Count - 1)];

      LoadLevelFromTextAsset(textAssetNextLevel);
      GameObject.Find("Menu").GetComponent<Button>().interactable = true;
      // The coroutine started above has already counted one try before its first yield. Clearing
      // the count here starts the new level at zero tries.
      _numResets = 0;
      LevelName.text = textAssetNextLevel.name.Replace("_", " ");
    }
  }

  public void ResetCurrentLevelNum() {
    this.CurrentLevelNum = 0;
  }

  public static void LoadLevelFromTextAsset(TextAsset textAsset) {
    var levelObject = Newtonsoft.Json.JsonConvert.DeserializeObject<Level>(textAsset.text);

    // Datamember initialization
    FindObjectOfType<LevelController>().Sheep.CopyValues(levelObject.Sheep);

    foreach (var sheepzsObject in levelObject.Obstacles) {
      // Obstacles
      FindObjectOfType<ObstacleFactory>().CreateSheepzObjectFromJson(sheepzsObject, FindObjectOfType<LevelController>().ObstaclesContainer.transform);
    }
  }
}
