/*
 * Turns Tfm toward the camera after each frame's updates and when enabled, using targetCamera or
 * Camera.main when none is set. For orthographic cameras it copies the camera's facing and up, so
 * every billboard is parallel to the view. For perspective cameras it looks at the camera position
 * with world up.
 */
using GARVINOR.Plugins.Transform;
using UnityEngine;

namespace GARVINOR.Plugins.Camera
{
    /// <summary>
    /// Component version of UI World Canvas Look At Camera to be used on world game objects.
    /// </summary>
    public class Billboard : AdvancedMonoBehaviour
    {
        [SerializeField]
        private UnityEngine.Camera targetCamera;
        private UnityEngine.Transform cameraTfm;

        [HeavyDutyInspector.Button("Face camera", "FaceCamera", true)]
        public bool _FaceCameraButton;

        private void LateUpdate()
        {
            FaceCamera();
        }

        private void OnEnable()
        {
            FaceCamera();
        }

        [ContextMenu("FaceCamera")]
        private void FaceCamera()
        {
            if (targetCamera == null)
            {
                targetCamera = UnityEngine.Camera.main;
            }
            if (targetCamera == null)
            {
                return;
            }
            // The transform is cached on first use and is not refreshed if targetCamera later
            // changes.
            if (cameraTfm == null)
            {
                cameraTfm = targetCamera.GetComponent<UnityEngine.Transform>();
            }
            if (targetCamera.orthographic)
            {
                Tfm.LookAt(Tfm.position + cameraTfm.rotation * Vector3.back, cameraTfm.rotation * Vector3.up);
            }
            else
            {
                Tfm.LookAt(cameraTfm.position, Vector3.up);
            }
        }
    }
}
