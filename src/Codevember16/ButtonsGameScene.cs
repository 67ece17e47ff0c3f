using UnityEngine;
using UnityEngine.Events;

namespace Codevember16 {
  /// <summary>
  /// The game scene's button handlers.
  /// </summary>
  public class ButtonsGameScene : MonoBehaviour {
    public static UnityEvent OnPolarityChangeEvent = new UnityEvent();

    public void OnPolarityChange() {
      OnPolarityChangeEvent.Invoke();
    }

    /// <summary>
    /// A button can't start a coroutine by itself, so this starts the level's reset.
    /// </summary>
    public void OnReset() {
      StartCoroutine(GameLogic.Instance.ResetCurrentLevel());
    }
  }
}
