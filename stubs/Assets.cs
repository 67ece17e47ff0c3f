// Stand-in for the Unity engine, written for this project: rendering, sound, assets, player
// preferences and the UI canvas group, with only the members that the game and the example call.
// Nothing is drawn and nothing is heard.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;

namespace UnityEngine {
  public class Material {
    public Color color = Color.white;
  }

  public class Renderer : Component {
    private Material _material = new Material();
    [NonSerialized] private bool _ownsMaterial;

    /// <summary>
    /// The first read gives this renderer its own copy of its material.
    /// </summary>
    public Material material {
      get {
        if (!_ownsMaterial) {
          _material = new Material {color = _material.color};
          _ownsMaterial = true;
        }
        return _material;
      }
    }
  }

  public class Camera : Behaviour {
    public float fieldOfView = 60;
  }

  public static class Gizmos {
    public static Color color;

    public static void DrawWireSphere(Vector3 center, float radius) {
    }
  }

  public class CanvasGroup : Behaviour {
    public float alpha = 1;
  }

  public class AudioClip : Object {
  }

  public class AudioSource : Behaviour {
    public AudioClip clip;

    public bool isPlaying { get; private set; }

    public void Play() {
      isPlaying = clip != null;
    }
  }

  public class TextAsset : Object {
    public TextAsset(string text) {
      this.text = text;
    }

    public string text { get; private set; }
  }

  /// <summary>
  /// Reads the Resources folder beside the program: audio files give AudioClips, other files
  /// TextAssets, each named after its file without the extension.
  /// </summary>
  public static class Resources {
    private static readonly string[] AudioExtensions = {".wav", ".ogg", ".mp3"};

    public static Object Load(string path) {
      var file = Path.Combine(AppContext.BaseDirectory, "Resources", path);
      var folder = Path.GetDirectoryName(file);
      return Directory.Exists(folder)
          ? Directory.GetFiles(folder, Path.GetFileName(file) + ".*").Select(LoadFile).FirstOrDefault()
          : null;
    }

    public static T[] LoadAll<T>(string path) where T : Object {
      var folder = Path.Combine(AppContext.BaseDirectory, "Resources", path);
      return Directory.Exists(folder) ? Directory.GetFiles(folder).Select(LoadFile).OfType<T>().ToArray() : new T[0];
    }

    private static Object LoadFile(string file) {
      var asset = AudioExtensions.Contains(Path.GetExtension(file)) ? new AudioClip() : (Object)new TextAsset(File.ReadAllText(file));
      asset.name = Path.GetFileNameWithoutExtension(file);
      return asset;
    }
  }

  /// <summary>
  /// Kept in memory for the program's run.
  /// </summary>
  public static class PlayerPrefs {
    private static readonly Dictionary<string, int> _ints = new Dictionary<string, int>();

    public static int GetInt(string key) {
      return _ints.TryGetValue(key, out var value) ? value : 0;
    }

    public static void SetInt(string key, int value) {
      _ints[key] = value;
    }

    public static void DeleteAll() {
      _ints.Clear();
    }
  }
}
