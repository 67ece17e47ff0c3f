using UnityEngine;

namespace Codevember16 {
  // This class ensures that the ore game object in your upcoming game gets transitioned between scenes without being reset.
  public class DontDestroy : MonoBehaviour {
    /// <summary>
    /// Static, so it outlives scene loads. LevelController sets it on each polarity switch.
    /// </summary>
    public static bool WasWolf = false;

    void Awake() {
      // ensures that this gameobject ore is not reset to its original state when a new scene is loaded	
      DontDestroyOnLoad(this);
    }
  }
}
