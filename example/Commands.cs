/*
 * Maps one line of console input onto the scene's own handlers, and builds a text report of what
 * the scene holds. Execute picks a command by its first word and its word count, then forwards it.
 * Status looks each object up by type or by name on every call and joins one line per fact. Both
 * expect the scene that GameScene builds to be loaded, because Status reads every object it looks
 * up.
 */
using System;
using System.Globalization;
using System.Linq;
using Assets.Scripts.Level;
using Codevember16;
using Codevember16.LevelSimulation;
using UnityEngine;
using UnityEngine.UI;
using Object = UnityEngine.Object;

/// <summary>
/// Turns typed commands into the scene's button presses, and tells what the screen shows.
/// </summary>
public static class Commands {
  /// <summary>
  /// Program prints this; quit is caught by Program's read loop, so Execute itself returns false
  /// for it.
  /// </summary>
  public const string Usage = "usage: polarity | reset | camera | next | wait SECONDS | simulate BULLETS | quit";

  /// <summary>
  /// Runs one command; false when it is not one.
  /// </summary>
  public static bool Execute(string line) {
    // Repeated spaces give no empty words, so a blank line gives an empty array and falls through
    // to default.
    var words = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
    float seconds = 0;
    int bullets = 0;
    // The when guards send a known word with the wrong number of arguments, such as "reset now",
    // to default, which returns false.
    switch (words.FirstOrDefault()) {
      case "polarity" when words.Length == 1:
        Object.FindObjectOfType<ButtonsGameScene>().OnPolarityChange();
        return true;
      case "reset" when words.Length == 1:
        Object.FindObjectOfType<ButtonsGameScene>().OnReset();
        return true;
      case "camera" when words.Length == 1:
        CameraController.Instance.ToggleCameraAnimation();
        return true;
      case "next" when words.Length == 1:
        // Zeroing the popup's alpha makes Status report it hidden; the background is cleared the
        // same way.
        GameLogic.Instance.LevelFinished.GetComponent<CanvasGroup>().alpha = 0;
        GameLogic.Instance.bg.GetComponent<CanvasGroup>().alpha = 0;
        GameLogic.Instance.StartNextLevel();
        return true;
      // The invariant culture makes "0.5" parse with a dot whatever the machine's locale; "wait
      // abc" fails to parse and returns false.
      case "wait" when words.Length == 2 && float.TryParse(words[1], NumberStyles.Float, CultureInfo.InvariantCulture, out seconds):
        PlayerLoop.Run(seconds);
        return true;
      case "simulate" when words.Length == 2 && int.TryParse(words[1], out bullets):
        // The forces are applied a frame later, so a following wait is needed before the bullets
        // move; a count of 0 or below creates no bullets.
        Object.FindObjectOfType<BulletSimulation>().Simulate(bullets);
        return true;
      default:
        return false;
    }
  }

  public static string Status() {
    var sheep = Object.FindObjectOfType<FlyingSheepComponent>();
    // Child 0 is WolfModel, created first by GameScene; while it is active, the wolf model is the
    // one shown.
    var model = sheep.transform.GetChild(0).gameObject.activeSelf ? "wolf" : "sheep";
    var popup = GameLogic.Instance.LevelFinished;
    // The popup counts as shown only while it is active with an alpha above 0, so GameScene's
    // alpha 0 start reads hidden.
    var shown = popup.activeSelf && popup.GetComponent<CanvasGroup>().alpha > 0;
    var camera = CameraController.Instance;
    var sound = GameObject.Find("Sound").GetComponent<AudioSource>();
    // The lines run in this order: time and level, sheep, one per obstacle, UI state, camera and
    // music, score, cells that recorded the sheep, then one per bullet.
    var lines = new[] {
        string.Format(CultureInfo.InvariantCulture, "time {0:F2} s | level \"{1}\"", Time.time, GameLogic.Instance.LevelName.text),
        $"sheep {sheep.SheepzWorldSpacePosition} {sheep.Polarity}, {model} model"
    }.Concat(Object.FindObjectOfType<LevelController>().Obstacles.Select(o =>
        $"obstacle {o.SheepzWorldSpacePosition} {o.Polarity}, field {o.Gravity.VisibleGravitationField.GetComponent<Renderer>().material.color}"))
    .Concat(new[] {
        $"popup {(shown ? "shown" : "hidden")} \"{GameObject.Find("PopUpWindow/Text").GetComponent<Text>().text}\" | menu " +
        $"{(GameObject.Find("Menu").GetComponent<Button>().interactable ? "interactable" : "locked")} | finish box " +
        $"{(Object.FindObjectOfType<FinishMessage>().FinishBox.activeSelf ? "open" : "closed")}",
        string.Format(CultureInfo.InvariantCulture, "camera {0}, field of view {1:F1} | music {2}",
            camera.FollowCam ? "follow" : "overview", camera.Camera.fieldOfView, sound.isPlaying ? sound.clip.name + " playing" : "off"),
        $"score {ScoreCounter.Instance.Points} | high score {PlayerPrefs.GetInt("HIGHSCORE")}",
        $"cells that recorded the sheep: {Object.FindObjectOfType<LevelGrid>().GetComponentsInChildren<CellObject>().Count(c => c.EnteredObjects.Count > 0)}"
    }).Concat(Object.FindObjectsOfType<Bullet>().Select(b => $"{b.name} at {b.SheepzWorldSpacePosition}, gravity fields entered {b.GravityCounter}"));
    return string.Join(Environment.NewLine, lines);
  }
}
