/*
 * Switches the camera between an overview pose, captured at Start, and a follow pose behind the
 * flying sheep. Each switch tweens position, field of view and X rotation with LeanTween over
 * AnimationTime seconds. ToggleCameraAnimation flips FollowCam and starts the matching coroutine,
 * and ready stays false until that coroutine's wait ends. Until then LateUpdate leaves the
 * transform to the tweens. Once ready, LateUpdate either keeps the camera at the sheep plus an
 * offset or holds it at the stored overview pose.
 */
using System.Collections;
using UnityEngine;

namespace Codevember16 {
  /// <summary>
  /// This class toggles the camera for a game object.
  /// It can look down on a level, following the flying object,
  /// or it can be positioned to see the full level.
  /// </summary>
  public class CameraController : MonoBehaviourSingleton<CameraController> {
    public static float AnimationTime = 2;

    public Vector2 ReferenceCameraResolution = Settings.ReferenceResolution;

    public Camera Camera;

    public bool FollowCam = false;

    private GameObject _goToTrack;
    /// <summary>
    /// The offset is 0.35 up and 0.62 back. The down tween adds it as-is, but while following it is
    /// first turned through the camera's matrix.
    /// </summary>
    private Vector3 _offsetFollowCam = Vector3.up * 0.35f + Vector3.back * 0.62f;

    private Vector3 InitialCamPosition;
    private Quaternion InitialCamRotation;
    private float _followFov = 110;
    private float _initialFov = 30;
    private bool ready;

    protected override void Awake() {
      base.Awake();
      if (Camera == null) {
        Camera = GetComponent<Camera>();
      }
      FollowCam = false;
    }

    public void AdjustCameraToLevelDimensions(Vector2 dimensions) {
      // Scales the current FOV by the level width over the reference width, so a level twice the
      // reference width doubles it. Repeated calls compound.
      Camera.fieldOfView *= dimensions.x / ReferenceCameraResolution.x;
    }

    private void Start() {
      InitialCamPosition = Camera.transform.position;
      InitialCamRotation = Camera.transform.rotation;
      _goToTrack = FindObjectOfType<FlyingSheepComponent>().gameObject;
    }

    private void LateUpdate() {
      if (FollowCam) {
        if (ready) {
          _goToTrack = FindObjectOfType<FlyingSheepComponent>().gameObject;
          // The Vector3 becomes a Vector4 with w = 0, so the matrix applies only the camera's
          // rotation and scale, not its position.
          transform.position = _goToTrack.transform.position + (Vector3)(transform.localToWorldMatrix * _offsetFollowCam);
        }
      } else if (ready) {
        transform.position = InitialCamPosition;
        transform.rotation = InitialCamRotation;
      }
    }

    public void ToggleCameraAnimation() {
      _goToTrack = FindObjectOfType<FlyingSheepComponent>().gameObject;

      // A toggle stops the animation coroutine still running, so only the new one sets ready.
      ready = false;
      FollowCam = !FollowCam;
      StopAllCoroutines();
      StartCoroutine(FollowCam ? AnimateCameraDown() : AnimateCameraUp());
    }

    private IEnumerator AnimateCameraDown() {
      LeanTween.move(gameObject, _goToTrack.transform.position + _offsetFollowCam, AnimationTime).setEaseInOutSine();
      LeanTween.value(gameObject, Camera.fieldOfView, _followFov, AnimationTime).setOnUpdate((val) => {
        Camera.fieldOfView = val;
      });
      LeanTween.rotateX(gameObject, 10, AnimationTime).setEaseInOutSine();

      yield return new WaitForSeconds(AnimationTime);
      ready = true;
    }

    private IEnumerator AnimateCameraUp() {
      LeanTween.move(gameObject, InitialCamPosition, AnimationTime).setEaseInOutSine();
      LeanTween.value(gameObject, Camera.fieldOfView, _initialFov, AnimationTime).setOnUpdate((val) => {
        Camera.fieldOfView = val;
      });
      LeanTween.rotateX(gameObject, 90, AnimationTime).setEaseInOutSine();

      yield return new WaitForSeconds(AnimationTime);
      ready = true;
    }

    /// <summary>
    /// Returns to the overview only when currently following; otherwise it does nothing.
    /// </summary>
    public void Reset() {
      if (FollowCam) {
        ToggleCameraAnimation();
      }
    }
  }
}
