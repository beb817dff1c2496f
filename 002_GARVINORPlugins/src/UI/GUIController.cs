using GARVINOR.Plugins.Application;
using GARVINOR.Plugins.Vector;
using HeavyDutyInspector;
using UnityEngine;
using UnityEngine.EventSystems;

namespace GARVINOR.Plugins.UI
{
    /// <summary>
    /// Provides for raycast collision callbacks with pinch zoom and drag interaction.
    /// </summary>
    public class GUIController : AdvancedUIMonoBehaviour, IPointerEnterHandler, IPointerExitHandler, IDragHandler, IBeginDragHandler, IEndDragHandler
    {
        #region Zoom methods
        /// <summary>
        /// The maximum amount of additional mouse wheel changes in scale for a desktop device.
        /// </summary>
        [SerializeField]
        [HideConditional("canZoom", true)]
        protected float mouseWheelZoomSpeed;
        /// <summary>
        /// Flag that indicates if the pointer is over the collider target for desktop touch simulation.
        /// </summary>
        private bool isPointerOverMe = false;
        /// <summary>
        /// Flag that indicates if the GUI is being zoomed in.
        /// </summary>
        private bool isZooming = false;
        /// <summary>
        /// Flag that indicates if in the previous frame there were two mouse buttons pressed.
        /// </summary>
        private bool previousDoubleTouch = false;
        /// <summary>
        /// The screen distance between the double touch points when the double touch starts.
        /// </summary>
        private float doubleTouchStartScreenDist = 0;
        /// <summary>
        /// The double click touch points distance when the pinch zomm starts.
        /// </summary>
        private float zoomStartScreenDist = 0;
        /// <summary>
        /// The local scale of the drag target when pinch zoon starts.
        /// </summary>
        private float zoomStartLocalScale = 0;

        /// <summary>
        /// Checks input for desktop platforms.
        /// </summary>
        private void CheckDesktopInputs()
        {
            if(isPointerOverMe && CanZoom())
            {
                float zoomAmount = Input.GetAxis(mouseWheelAxisName);
                if (zoomAmount != 0)
                {
                    float newScale = Mathf.Clamp(dragTargetRectTfm.localScale.x + (zoomAmount * mouseWheelZoomSpeed), zoomMinLocalScale, zoomMaxLocalScale);
                    SetLocalScale(newScale);
                }
            }
        }

        /// <summary>
        /// Registers when the pointer enters the draggable.
        /// </summary>
        public void OnPointerEnter(PointerEventData eventData)
        {
            isPointerOverMe = true;
        }

        /// <summary>
        /// Registers when the pointer exits the draggable.
        /// </summary>
        public void OnPointerExit(PointerEventData eventData)
        {
            isPointerOverMe = false;
        }
        /// <summary>
        /// The axis name of mouse wheel for desktop devices zooming.
        /// </summary>
        [SerializeField]
        [HideConditional("canZoom", true)]
        protected string mouseWheelAxisName = "Mouse ScrollWheel";

        /// <summary>
        /// Gets the Vector2 with the position of the touch.
        /// </summary>
        private Vector2 GetTouchScreenPosition(int touchIndex)
        {
            return Input.GetTouch(touchIndex).position;
        }
        /// <summary>
        /// The minimum screen distance between two mouse clicks before pinch zoom starts.
        /// </summary>
        [SerializeField]
        [HideConditional("canZoom", true)]
        protected float pinchZoomMinScreenDistDelta = 10;

        /// <summary>
        /// Gets the screen distance between two mouse clicks.
        /// </summary>
        /// <returns></returns>
        private float GetDoubleTouchScreenDistance()
        {
            Vector2 touch0Pos = GetTouchScreenPosition(0);
            Vector2 touch1Pos = GetTouchScreenPosition(1);
            return Vector2.Distance(touch0Pos, touch1Pos);
        }
        
        /// <summary>
        /// Runs the code that checks the touch inputs.
        /// Handles the zoom code and the callbacks.
        /// </summary>
        private void CheckTouchInputs()
        {
            bool doubleTouching = Input.touchCount == 2;

            if (doubleTouching)
            {
                StopDragging();

                if (!previousDoubleTouch)
                {
                    doubleTouchStartScreenDist = GetDoubleTouchScreenDistance();

                    previousDoubleTouch = true;
                    isZooming = false;
                }
                else if (CanZoom())
                {
                    float screenDist = GetDoubleTouchScreenDistance();
                    if (!isZooming)
                    {
                        if (Mathf.Abs(screenDist - doubleTouchStartScreenDist) >= pinchZoomMinScreenDistDelta)
                        {
                            isZooming = true;

                            zoomStartScreenDist = screenDist;
                            zoomStartLocalScale = dragTargetRectTfm.localScale.x;
                        }
                    }
                    else
                    {
                        float newScale = Mathf.Clamp(zoomStartLocalScale * (screenDist / zoomStartScreenDist), zoomMinLocalScale, zoomMaxLocalScale);
                        SetLocalScale(newScale);
                    }
                }
            }
            else
            {
                isZooming = false;
                previousDoubleTouch = false;
            }
        }

        /// <summary>
        /// Callback reference for drag start.
        /// </summary>
        public event OnDragStartDlg OnDragStart;
        /// <summary>
        /// The definition of the drag start callback.
        /// </summary>
        public delegate void OnDragStartDlg();

        /// <summary>
        /// Callback reference for dragging.
        /// </summary>
        public event OnDraggedDlg OnDragged;
        /// <summary>
        /// The definition of the dragging callback.
        /// </summary>
        /// <param name="delta"></param>
        public delegate void OnDraggedDlg(Vector2 delta);

        /// <summary>
        /// Callback reference for drag end.
        /// </summary>
        public event OnDragEndDlg OnDragEnd;
        /// <summary>
        /// The definition of the drag end callback.
        /// </summary>
        public delegate void OnDragEndDlg();

        /// <summary>
        /// The RectTransform used for detecting a raycast collision with the mouse.
        /// </summary>
        [SerializeField]
        [HideConditional("canDrag", true)]
        protected RectTransform raycastCollider;

        /// <summary>
        /// The RectTransform that gets shifted to simulate the GUI panning.
        /// </summary>
        [SerializeField]
        protected RectTransform dragTargetRectTfm;

        /// <summary>
        /// Resets the drag target to the RectTransform attached to this GameObject.
        /// </summary>
        private void Reset()
        {
            dragTargetRectTfm = GetComponent<RectTransform>();
        }

        /// <summary>
        /// Initalizes the drag target with the local RectTransform if the target is null.
        /// </summary>
        protected override void Awake()
        {
            base.Awake();
            if (dragTargetRectTfm == null)
            {
                dragTargetRectTfm = RectTfm;
            }
        }
        /// <summary>
        /// The minimum drag scale when zooming.
        /// </summary>
        [HideConditional("canZoom", true)]
        [SerializeField]
        protected float zoomMinLocalScale;
        /// <summary>
        /// The maximum drag scale when zooming.
        /// </summary>
        [SerializeField]
        [HideConditional("canZoom", true)]
        protected float zoomMaxLocalScale;
        /// <summary>
        /// Indicates tath touch controls in the editor should count as touch input, useful for testing with simulated touch input in the editor.
        /// </summary>
        [SerializeField]
        protected bool simulateTouchControlsInEditor;

        /// <summary>
        /// Indicates if zooming should be allowed.
        /// </summary>
        [SerializeField]
        protected bool canZoom = true;

        /// <summary>
        /// Indicates wether zooming should be allowed or not. Can be overriden. Useful for example for implementing a detail level system where zooming in for more details should
        /// only be allowed only when a button is pressed.
        /// </summary>
        /// <returns></returns>
        protected virtual bool CanZoom()
        {
            return canZoom;
        }
        #endregion

        #region Drag methods

        /// <summary>
        /// Indicates wether this panel is active - handles input and events.
        /// </summary>
        [SerializeField]
        protected bool isActive = true;
        /// <summary>
        /// The screen position in which a single touch started.
        /// </summary>
        private Vector3 singleTouchStartScreenPos;
        /// <summary>
        /// Indicates wether this panel is being dragged.
        /// </summary>
        private bool isDragging = false;
        /// <summary>
        /// The screen to world position offset of the mouse to the drag target local position when dragging.
        /// </summary>
        private Vector3 dragOffset;

        /// <summary>
        /// Indicates wether this panel can be dragged.
        /// </summary>
        [SerializeField]
        protected bool canDrag = true;

        /// <summary>
        /// Indicates wether dragging this panel moves the drag target.
        /// </summary>
        [HideConditional("canDrag", true)]
        [SerializeField]
        protected bool moveDragTarget = true;
        /// <summary>
        /// The button types to listen to for drag events.
        /// </summary>
        [HideConditional("canDrag", true)]
        [SerializeField]
        protected PointerEventData.InputButton[] validDragButtons = new PointerEventData.InputButton[] { PointerEventData.InputButton.Left };
        /// <summary>
        /// The minimum disance in screen space pixels that has to be clicked before dragging starts.
        /// </summary>
        [HideConditional("canDrag", true)]
        [SerializeField]
        protected float dragMinScreenPosDelta = 10;
        /// <summary>
        /// Flag that indicates wether a drag event is in progress.
        /// </summary>
        private bool isDragEventRunning;
        /// <summary>
        /// The camera used at the start of the drag event. This is so that changing cameras mid dragging does not affect dragging.
        /// </summary>
        private UnityEngine.Camera dragEventCamera;

        /// <summary>
        /// Called by the event system when a drag event starts.
        /// </summary>
        /// <param name="eventData"></param>
        public void OnBeginDrag(PointerEventData eventData)
        {
            if (!isActive)
            {
                return;
            }
            if (!canDrag)
            {
                return;
            }
            if (!IsValidButton(eventData))
            {
                return;
            }

            Vector3 worldPos;
            dragEventCamera = eventData.pressEventCamera;

            bool hit = RectTransformUtility.ScreenPointToWorldPointInRectangle(raycastCollider, Input.mousePosition.ToXYVector2(), dragEventCamera, out worldPos);

            if (hit)
            {
                singleTouchStartScreenPos = Input.mousePosition;
            }

            isDragging = false;
            isDragEventRunning = true;
        }

        /// <summary>
        /// Checks if the button is a valid button for dragging.
        /// </summary>
        private bool IsValidButton(PointerEventData eventData)
        {
            for (int i = 0; i < validDragButtons.Length; i++)
            {
                if (eventData.button == validDragButtons[i])
                {
                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// Called by the event system when the dragging event is in progress.
        /// </summary>
        public void OnDrag(PointerEventData eventData)
        {
        }

        /// <summary>
        /// Checks for dragging events. Once the pointer has moved past the minimum distance it starts dragging,
        /// then moves the drag target along with the pointer and triggers callbacks.
        /// </summary>
        private void CheckDrag()
        {
            if (!isActive)
            {
                return;
            }
            if (!canDrag)
            {
                return;
            }
            if (!isDragEventRunning)
            {
                return;
            }


            Vector3 worldPos;
            bool hit = RectTransformUtility.ScreenPointToWorldPointInRectangle(raycastCollider, Input.mousePosition.ToXYVector2(), dragEventCamera, out worldPos);

            if (hit)
            {
                if (!isDragging)
                {
                    float mouseDeltaSquared = Vector3.SqrMagnitude(Input.mousePosition - singleTouchStartScreenPos);
                    float minDeltaSquared = dragMinScreenPosDelta * dragMinScreenPosDelta;
                    if (mouseDeltaSquared >= minDeltaSquared)
                    {
                        isDragging = true;
                        dragOffset = worldPos - dragTargetRectTfm.position;
                        if (OnDragStart != null)
                        {
                            OnDragStart();
                        }
                    }
                }
                else
                {
                    Vector3 newTargetWorldPos = worldPos - dragOffset;
                    Vector3 delta = newTargetWorldPos - dragTargetRectTfm.position;
                    if (moveDragTarget)
                    {
                        dragTargetRectTfm.position = newTargetWorldPos;
                    }
                    if (OnDragged != null)
                    {
                        OnDragged(delta.ToXYVector2());
                    }
                }
            }
        }

        /// <summary>
        /// Called by the event system when the drag event stops.
        /// </summary>
        /// <param name="eventData"></param>
        public void OnEndDrag(PointerEventData eventData)
        {
            if (!isActive)
            {
                return;
            }
            if (!canDrag)
            {
                return;
            }
            if (!IsValidButton(eventData))
            {
                return;
            }

            StopDragging();
            isDragEventRunning = false;
        }

        /// <summary>
        /// Stops the dragging event and triggers callbacks.
        /// </summary>
        private void StopDragging()
        {
            if (!isDragging)
            {
                return;
            }

            if (OnDragEnd != null)
            {
                OnDragEnd();
            }

            isDragging = false;
        }
        #endregion
        #region Executions

        /// <summary>
        /// Sets the active variable which indicates wether this panel is handling events or not.
        /// </summary>
        public void SetActive(bool active)
        {
            this.isActive = active;
            if (!active)
            {
                StopDragging();
                isDragEventRunning = false;
            }
        }

        /// <summary>
        /// Runs the drag checks, right after the other objects move like cameras.
        /// </summary>
        private void LateUpdate()
        {
            if (!isActive)
            {
                return;
            }

            CheckDrag();

            if (!ApplicationTools.IsMobilePlatform(simulateTouchControlsInEditor))
            {
                CheckDesktopInputs();
            }
            else
            {
                CheckTouchInputs();
            }
        }
        #endregion

        #region Zoom

        /// <summary>
        /// Set the local scale of the zoom target.
        /// </summary>
        /// <param name="localScale"></param>
        private void SetLocalScale(float localScale)
        {
            float zoomAmount = localScale / dragTargetRectTfm.localScale.x;
            dragTargetRectTfm.localScale = localScale * Vector3.one;
            dragTargetRectTfm.localPosition = dragTargetRectTfm.localPosition * zoomAmount;
        }

        #endregion


        /// <summary>
        /// Reset flags when disabling, so no stale drag or zoom state survives.
        /// </summary>
        private void OnDisable()
        {
            StopDragging();
            isDragEventRunning = false;
            isZooming = false;
        }
    }
}
