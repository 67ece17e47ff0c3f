using System;
using System.Linq;
using Assets.Scripts.Level;
using Codevember16;
using Codevember16.LevelSimulation;
using Newtonsoft.Json;
using UnityEngine;
using UnityEngine.UI;
using Xunit;
using Object = UnityEngine.Object;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Each test starts a clean engine and loads the game scene as the example builds it.
/// </summary>
public class GameTests {
  public GameTests() {
    PlayerPrefs.DeleteAll();
    GameScene.Load();
  }

  private static FlyingSheepComponent Sheep {
    get {
      return Object.FindObjectOfType<FlyingSheepComponent>();
    }
  }

  private static LevelController LevelController {
    get {
      return Object.FindObjectOfType<LevelController>();
    }
  }

  private static void Run(string commands) {
    foreach (var command in commands.Split(';')) {
      Assert.True(Commands.Execute(command), command);
    }
  }

  private static void LoadLevel(int sheepX, int sheepY, params string[] obstacles) {
    LevelController.ClearLevelFromObstacles();
    GameLogic.LoadLevelFromTextAsset(new TextAsset("{\"Sheep\": {\"SheepzWorldSpacePosition\": {\"x\": " + sheepX +
        ", \"y\": " + sheepY + "}}, \"Obstacles\": [" + string.Join(",", obstacles) + "]}"));
  }

  private static string Field(int x, int y, Polarity polarity) {
    return "{\"SheepzWorldSpacePosition\": {\"x\": " + x + ", \"y\": " + y + "}, \"Polarity\": \"" + polarity +
           "\", \"Gravity\": {\"Mass\": 20, \"Range\": 5, \"StrengthOfAttraction\": 1}}";
  }

  [Fact]
  public void StartLoadsTheFirstLevelPlaysMusicAndScalesTheCamera() {
    LevelController.Dimensions = new Vector2(64, 18);
    Run("wait 0.06");
    Assert.Equal("1 Push Off", GameLogic.Instance.LevelName.text);
    var obstacle = Assert.Single(LevelController.Obstacles);
    Assert.Equal(new Vector2(2, 9), obstacle.SheepzWorldSpacePosition);
    Assert.Equal(Polarity.Positive, obstacle.Polarity);
    var sound = GameObject.Find("Sound").GetComponent<AudioSource>();
    Assert.True(sound.isPlaying);
    Assert.Equal("cv3_gamemenu", sound.clip.name);
    Assert.Equal(60, CameraController.Instance.Camera.fieldOfView);
  }

  [Fact]
  public void GravityPushesTheSameAndPullsTheOtherOrNeutralPolarity() {
    Run("wait 0.06");
    foreach (var (polarity, direction) in new[] {(Polarity.Positive, 1), (Polarity.Negative, -1), (Polarity.Neutral, -1)}) {
      LoadLevel(13, 9, Field(10, 9, polarity));
      Run("wait 0.2");
      Assert.Equal(direction, Math.Sign(Sheep.SheepzWorldSpacePosition.x - 13));
    }
    LoadLevel(13, 9, Field(10, 9, Polarity.Positive));
    Run("wait 0.1");
    var gravity = LevelController.Obstacles[0].Gravity;
    Assert.Equal(new SpaceObject[] {Sheep}, gravity.AffectingObjects);
    Assert.True(gravity.LastAppliedForceDictionary[Sheep].x > 0);
    Run("wait 3");
    Assert.True(Sheep.SheepzWorldSpacePosition.x > 15);
    Assert.Empty(gravity.AffectingObjects);
    Assert.Empty(gravity.LastAppliedForceDictionary);
  }

  [Fact]
  public void PolaritySwapsTheModelsAndLaterTheFieldColours() {
    Run("wait 0.06");
    LoadLevel(20, 9, Field(5, 5, Polarity.Positive), Field(5, 14, Polarity.Neutral));
    Run("wait 0.06");
    Color FieldColour(int index) {
      return LevelController.Obstacles[index].Gravity.VisibleGravitationField.GetComponent<Renderer>().material.color;
    }
    Assert.Equal(new Color(1, 0, 0, 0.125f), FieldColour(0));
    Run("polarity");
    Assert.Equal(Polarity.Negative, Sheep.Polarity);
    Assert.True(Sheep.transform.GetChild(0).gameObject.activeSelf);
    Assert.False(Sheep.transform.GetChild(1).gameObject.activeSelf);
    Run("wait 0.08");
    Assert.Equal(new Color(0, 0, 1, 0.125f), FieldColour(0));
    Assert.Equal(new Color(0.5f, 0.5f, 0.5f, 0.125f), FieldColour(1));
    var oldScene = ((Func<WeakReference[]>)(() => new[] {new WeakReference(LevelController.Obstacles[0].Gravity), new WeakReference(LevelController)}))();
    GameScene.Load();
    Run("wait 0.06;polarity");
    GC.Collect();
    Assert.DoesNotContain(oldScene, reference => reference.IsAlive);
  }

  [Fact]
  public void ReachingTheGoalAwardsOnceAndShowsThePopup() {
    Run("wait 6");
    Assert.Equal(10, ScoreCounter.Instance.Points);
    Assert.Equal(10, PlayerPrefs.GetInt("HIGHSCORE"));
    Assert.Equal(1, GameLogic.Instance.LevelFinished.GetComponent<CanvasGroup>().alpha);
    Assert.Equal("10", GameObject.Find("PopUpWindow/Text").GetComponent<Text>().text);
    Assert.False(GameObject.Find("Menu").GetComponent<Button>().interactable);
  }

  [Fact]
  public void ResetPutsTheSheepBackAndLowersTheAward() {
    Run("wait 1;reset");
    Assert.Equal(new Vector2(5, 9), Sheep.SheepzWorldSpacePosition);
    Assert.Equal(0, Sheep.GetComponent<Rigidbody>().velocity.magnitude);
    Run("wait 1;reset;wait 6");
    Assert.Equal(8, ScoreCounter.Instance.Points);
    Assert.False(GameObject.Find("Menu").GetComponent<Button>().interactable);
    Run("reset");
    Assert.True(GameObject.Find("Menu").GetComponent<Button>().interactable);
  }

  [Fact]
  public void NextLevelReplacesTheLevelAndTheLastOpensTheFinishBox() {
    Run("wait 0.06;next");
    Assert.Equal("2 Wolf Pack", GameLogic.Instance.LevelName.text);
    Assert.Equal(new[] {new Vector2(30, 2), new Vector2(20, 15)}, LevelController.Obstacles.Select(o => o.SheepzWorldSpacePosition));
    Run("next");
    Assert.Equal("3 Gray Zone", GameLogic.Instance.LevelName.text);
    Assert.False(Object.FindObjectOfType<FinishMessage>().FinishBox.activeSelf);
    Run("next");
    Assert.True(Object.FindObjectOfType<FinishMessage>().FinishBox.activeSelf);
  }

  [Fact]
  public void CameraTogglesBetweenFollowViewAndOverview() {
    var camera = CameraController.Instance;
    Run("wait 0.06;camera;wait 2.5");
    Assert.Equal(110, camera.Camera.fieldOfView);
    Assert.Equal(Sheep.transform.position.x, camera.transform.position.x, 3);
    Assert.True(camera.transform.position.z < Sheep.transform.position.z);
    Run("camera;wait 2.1");
    Assert.Equal(30, camera.Camera.fieldOfView);
    Assert.Equal(new Vector3(16, 60, 9).ToString(), camera.transform.position.ToString());
  }

  [Fact]
  public void SavedLevelLoadsBackTheSameObstaclesSheepAndGoal() {
    Run("wait 0.06;next");
    var json = JsonConvert.SerializeObject(LevelController.Level);
    Assert.DoesNotContain("transform", json);
    Assert.DoesNotContain("AffectingObjects", json);
    var saved = JsonConvert.SerializeObject(LevelController.Obstacles);
    LevelController.ClearLevelFromObstacles();
    LevelController.Goal.GetComponent<GameObjectPositioner>().SheepzWorldSpacePosition = new Vector2(0, 0);
    Sheep.CopyValues(new JsonSheepzsObject());
    GameLogic.LoadLevelFromTextAsset(new TextAsset(json));
    Assert.Equal(saved, JsonConvert.SerializeObject(LevelController.Obstacles));
    Assert.Contains("\"Mass\":40.0,\"Range\":6.0,\"StrengthOfAttraction\":1.0", saved);
    Assert.Equal(new Vector2(27, 4), Sheep.StartPosition);
    Assert.Equal(new Vector2(12, 14), LevelController.Goal.GetComponent<GameObjectPositioner>().SheepzWorldSpacePosition);
  }

  [Fact]
  public void ForceSignRepelsOnlyEqualPolaritiesThatAreNotNeutral() {
    foreach (Polarity a in Enum.GetValues(typeof(Polarity))) {
      foreach (Polarity b in Enum.GetValues(typeof(Polarity))) {
        Assert.Equal(a == b && a != Polarity.Neutral ? -1 : 1, Gravity.GetForceSign(a, b));
      }
    }
  }

  [Fact]
  public void AwardScoreHasAFloorBothTypesAndKeepsABetterHighScore() {
    Run("wait 0.06");
    PlayerPrefs.SetInt("HIGHSCORE", 100);
    ScoreCounter.Instance.AwardScore(ScoreCounter.EScoreType.FullLevel, 12);
    Assert.Equal(1, ScoreCounter.Instance.Points);
    ScoreCounter.Instance.AwardScore(ScoreCounter.EScoreType.IntermediateGoal, 12);
    Assert.Equal(6, ScoreCounter.Instance.Points);
    Assert.Equal(100, PlayerPrefs.GetInt("HIGHSCORE"));
  }

  [Fact]
  public void GridCellsLieOverTheLevelAndRecordTheSheepBelowTheFirstRow() {
    var grid = Object.FindObjectOfType<LevelGrid>();
    var cells = grid.GetComponentsInChildren<CellObject>();
    Assert.Equal(144, cells.Length);
    Run("wait 0.06");
    Assert.Equal("(1.00, 17.00)", cells[0].SheepzWorldPosition.ToString());
    Assert.Equal("(31.00, 1.00)", cells[143].SheepzWorldPosition.ToString());
    LoadLevel(17, 11, Field(17, 8, Polarity.Positive));
    Run("wait 3");
    Assert.True(Sheep.SheepzWorldSpacePosition.y > 18);
    Assert.Contains(Sheep, cells[24].EnteredObjects);
    Assert.Contains(Sheep, cells[16 + 8].EnteredObjects);
    Assert.Empty(cells[8].EnteredObjects);
  }

  [Fact]
  public void BulletsSpreadCountFieldsAndVanish() {
    Run("wait 0.06");
    LoadLevel(16, 2, Field(16, 9, Polarity.Neutral));
    Bullet.Rnd = new Random(1);
    Run("simulate 5;wait 0.1");
    var bullets = Object.FindObjectsOfType<Bullet>().OrderBy(b => b.MyIdx).ToArray();
    Assert.Equal(new[] {"Bullet_0", "Bullet_1", "Bullet_2", "Bullet_3", "Bullet_4"}, bullets.Select(b => b.name));
    Assert.Equal(new[] {-80f, -40, 0, 40, 80}, bullets.Select(b => b.Direction.x));
    Run("wait 2");
    Assert.True(bullets[0].transform.position.x < bullets[1].transform.position.x);
    Assert.True(bullets[3].transform.position.x < bullets[4].transform.position.x);
    Assert.True(bullets[2] == null);
    Assert.Equal(1, bullets[2].GravityCounter);
    Assert.True(bullets[2].transform.position.z < 9);
    Run("wait 1");
    Assert.True(bullets[4] == null);
    Assert.True(bullets[4].transform.position.z > 18);
  }
}
