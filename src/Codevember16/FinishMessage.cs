using UnityEngine;

namespace Codevember16 {
  /// <summary>
  /// Sits on the Canvas and shows the finish box once the last level is done.
  /// </summary>
  public class FinishMessage : MonoBehaviour {
    public GameObject FinishBox;

    public void OpenFinishBox() {
      FinishBox.SetActive(true);
    }
  }
}
