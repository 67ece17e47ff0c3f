/*
 * Builds the game scene in code and hands the build to PlayerLoop.LoadScene. Build makes the
 * camera, the UI canvas, one object carrying the game-logic components, and the level controller
 * with its containers and goal. It then makes the player object with two model children, the music
 * source, and a level grid filled from an inactive cell template. The grid is sized from
 * LevelController.Dimensions, so the controller is made first. The names and child orders set here
 * are the ones Commands.Status looks up.
 */
using System;
using Assets.Scripts.Level;
using Codevember16;
using Codevember16.LevelSimulation;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Builds the game scene's objects as the scene file holds them. Blank objects stand for the
/// models; nothing is drawn.
/// </summary>
public static class GameScene {
  public static void Load() {
    PlayerLoop.LoadScene(Build);
  }

  private static void Build() {
    // Euler(90, 0, 0) turns forward (0, 0, 1) into (0, -1, 0), so the camera looks straight down
    // on the level plane; (16, 9) is the middle of a 32 by 18 level, the size of
    // Settings.ReferenceResolution.
    var camera = new GameObject("Main Camera", typeof(Camera), typeof(CameraController));
    camera.GetComponent<Camera>().fieldOfView = 30;
    camera.transform.position = new Vector3(16, 60, 9);
    camera.transform.rotation = Quaternion.Euler(90, 0, 0);

    var canvas = new GameObject("Canvas", typeof(FinishMessage));
    var finishBox = Child(canvas, "FinishBox");
    finishBox.SetActive(false);
    canvas.GetComponent<FinishMessage>().FinishBox = finishBox;
    var levelName = Child(canvas, "LevelName", typeof(Text)).GetComponent<Text>();
    Child(canvas, "Menu", typeof(Button));
    var popup = Child(canvas, "Popup", typeof(CanvasGroup));
    popup.GetComponent<CanvasGroup>().alpha = 0;
    // Status finds this object by the path "PopUpWindow/Text", which GameObject.Find matches from
    // the last name back through the parents.
    Child(Child(popup, "PopUpWindow"), "Text", typeof(Text));
    Child(canvas, "Background", typeof(CanvasGroup)).GetComponent<CanvasGroup>().alpha = 0;

    var gameLogic = new GameObject("GameLogic", typeof(GameLogic), typeof(ScoreCounter), typeof(ButtonsGameScene),
        typeof(ObstacleFactory), typeof(BulletSimulation));
    gameLogic.GetComponent<GameLogic>().LevelName = levelName;

    var levelController = new GameObject("LevelController", typeof(LevelController)).GetComponent<LevelController>();
    levelController.ObstaclesContainer = Child(levelController.gameObject, "Obstacles");
    levelController.IntermediateGoalsContainer = Child(levelController.gameObject, "IntermediateGoals");
    levelController.Goal = new GameObject("Goal", typeof(GoalComponent), typeof(SphereCollider));
    levelController.Goal.GetComponent<SphereCollider>().isTrigger = true;
    levelController.Goal.GetComponent<SphereCollider>().radius = 1.5f;

    var sheep = new GameObject("FlyingSheep", typeof(FlyingSheepComponent), typeof(Rigidbody), typeof(SphereCollider), typeof(RocketMover));
    // Made first so that it is child 0, which Status reads; it starts inactive, so the sheep model
    // shows.
    Child(sheep, "WolfModel", typeof(Renderer)).SetActive(false);
    Child(sheep, "SheepModel", typeof(Renderer));

    new GameObject("Sound", typeof(AudioSource), typeof(Music));

    var size = levelController.Dimensions;
    var prefabs = new GameObject("Prefabs");
    // The holder is inactive, so the template cell under it is inactive in the hierarchy.
    prefabs.SetActive(false);
    var cell = Child(prefabs, "Cell", typeof(RectTransform), typeof(CellObject), typeof(BoxCollider), typeof(Renderer));
    cell.GetComponent<BoxCollider>().isTrigger = true;
    cell.transform.localScale = new Vector3(1, 1, 2);
    var grid = new GameObject("LevelGrid", typeof(RectTransform), typeof(LevelGrid));
    var levelGrid = grid.GetComponent<LevelGrid>();
    grid.GetComponent<RectTransform>().sizeDelta = size;
    grid.transform.rotation = Quaternion.Euler(90, 0, 0);
    levelGrid.Positioner.SheepzWorldSpacePosition = new Vector2(size.x / 2, size.y / 2);
    levelGrid.BottomLeft = new Vector2(0, 0);
    levelGrid.TopRight = size;
    levelGrid.CellCount = new Vector2(16, 9);
    levelGrid.CellObject = cell;
    // Splits the level into 16 by 9 cells; a 32 by 18 level gives cells of 2 by 2.
    levelGrid.GridLayoutGroup.cellSize = new Vector2(size.x / 16, size.y / 9);
    levelGrid.FillGrid();
  }

  /// <summary>
  /// The parent setter keeps the world position, so each child stays at the world origin, which
  /// here is also where each of its parents sits.
  /// </summary>
  private static GameObject Child(GameObject parent, string name, params Type[] components) {
    var child = new GameObject(name, components);
    child.transform.parent = parent.transform;
    return child;
  }
}
