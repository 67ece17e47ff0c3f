using System;
using UnityEngine;
using UnityEngine.Events;
using System.Diagnostics;
using Assets.Scripts.Level;
using UnityEngine.UI;
using Codevember16;
using Debug = UnityEngine.Debug;
using Type = System.Type;

namespace Codevember16 {
  [RequireComponent(typeof(GridLayoutGroup))]
  [RequireComponent(typeof(GameObjectPositioner))]
  [ExecuteInEditMode]
  public class LevelGrid : MonoBehaviour {
    public GameObject CellObject;
    private GridLayoutGroup _gridLayoutGroup;

    /// <summary>
    /// Bottom left position in map
    /// </summary>
    public Vector2 BottomLeft;

    /// <summary>
    /// Top right position in map
    /// </summary>
    public Vector2 TopRight;

    public GridLayoutGroup GridLayoutGroup {
      get {
        if (_gridLayoutGroup == null) {
          _gridLayoutGroup = GetComponent<GridLayoutGroup>();
        }

        return _gridLayoutGroup;
      }
    }

    /// <summary>
    /// The number of Cells per axes in map
    /// E.g. 2x2 means there are 4 cells in the map (as grid)
    /// </summary>
    public Vector2 CellCount = new Vector2(100, 100);

    /// <summary>
    /// If true, we calculate the CellSize by (LevelGrid-width-height / cellCount-width-height)
    /// </summary>
    public bool CalculateCellSizeFromCellCount = true;

    /// <summary>
    /// The attached game object positioner
    /// </summary>
    private GameObjectPositioner _positioner;

    public GameObjectPositioner Positioner {
      get {
        if (_positioner == null) {
          _positioner = GetComponent<GameObjectPositioner>();
        }

        return _positioner;
      }
    }

    /// <summary>
    /// UnityEngine Update: Called each frame
    /// </summary>
    private void Update() {
      if (this.CalculateCellSizeFromCellCount) {
        var rectTransform = GridLayoutGroup.GetComponent<RectTransform>();
        // Guards the division below against a zero cell count.
        if (CellCount.x > 0 && CellCount.y > 0) {
          // A sizeDelta of 1000x500 with CellCount 100x100 gives 10x5 cells.
          var cellSize = new Vector2(rectTransform.sizeDelta.x / CellCount.x,
              rectTransform.sizeDelta.y / CellCount.y);

          // Only update cell sizes if something changed
          if (cellSize != GridLayoutGroup.cellSize) {
            GridLayoutGroup.cellSize = cellSize;

            // Depth comes from the template, so only width and height follow the grid.
            var scale = new Vector3(cellSize.x, cellSize.y,
                CellObject.GetComponent<RectTransform>().localScale.z);

                foreach (var cell in transform.GetComponentsInChildren<Assets.Scripts.Level.CellObject>()) {
                  cell.GetComponent<RectTransform>().localScale = scale;
                }
          }
        }
      }
    }

    /// <summary>
    /// Fill the grid with cell objects.
    /// Also calculates the cell size into grid. 
    /// Need to be executed BEFORE adding obstacles.
    /// </summary>
    public void FillGrid() {
      // The product is a float. 1000/10 * 500/5 gives 10000. A fractional result rounds up through
      // the loop's < comparison.
      var cellCountInGrid = (GridLayoutGroup.GetComponent<RectTransform>().sizeDelta.x / GridLayoutGroup.cellSize.x)
                            * (GridLayoutGroup.GetComponent<RectTransform>().sizeDelta.y /
                               GridLayoutGroup.cellSize.y);

      // Writes to the template itself, so its scale and color carry into every later copy.
      this.CellObject.transform.localScale = new Vector3(
          GridLayoutGroup.cellSize.x, GridLayoutGroup.cellSize.y,
          this.CellObject.transform.localScale.z);

      // Initial cell object scale
      var scale = new Vector3(GridLayoutGroup.cellSize.x, GridLayoutGroup.cellSize.y, this.CellObject.transform.localScale.z);

      // An alpha of 0.05 keeps the cells faint.
      this.CellObject.GetComponent<Assets.Scripts.Level.CellObject>().Color = new Color(.5f, .5f, .5f, .05f);
      // Counts all existing children, so a repeated call only tops the grid up.
      while (GridLayoutGroup.gameObject.transform.childCount < cellCountInGrid) {
        var cellObject = Instantiate(this.CellObject, this.transform);
        cellObject.transform.localScale = scale;
      }
    }
  }
}
