// Stand-in for the Unity engine, written for this project: the UI components, with only the
// members that the game and the example call.
using System;
using System.Linq;

namespace UnityEngine.UI {
  public class Text : MonoBehaviour {
    public string text = "";
  }

  public class Button : MonoBehaviour {
    public bool interactable = true;
  }

  /// <summary>
  /// Lays its active children out in rows of cells across its RectTransform's sizeDelta, from the
  /// top left: at the scene's start and whenever the cell size changes.
  /// </summary>
  public class GridLayoutGroup : MonoBehaviour {
    private Vector2 _cellSize = new Vector2(100, 100);

    public Vector2 cellSize {
      get {
        return _cellSize;
      }
      set {
        _cellSize = value;
        Layout();
      }
    }

    private void Awake() {
      Layout();
    }

    private void Layout() {
      var size = GetComponent<RectTransform>().sizeDelta;
      int columns = Math.Max(1, (int)(size.x / _cellSize.x + 0.001f));
      int index = 0;
      foreach (var child in transform.children.Where(c => c.gameObject.activeSelf)) {
        child.localPosition = new Vector3(_cellSize.x * (index % columns + 0.5f) - size.x / 2,
            size.y / 2 - _cellSize.y * (index / columns + 0.5f), 0);
        index++;
      }
    }
  }
}
