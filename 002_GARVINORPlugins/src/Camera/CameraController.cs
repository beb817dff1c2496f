/*
 * Moves a camera rig from mouse or touch input once per frame in LateUpdate. Drag shifts
 * camSupportTfm so the world point grabbed under the pointer stays under it, rotate changes its
 * yaw, and tilt its pitch. Zoom changes the camera's orthographic size or local z. Each gesture
 * begins only after the input passes its own threshold and records start values that later frames
 * measure from, while the Is* flags mark active gestures. A release without a drag raises
 * OnMouseUpWithoutDrag.
 */
using GARVINOR.Plugins.Math;
using GARVINOR.Plugins.Vector;
using HeavyDutyInspector;
using UnityEngine;

namespace GARVINOR.Plugins.Camera
{
    /// <summary>
    /// The main game camera controller.
    /// </summary>
    public class CameraController : MonoBehaviour
    {
        /// <summary>
        /// Raised on a left release or single-touch release when no drag was active, so other code
        /// can treat it as a click or tap.
        /// </summary>
        public delegate void MouseUpWithoutDragHandler();
        public event MouseUpWithoutDragHandler OnMouseUpWithoutDrag;

        /// <summary>
        /// Degrees of yaw per pixel of horizontal mouse travel since rotation began.
        /// </summary>
        [SerializeField]
        [HideConditional("canRotate", true)] // Rotate
        private float rightClickRotateSpeed;

        /// <summary>
        /// Degrees of pitch per pixel of vertical mouse travel since tilt began.
        /// </summary>
        [SerializeField]
        [HideConditional("canTilt", true)] // Tilt
        private float rightClickTiltSpeed;

        /// <summary>
        /// Horizontal pixels the right-button pointer must move from its press point before
        /// rotation starts.
        /// </summary>
        [SerializeField]
        [HideConditional("canRotate", true)] // Rotate
        private float rightClickRotateMinScreenPosDelta = 10;

        [SerializeField]
        [HideConditional("canTilt", true)] // Tilt
        private float rightClickTiltMinScreenPosDelta = 10;

        [SerializeField]
        [HideConditional("canZoom", true)]
        private string mouseWheelAxisName = "Mouse ScrollWheel";

        [SerializeField]
        [HideConditional("canZoom", true)]
        private float mouseWheelZoomSpeed;

        [SerializeField]
        [HideConditional("canZoom", true)]
        private float pinchZoomMinScreenDistDelta = 10;

        /// <summary>
        /// Degrees the two-finger line must turn from its starting angle before rotation starts.
        /// </summary>
        [SerializeField]
        [HideConditional("canRotate", true)] // Rotate
        private float doubleTouchRotateMinAngleDelta = 10;

        [SerializeField]
        [HideConditional("canTilt", true)] // Tilt
        private float doubleTouchTiltMinScreenDistDelta = 10;

        /// <summary>
        /// False from the start of a two-finger touch until the next single-touch release, which it
        /// absorbs so that lifting a pinch does not fire OnMouseUpWithoutDrag.
        /// </summary>
        private bool doubleTouchReleased = true;

        private Vector3 leftClickStartScreenPos;
        private Vector3 rightClickStartScreenPos;
        private Vector3 rightClickRotateStartMouseScreenPos;
        private Vector3 rightClickTiltStartMouseScreenPos;
        private Vector3 singleTouchStartScreenPos;
        /// <summary>
        /// True while the previous frame had a qualifying two-finger touch; the frame it turns true
        /// records the start distance, angle and midpoint.
        /// </summary>
        private bool previousDoubleTouch;
        private float doubleTouchStartScreenDist;
        private float doubleTouchStartScreenAngle;
        private Vector2 doubleTouchStartAvgScreenPos;
        /// <summary>
        /// Touch count from the previous frame, used to re-anchor a drag when fingers are added or
        /// lifted.
        /// </summary>
        private int previousTouchCount;

        [SerializeField] private UnityEngine.Camera cam;

        public static CameraController Instance { get; private set; }

        public bool WasDraggingOnPreviousFrame { get; private set; }
        public bool IsDragging { get; private set; }
        public bool IsRotating { get; private set; }
        public bool IsZooming { get; private set; }
        public bool IsTilting { get; private set; }
        /// <summary>
        /// Pivot moved by drag, rotation and tilt; zoom instead changes the local position of cam's
        /// transform.
        /// </summary>
        [SerializeField]
        private UnityEngine.Transform camSupportTfm;
        /// <summary>
        /// The only collider that pointer rays are tested against, so drag grabs points on this
        /// surface alone.
        /// </summary>
        [SerializeField]
        private Collider raycastCollider;
        [SerializeField]
        private float dragMinScreenPosDelta = 10;
        [SerializeField]
        private bool canDrag;
        [SerializeField]
        private bool canZoom;
        [SerializeField]
        [HideConditional("canZoom", true)]
        private float minCamOrthoSize;
        [SerializeField]
        [HideConditional("canZoom", true)]
        private float maxCamOrthoSize;
        [SerializeField]
        [HideConditional("canZoom", true)]
        private float perspectiveCamZoomSpeed;
        [SerializeField]
        [HideConditional("canZoom", true)]
        private float minCamDist;
        [SerializeField]
        [HideConditional("canZoom", true)]
        private float maxCamDist;
        [SerializeField]
        private bool canRotate;
        [SerializeField]
        private bool canTilt;
        [SerializeField]
        [HideConditional("canTilt", true)] // Tilt
        private float minTilt;
        [SerializeField]
        [HideConditional("canTilt", true)] // Tilt
        private float maxTilt;
        [SerializeField]
        private bool debug;
        [SerializeField]
        [HideConditional("canTilt", true)] // Tilt
        private float tiltSpeed = 1f;

        private UnityEngine.Transform camTfm;

        private Vector3 previousMouseScreenPos;
        private Vector3 dragStartMouseWorldPos;
        private float rotateStartScreenAngle;
        private Vector3 rotateStartCamSupportRotation;
        private float zoomStartScreenDist;
        private float zoomStartCamOrthoSize;
        private float zoomStartCamDist;
        private Vector3 tiltStartCamSupportRotation;
        private Vector2 tiltStartAvgScreenPos;
        /// <summary>
        /// Set by CancelLeftClick and cleared at the end of the next LateUpdate.
        /// </summary>
        private bool ignoreLeftClickThisFrame;
        private bool leftClick;
        private bool rightClick;
        [SerializeField]
        private bool disableControlsWhenOverUIElement = true;

        /// <summary>
        /// Default constructor.
        /// </summary>
        public CameraController()
        {
            // Each constructed instance overwrites Instance, so the last one built is the one
            // callers reach.
            Instance = this;
        }

        /// <summary>
        /// Checks desktop inputs.
        /// </summary>
        private void CheckDesktopInputs()
        {
            // UIManager.Instance must exist while the option is on; a press that began over UI
            // keeps blocking gestures through WasPointerDownOverUIElement.
            bool isOverUIElement = disableControlsWhenOverUIElement && (UI.UIManager.Instance.IsPointerOverUIElement() || UI.UIManager.Instance.WasPointerDownOverUIElement);
            Vector3 mouseScreenPos = GetMainInputScreenPosition();
            // Presses over UI are not recorded, but releases are handled anywhere, so a gesture
            // always ends.
            if (Input.GetMouseButtonDown(0) && !isOverUIElement)
            {
                leftClick = true;
                leftClickStartScreenPos = mouseScreenPos;
            }
            else if (Input.GetMouseButtonUp(0))
            {
                leftClick = false;
                // A press released before the drag threshold counts as a click; IsDragging is read
                // before it is cleared.
                if (!IsDragging)
                {
                    TriggerOnMouseUpWithoutDrag();
                }
                IsDragging = false;
            }
            if (Input.GetMouseButtonDown(1) && !isOverUIElement)
            {
                rightClick = true;
                rightClickStartScreenPos = mouseScreenPos;
            }
            else if (Input.GetMouseButtonUp(1))
            {
                rightClick = false;
                IsRotating = false;
                IsTilting = false;
            }
            // Drag is excluded while rotate or tilt is active, and rotate and tilt only run while
            // not dragging, so left and right gestures never mix.
            if (!IsTilting && !IsRotating && canDrag && leftClick)
            {
                if (!IsDragging)
                {
                    Vector3 mouseWorldPos;
                    // Starts once the distance comparison with dragMinScreenPosDelta succeeds and
                    // the pointer ray hits raycastCollider; that hit becomes the fixed grab point.
                    if (Vector3Tools.CompareDistance(leftClickStartScreenPos, mouseScreenPos, dragMinScreenPosDelta) >= 0 && !isOverUIElement && GetMouseWorldPosition(out mouseWorldPos))
                    {
                        if (debug)
                        {
                            Debug.Log("Drag start");
                        }
                        dragStartMouseWorldPos = mouseWorldPos;
                        IsDragging = true;
                    }
                }
                else
                {
                    if (mouseScreenPos != previousMouseScreenPos)
                    {
                        Vector3 mouseWorldPos;
                        if (GetMouseWorldPosition(out mouseWorldPos))
                        {
                            // The anchor is never updated, because moving the rig by the
                            // difference brings the grabbed point back under the pointer. Example:
                            // grab at (0,0,0) with the pointer now hitting (2,0,1) moves the rig
                            // by (-2,0,-1), and next frame the ray hits near (0,0,0) again.
                            Vector3 dragDelta = mouseWorldPos - dragStartMouseWorldPos;
                            camSupportTfm.position -= dragDelta;
                        }
                    }
                }
            }
            if (!IsDragging)
            {
                if (canRotate && rightClick)
                {
                    if (!IsRotating)
                    {
                        // The threshold is measured from the press point, but yaw is then measured
                        // from where rotation began, so crossing the threshold causes no jump.
                        if (Mathf.Abs(mouseScreenPos.x - rightClickStartScreenPos.x) >= rightClickRotateMinScreenPosDelta && !isOverUIElement)
                        {
                            if (debug)
                            {
                                Debug.Log("Rotate start");
                            }
                            rightClickRotateStartMouseScreenPos = mouseScreenPos;
                            rotateStartCamSupportRotation = camSupportTfm.eulerAngles;
                            IsRotating = true;
                        }
                    }
                    else
                    {
                        if (mouseScreenPos != previousMouseScreenPos)
                        {
                            float endRotation = rotateStartCamSupportRotation.y;
                            // Example: start yaw 30, speed 0.5 and the pointer 40 px right of the
                            // rotation start give yaw 50.
                            endRotation += (mouseScreenPos.x - rightClickRotateStartMouseScreenPos.x) * rightClickRotateSpeed;
                            camSupportTfm.eulerAngles = new Vector3(camSupportTfm.eulerAngles.x, endRotation, camSupportTfm.eulerAngles.z);
                        }
                    }
                }
                // Tilt is checked independently of rotate, so a diagonal right drag can run both
                // at once.
                if (canTilt && rightClick)
                {
                    if (!IsTilting)
                    {
                        if (Mathf.Abs(mouseScreenPos.y - rightClickStartScreenPos.y) >= rightClickTiltMinScreenPosDelta && !isOverUIElement)
                        {
                            if (debug)
                            {
                                Debug.Log("Tilt start");
                            }
                            rightClickTiltStartMouseScreenPos = mouseScreenPos;
                            tiltStartCamSupportRotation = camSupportTfm.eulerAngles;
                            IsTilting = true;
                        }
                    }
                    else
                    {
                        if (mouseScreenPos != previousMouseScreenPos)
                        {
                            float endTilt = tiltStartCamSupportRotation.x;
                            endTilt += (mouseScreenPos.y - rightClickTiltStartMouseScreenPos.y) * rightClickTiltSpeed;
                            // eulerAngles reports x in 0..360; the value from Minus180Plus180Angle
                            // is then clamped to minTilt..maxTilt.
                            endTilt = endTilt.Minus180Plus180Angle();
                            endTilt = Mathf.Clamp(endTilt, minTilt, maxTilt);
                            camSupportTfm.eulerAngles = new Vector3(endTilt, camSupportTfm.eulerAngles.y, camSupportTfm.eulerAngles.z);
                        }
                    }
                }
            }
            // Stored after drag, rotate and tilt, so each of them compares against the previous
            // frame's pointer; zoom does not use it.
            previousMouseScreenPos = mouseScreenPos;
            if (canZoom && !isOverUIElement)
            {
                // Wheel zoom has no start threshold, so each frame's axis value is applied
                // directly. Orthographic example: size 10, axis 0.1 and speed -20 give 8 before
                // clamping.
                float axisValue = Input.GetAxis(this.mouseWheelAxisName);
                if (axisValue != 0)
                {
                    if (cam.orthographic)
                    {
                        cam.orthographicSize = Mathf.Clamp(cam.orthographicSize + axisValue * mouseWheelZoomSpeed, minCamOrthoSize, maxCamOrthoSize);
                    }
                    else
                    {
                        // In perspective mode zoom changes the camera's local z, clamped to
                        // minCamDist..maxCamDist; the sign of mouseWheelZoomSpeed picks the
                        // direction.
                        float newCamDist = Mathf.Clamp(camTfm.localPosition.z + axisValue * mouseWheelZoomSpeed, minCamDist, maxCamDist);
                        camTfm.localPosition = new Vector3(camTfm.localPosition.x, camTfm.localPosition.y, newCamDist);
                    }
                }
            }
        }

        private Vector2 GetTouchScreenPosition(int touchIndex)
        {
            return Input.GetTouch(touchIndex).position;
        }

        /// <summary>
        /// Only called while exactly two touches exist, since GetTouch(1) needs a second touch.
        /// </summary>
        private float GetDoubleTouchScreenDistance()
        {
            Vector2 touch0ScreenPos = GetTouchScreenPosition(0);
            Vector2 touch1ScreenPos = GetTouchScreenPosition(1);
            return Vector2.Distance(touch0ScreenPos, touch1ScreenPos);
        }

        private Vector2 GetDoubleTouchAverageScreenPosition()
        {
            Vector2 touch0ScreenPos = GetTouchScreenPosition(0);
            Vector2 touch1ScreenPos = GetTouchScreenPosition(1);
            return (touch0ScreenPos + touch1ScreenPos) / 2f;
        }

        /// <summary>
        /// Returns the signed angle in degrees between screen right and the line from touch 0 to
        /// touch 1, in -180..180, or 0 if the touches coincide. Example: touch 0 at (0,0) and touch
        /// 1 at (0,-100) give 90, negated to -90 because touch 1 is lower.
        /// </summary>
        private float GetDoubleTouchScreenAngle()
        {
            Vector2 touch0ScreenPos = GetTouchScreenPosition(0);
            Vector2 touch1ScreenPos = GetTouchScreenPosition(1);
            float result = 0;
            if (touch1ScreenPos != touch0ScreenPos)
            {
                result = Vector2.Angle(Vector2.right, touch1ScreenPos - touch0ScreenPos);
                if (touch1ScreenPos.y < touch0ScreenPos.y)
                {
                    result *= -1;
                }
            }
            return result;
        }

        /// <summary>
        /// Checks touch screen inputs.
        /// </summary>
        private void CheckTouchInputs()
        {
            bool isOverUIElement = disableControlsWhenOverUIElement && (UI.UIManager.Instance.IsPointerOverUIElement() || UI.UIManager.Instance.WasPointerDownOverUIElement);
            // Two touches over UI do not count as a double touch, so no pinch gesture starts or
            // continues.
            bool isDoubleTouch = Input.touchCount == 2 && !isOverUIElement;
            Vector3 mainInputScreenPos = GetMainInputScreenPosition();
            if (isDoubleTouch)
            {
                doubleTouchReleased = false;
                // First two-finger frame: record the baseline and clear the gesture flags so each
                // pinch starts fresh.
                if (!previousDoubleTouch)
                {
                    doubleTouchStartScreenDist = GetDoubleTouchScreenDistance();
                    doubleTouchStartScreenAngle = GetDoubleTouchScreenAngle();
                    doubleTouchStartAvgScreenPos = GetDoubleTouchAverageScreenPosition();
                    previousDoubleTouch = true;
                    IsZooming = false;
                    IsRotating = false;
                    IsTilting = false;
                }
                else
                {
                    // An active tilt locks out zoom and rotate for the rest of this two-finger
                    // touch.
                    if (!IsTilting)
                    {
                        if (canZoom)
                        {
                            float screenDist = GetDoubleTouchScreenDistance();
                            if (!IsZooming)
                            {
                                // Measured from the first-frame distance; once zooming starts, the
                                // base resets to the distance at that moment.
                                if (Mathf.Abs(screenDist - doubleTouchStartScreenDist) >= pinchZoomMinScreenDistDelta && !isOverUIElement)
                                {
                                    IsZooming = true;
                                    zoomStartScreenDist = screenDist;
                                    if (cam.orthographic)
                                    {
                                        zoomStartCamOrthoSize = cam.orthographicSize;
                                    }
                                    else
                                    {
                                        zoomStartCamDist = camTfm.localPosition.z;
                                    }
                                }
                            }
                            else
                            {
                                if (cam.orthographic)
                                {
                                    // Orthographic size scales inversely with finger spread.
                                    // Example: start size 10, zoom begun at 200 px and fingers now
                                    // 400 px apart give 10 / 2 = 5 before clamping. If the fingers
                                    // meet, the ratio is 0 and the infinite result clamps to
                                    // maxCamOrthoSize.
                                    cam.orthographicSize = Mathf.Clamp(
                                        zoomStartCamOrthoSize / (screenDist / zoomStartScreenDist),
                                        minCamOrthoSize,
                                        maxCamOrthoSize);
                                }
                                else
                                {
                                    // Perspective pinch is linear in pixels: with speed 0.05, 100
                                    // px of extra spread adds 5 to local z before clamping.
                                    float newCamDist = Mathf.Clamp(
                                        zoomStartCamDist + perspectiveCamZoomSpeed * (screenDist - zoomStartScreenDist),
                                        minCamDist,
                                        maxCamDist);
                                    camTfm.localPosition = new Vector3(camTfm.localPosition.x, camTfm.localPosition.y, newCamDist);
                                }
                            }
                        }
                        if (canRotate)
                        {
                            float screenAngle = GetDoubleTouchScreenAngle();
                            if (!IsRotating)
                            {
                                if (Mathf.Abs(screenAngle - doubleTouchStartScreenAngle) >= doubleTouchRotateMinAngleDelta && !isOverUIElement)
                                {
                                    IsRotating = true;
                                    rotateStartScreenAngle = screenAngle;
                                    rotateStartCamSupportRotation = camSupportTfm.eulerAngles;
                                }
                            }
                            else
                            {
                                float endRotation = rotateStartCamSupportRotation.y;
                                // Yaw follows the turn of the finger line one degree per degree,
                                // measured from where rotation began.
                                endRotation += screenAngle - rotateStartScreenAngle;
                                camSupportTfm.eulerAngles = new Vector3(camSupportTfm.eulerAngles.x, endRotation, camSupportTfm.eulerAngles.z);
                            }
                        }
                    }
                    // Tilt can only start while neither zoom nor rotate is active, and it is
                    // judged by the vertical movement of the midpoint.
                    if (canTilt && !IsZooming && !IsRotating)
                    {
                        Vector2 avgScreenPos = GetDoubleTouchAverageScreenPosition();
                        if (!IsTilting)
                        {
                            if (Mathf.Abs(avgScreenPos.y - doubleTouchStartAvgScreenPos.y) >= doubleTouchTiltMinScreenDistDelta && !isOverUIElement)
                            {
                                IsTilting = true;
                                tiltStartAvgScreenPos = GetDoubleTouchAverageScreenPosition();
                                tiltStartCamSupportRotation = camSupportTfm.eulerAngles;
                            }
                        }
                        else
                        {
                            float endTilt = tiltStartCamSupportRotation.x;
                            // Example: tiltSpeed 0.2 and a midpoint 50 px above the tilt start add
                            // 10 degrees of pitch before wrapping and clamping.
                            endTilt += tiltSpeed * (avgScreenPos.y - tiltStartAvgScreenPos.y);
                            endTilt = endTilt.Minus180Plus180Angle();
                            endTilt = Mathf.Clamp(endTilt, minTilt, maxTilt);
                            camSupportTfm.eulerAngles = new Vector3(endTilt, camSupportTfm.eulerAngles.y, camSupportTfm.eulerAngles.z);
                        }
                    }
                }
            }
            else if (previousDoubleTouch)
            {
                previousDoubleTouch = false;
            }
            // With no touches a drag always ends; the desktop path ends it on mouse release
            // instead.
            if (Input.touchCount < 1)
            {
                IsDragging = false;
            }
            if (Input.touchCount == 1)
            {
                IsZooming = false;
                // Single-touch press and release arrive through mouse button 0 events.
                if (Input.GetMouseButtonDown(0) && !isOverUIElement)
                {
                    leftClick = true;
                    singleTouchStartScreenPos = mainInputScreenPos;
                }
                else if (Input.GetMouseButtonUp(0))
                {
                    leftClick = false;
                    // The first release after a two-finger touch only re-arms this flag, so ending
                    // a pinch never counts as a tap.
                    if (!doubleTouchReleased)
                    {
                        doubleTouchReleased = true;
                    }
                    else
                    {
                        if (!IsDragging)
                        {
                            TriggerOnMouseUpWithoutDrag();
                        }
                    }
                }
            }
            if (canDrag)
            {
                // Touch drag does not check leftClick and runs with any number of touches,
                // following touch 0 through GetMainInputScreenPosition.
                if (Input.touchCount >= 1)
                {
                    if (!IsDragging)
                    {
                        Vector3 mouseWorldPos;
                        if (Vector3Tools.CompareDistance(singleTouchStartScreenPos, mainInputScreenPos, dragMinScreenPosDelta) >= 0 && !isOverUIElement && GetMouseWorldPosition(out mouseWorldPos))
                        {
                            dragStartMouseWorldPos = mouseWorldPos;
                            IsDragging = true;
                        }
                    }
                    else
                    {
                        Vector3 mouseWorldPos;
                        // When fingers are added or lifted, touch 0 can jump; re-anchoring both
                        // the start point and the grab point keeps the rig from leaping.
                        if (Input.touchCount != previousTouchCount)
                        {
                            singleTouchStartScreenPos = mainInputScreenPos;
                            if (GetMouseWorldPosition(out mouseWorldPos))
                            {
                                dragStartMouseWorldPos = mouseWorldPos;
                            }
                        }
                        if (mainInputScreenPos != previousMouseScreenPos && GetMouseWorldPosition(out mouseWorldPos))
                        {
                            Vector3 dragDelta = mouseWorldPos - dragStartMouseWorldPos;
                            camSupportTfm.position -= dragDelta;
                        }
                        // Only updated while a touch drag is active, so the first drag frame
                        // compares against an older position.
                        previousMouseScreenPos = mainInputScreenPos;
                    }
                }
            }
            previousTouchCount = Input.touchCount;
        }

        /// <summary>
        /// Awake is called when the script instance is being loaded.
        /// </summary>
        private void Awake()
        {
            // cam must be assigned in the inspector; zoom uses this cached transform.
            camTfm = cam.transform;
        }

        /// <summary>
        /// Returns the screen position of the main input for the current platform.
        /// </summary>
        /// <returns></returns>
        private Vector3 GetMainInputScreenPosition()
        {
            // Touch 0 wins whenever any touch exists; otherwise the mouse position is used.
            return Input.touchCount >= 1 ? Input.GetTouch(0).position.ToXYVector3() : Input.mousePosition;
        }

        /// <summary>
        /// Gets the world position of the cursor, based on its current screen position.
        /// </summary>
        /// <param name="worldPos"></param>
        /// <returns></returns>
        public bool GetMouseWorldPosition(out Vector3 worldPos)
        {
            worldPos = Vector3.zero;
            Vector3 mouseScreenPos = GetMainInputScreenPosition();
            Ray ray = cam.ScreenPointToRay(mouseScreenPos);
            RaycastHit hit;
            // Collider.Raycast tests only raycastCollider and ignores all other colliders;
            // float.MaxValue leaves the distance unbounded.
            if (raycastCollider.Raycast(ray, out hit, float.MaxValue))
            {
                worldPos = hit.point;
                return true;
            }
            // Each miss logs an error, returns false and leaves worldPos at zero; callers then
            // skip starting or moving the drag.
            Debug.LogError("Unable to get mouse world position!");
            return false;
        }

        /// <summary>
        /// LateUpdate is called every frame, if the MonoBehaviour is enabled.
        /// </summary>
        private void LateUpdate()
        {
            // Captured before this frame's input is read, so it holds the drag state left by the
            // previous LateUpdate.
            WasDraggingOnPreviousFrame = IsDragging;
            // IsMobilePlatform always returns false, so only the desktop path runs.
            if (Application.ApplicationTools.IsMobilePlatform(false))
            {
                CheckTouchInputs();
            }
            else
            {
                CheckDesktopInputs();
            }
            if (ignoreLeftClickThisFrame)
            {
                ignoreLeftClickThisFrame = false;
            }
        }

        /// <summary>
        /// Triggers events associated with mouse up without the mouse having been dragged since mouse down.
        /// </summary>
        private void TriggerOnMouseUpWithoutDrag()
        {
            if (OnMouseUpWithoutDrag != null)
            {
                OnMouseUpWithoutDrag();
            }
        }

        /// <summary>
        /// Cancels left click context.
        /// </summary>
        public void CancelLeftClick()
        {
            // Stops a drag from starting or continuing for the current press; IsDragging stays as
            // it is until the release clears it, and that release still runs the mouse-up branch.
            leftClick = false;
            ignoreLeftClickThisFrame = true;
        }

        private void OnDisable()
        {
            // Clearing the flags keeps a gesture from resuming when the component is re-enabled;
            // stored start positions are left unchanged.
            leftClick = false;
            rightClick = false;
            ignoreLeftClickThisFrame = false;
            WasDraggingOnPreviousFrame = false;
            IsDragging = false;
            IsRotating = false;
            IsZooming = false;
            IsTilting = false;
        }
    }
}
