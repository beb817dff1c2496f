/*
 * Shows a loaded AI as a graph of node viewers taken from an object pool and placed under one
 * container, and keeps two matching indexes of them: a list in node order and a lookup by node ID.
 * LoadAI stores the AI and its flags, then UpdateFromAI rebuilds every viewer, and only then can
 * FitToViewport frame the nodes. A single selection is tracked, and every change to it raises
 * OnSelectedNodeViewerChanged. Zoom and fit both work by changing the container's scale and
 * position together. Add, duplicate and delete are passed to the AI, and each is followed by a
 * full rebuild.
 */
using System;
using System.Collections.Generic;
using GARVINOR.Plugins.Pooling;
using GARVINOR.Plugins.UI;
using GARVINOR.Plugins.Vector;
using UnityEngine;
using UnityEngine.EventSystems;

namespace GARVINOR.Games.Gladiabots
{
    public class AIViewer : AdvancedUIMonoBehaviour, IPointerClickHandler
    {
        #region SERIALIZABLE FIELDS

        /// <summary>
        /// Multiplier applied on each zoom-in click; zoom-out uses its reciprocal, so 1.25 zooms in
        /// and 0.8 zooms back out.
        /// </summary>
        [SerializeField]
        private float zoomSpeed;

        [SerializeField]
        private GameObject nodeViewerPfb;

        [SerializeField]
        private RectTransform nodesContainer;

        [SerializeField]
        private bool inGameViewer;

        /// <summary>
        /// Padding added to the node bounding box, in node units, before it is compared with the
        /// viewer size.
        /// </summary>
        [SerializeField]
        private Vector2 aiSizeOffset;

        /// <summary>
        /// Amount subtracted from the viewer's width and height, leaving space around the fitted
        /// nodes.
        /// </summary>
        [SerializeField]
        private Vector2 aiViewerMargin;

        /// <summary>
        /// Upper limit on the scale that fitting computes, so an AI with few nodes is not enlarged
        /// past it.
        /// </summary>
        [SerializeField]
        private float maxZoomFactor;

        /// <summary>
        /// When set, Update refits the nodes whenever the viewer rect changes size.
        /// </summary>
        [SerializeField]
        private bool maintainFitToViewport;

        /// <summary>
        /// Extra shift applied after fitting when the AI holds exactly one node.
        /// </summary>
        [SerializeField]
        private Vector3 emptyAIPositionOffset;

        /// <summary>
        /// Multiplies the fitted scale after the maxZoomFactor cap, so a value above 1 can push the
        /// final scale beyond that cap.
        /// </summary>
        [SerializeField]
        private float scaleFactor = 1;

        #endregion

        #region EVENTS

        public delegate void SelectedNodeViewerChangedHandler(AINodeViewer selectedNodeViewer);

        /// <summary>
        /// Receives the newly selected viewer, or null when the selection is cleared.
        /// </summary>
        public event SelectedNodeViewerChangedHandler OnSelectedNodeViewerChanged;

        #endregion

        #region PROPERTIES

        public RectTransform NodesContainer
        {
            get
            {
                return this.nodesContainer;
            }
        }

        /// <summary>
        /// When true, saving is refused and background clicks do not clear the selection.
        /// </summary>
        public bool ReadOnly { get; private set; }

        public bool DisplayNodeNames { get; private set; }

        public AI AI { get; private set; }

        public AINodeViewer SelectedNodeViewer { get; private set; }

        #endregion

        #region FIELDS

        /// <summary>
        /// Rect size at the last automatic fit; it starts as an empty rect, so the first Update
        /// with a real size triggers a fit.
        /// </summary>
        private Rect previousRect;

        /// <summary>
        /// Holds viewers in the same order as AI.Nodes, because they are created by walking that
        /// list.
        /// </summary>
        private List<AINodeViewer> nodeViewers = new List<AINodeViewer>();

        /// <summary>
        /// Holds the same viewers keyed by node ID; Clear empties it together with the list, so the
        /// two always match.
        /// </summary>
        private Dictionary<int, AINodeViewer> nodeViewersByID = new Dictionary<int, AINodeViewer>();

        #endregion

        #region INIT

        /// <summary>
        /// UpdateFromAI reads this.AI, so the AI must be assigned before the rebuild, and fitting
        /// must come after it.
        /// </summary>
        public void LoadAI(AI ai, bool readOnly = false, bool displayNodeNames = true, bool fillViewport = true)
        {
            this.AI = ai;
            ReadOnly = readOnly;
            DisplayNodeNames = displayNodeNames;
            UpdateFromAI();
            if (fillViewport)
            {
                FitToViewport();
            }
        }

        #endregion

        /// <summary>
        /// Returns null and logs an error when no viewer exists for the ID.
        /// </summary>
        public AINodeViewer GetNodeViewer(int nodeID)
        {
            if (this.nodeViewersByID.ContainsKey(nodeID))
            {
                return this.nodeViewersByID[nodeID];
            }
            Debug.LogError("Unable to get #" + nodeID + " node viewer!");
            return null;
        }

        /// <summary>
        /// Does nothing when the viewer is already selected or its node type is still Undefined.
        /// Otherwise the old selection is unselected first, so at most one viewer is selected at a
        /// time.
        /// </summary>
        public void SelectNodeViewer(AINodeViewer nodeViewer)
        {
            if (this.SelectedNodeViewer == nodeViewer)
            {
                return;
            }
            if (nodeViewer.Node.Type == AINodeType.Undefined)
            {
                return;
            }
            AssertNoNodeViewerIsSelected();
            this.SelectedNodeViewer = nodeViewer;
            if (this.OnSelectedNodeViewerChanged != null)
            {
                this.OnSelectedNodeViewerChanged(SelectedNodeViewer);
            }
        }

        /// <summary>
        /// Clears whatever viewer is selected, whichever viewer is passed in. When nothing is
        /// selected it returns early, so the event fires only on an actual change.
        /// </summary>
        public void UnselectNodeViewer(AINodeViewer nodeViewer)
        {
            if (this.SelectedNodeViewer == null)
            {
                return;
            }
            this.SelectedNodeViewer = null;
            if (this.OnSelectedNodeViewerChanged != null)
            {
                this.OnSelectedNodeViewerChanged(SelectedNodeViewer);
            }
        }

        public void AssertNoNodeViewerIsSelected()
        {
            if (this.SelectedNodeViewer != null)
            {
                this.SelectedNodeViewer.Unselect();
            }
        }

        /// <summary>
        /// Frames all nodes by scaling the container so their bounding box fits the viewer, then
        /// shifting the container so the box centre sits at the parent's origin. The bounds start
        /// infinite, so this relies on the AI having at least one node.
        /// </summary>
        public void FitToViewport()
        {
            if (this.AI == null)
            {
                return;
            }
            float minX = Mathf.Infinity;
            float maxX = Mathf.NegativeInfinity;
            float minY = Mathf.Infinity;
            float maxY = Mathf.NegativeInfinity;
            for (int i = 0; i < this.AI.Nodes.Count; i++)
            {
                AINode node = this.AI.Nodes[i];
                if (node.Position.x < minX)
                {
                    minX = node.Position.x;
                }
                if (node.Position.x > maxX)
                {
                    maxX = node.Position.x;
                }
                if (node.Position.y < minY)
                {
                    minY = node.Position.y;
                }
                if (node.Position.y > maxY)
                {
                    maxY = node.Position.y;
                }
            }
            float xSize = maxX - minX;
            float ySize = maxY - minY;
            // Compares the needed size with the available size on each axis. Example: nodes span
            // 400 by 200, the offset is (100,100), the margin is zero and the rect is 1000 by 500;
            // this gives x = 500/1000 = 0.5 and y = 300/500 = 0.6.
            float xAIViewRatio = (xSize + this.aiSizeOffset.x) / (this.RectTfm.rect.width - this.aiViewerMargin.x);
            float yAIViewRatio = (ySize + this.aiSizeOffset.y) / (this.RectTfm.rect.height - this.aiViewerMargin.y);
            // The larger ratio belongs to the tighter axis, so fitting that axis also fits the
            // other one. In the example, 0.6 gives a scale of about 1.67, which a maxZoomFactor of
            // 1.5 caps to 1.5.
            float maxAIViewRatio = xAIViewRatio > yAIViewRatio ? xAIViewRatio : yAIViewRatio;
            float scale = 1f / maxAIViewRatio;
            scale = Mathf.Min(scale, this.maxZoomFactor);
            this.nodesContainer.localScale = scale * scaleFactor * Vector3.one;
            // Moves the container by the scaled box centre in the opposite direction. In the
            // example the centre is (200,100), and at scale 1.5 the position becomes (-300,-150).
            this.nodesContainer.localPosition = -new Vector3(minX + xSize / 2, minY + ySize / 2, 0).MultiplyBy(this.nodesContainer.localScale).ToXYVector2();
            // A single node has a zero-size box, so the fit alone would leave it exactly centred;
            // this offset moves it.
            if (this.AI.Nodes.Count == 1)
            {
                this.nodesContainer.localPosition += this.emptyAIPositionOffset;
            }
        }

        public void UnloadAI()
        {
            Clear();
            this.AI = null;
        }

        /// <summary>
        /// Each viewer is unselected before it goes back to the pool, so no recycled object stays
        /// selected. Null entries are skipped.
        /// </summary>
        private void Clear()
        {
            for (int i = 0; i < this.nodeViewers.Count; i++)
            {
                AINodeViewer nodeViewer = this.nodeViewers[i];
                if (nodeViewer != null)
                {
                    nodeViewer.Unselect();
                    GameObjectPoolManager.Instance.Recycle(nodeViewer.gameObject);
                }
            }
            this.nodeViewers.Clear();
            this.nodeViewersByID.Clear();
        }

        /// <summary>
        /// Rebuilds every viewer from AI.Nodes; it requires a loaded AI.
        /// </summary>
        public void UpdateFromAI()
        {
            Clear();
            for (int i = 0; i < this.AI.Nodes.Count; i++)
            {
                AINode node = this.AI.Nodes[i];
                InstantiateNodeViewer(node);
            }
            // Links are updated in a second pass, after every node already has a viewer in the ID
            // lookup.
            for (int i = 0; i < this.nodeViewers.Count; i++)
            {
                AINodeViewer nodeViewer = this.nodeViewers[i];
                nodeViewer.UpdateLinks();
            }
        }

        /// <summary>
        /// Needs a status for the ID of every displayed node; the dictionary indexer throws when
        /// one is missing.
        /// </summary>
        public void UpdateNodesAppearanceFromStatuses(Dictionary<int, AINodeStatus> nodeStatusesByID)
        {
            for (int i = 0; i < this.nodeViewers.Count; i++)
            {
                AINodeViewer nodeViewer = this.nodeViewers[i];
                nodeViewer.UpdateAppearanceFromNodeStatus(nodeStatusesByID[nodeViewer.Node.ID]);
            }
        }

        private AINodeViewer InstantiateNodeViewer(AINode node)
        {
            GameObject nodeViewerGO = GameObjectPoolManager.Instance.Instantiate(this.nodeViewerPfb, Vector3.zero, Quaternion.identity, this.nodesContainer, true);
            RectTransform nodeViewerTfm = nodeViewerGO.GetComponent<RectTransform>();
            // Puts each new viewer last among the container's children, in the same order as
            // creation.
            nodeViewerTfm.SetAsLastSibling();
            // Resets the scale to one so that a node's size comes only from the container's zoom.
            nodeViewerTfm.localScale = Vector3.one;
            AINodeViewer nodeViewer = nodeViewerGO.GetComponent<AINodeViewer>();
            // Init must run before the viewer is registered, because the ID key is read from
            // nodeViewer.Node. A repeated node ID makes Dictionary.Add throw.
            nodeViewer.Init(this, node);
            this.nodeViewers.Add(nodeViewer);
            this.nodeViewersByID.Add(nodeViewer.Node.ID, nodeViewer);
            return nodeViewer;
        }

        /// <summary>
        /// Converts a screen point into node coordinates, creates an Undefined node there, and
        /// opens the node editor for it.
        /// </summary>
        public void AddNode(Vector3 screenPoint, AINode parentNode = null)
        {
            Vector3 clickPosition;
            RectTransformUtility.ScreenPointToWorldPointInRectangle(this.nodesContainer, screenPoint, null, out clickPosition);
            // Reverses the container's placement step by step: subtract the screen centre, divide
            // by the canvas scale factor, subtract the container position, then divide by its
            // scale. Example on a 1920 by 1080 screen: a world point of (1160,640), with canvas
            // scale 1, container position (-100,0) and scale 2, becomes (200,100), then (300,100),
            // then (150,50).
            clickPosition -= new Vector3(Screen.width / 2f, Screen.height / 2f, 0);
            clickPosition /= this.nodesContainer.GetParentCanvas().scaleFactor;
            Vector2 newNodePosition = (clickPosition - this.nodesContainer.localPosition).DivideBy(this.nodesContainer.localScale).ToXYVector2();
            AINode newNode = new AINode(AINodeType.Undefined, newNodePosition);
            if (this.SelectedNodeViewer != null)
            {
                // Hides the tooltip of the selected viewer so it does not cover the editor.
                this.SelectedNodeViewer.SetTooltipVisibility(false);
            }
            // Only when the editor invokes this callback is the node filled from the edited copy
            // and added to the AI. A parent link is made, and the AI saved, only when a parent was
            // given; the view is then rebuilt.
            AINodeEditorPanel.Instance.EditNode(newNode, delegate (AINode nodeCopy)
            {
                newNode.Copy(nodeCopy, true);
                this.AI.AddNode(newNode, true);
                if (parentNode != null)
                {
                    parentNode.LinkTo(newNode);
                    SaveAI();
                }
                UpdateFromAI();
            }, null, true);
        }

        /// <summary>
        /// Returns the ID the AI gives the duplicate, after the view has been rebuilt to include
        /// it.
        /// </summary>
        public int DuplicateNode(AINode node, Vector2 duplicatePosition)
        {
            int nodeID = this.AI.DuplicateNode(node, duplicatePosition);
            UpdateFromAI();
            return nodeID;
        }

        public void DeleteNode(AINodeViewer nodeViewer)
        {
            this.AI.DeleteNode(nodeViewer.Node);
            UpdateFromAI();
        }

        public void OnZoomOutButtonClick()
        {
            Zoom(1f / this.zoomSpeed);
        }

        public void OnZoomInButtonClick()
        {
            Zoom(this.zoomSpeed);
        }

        /// <summary>
        /// Scaling both the container's scale and its position by the same factor scales every node
        /// position around the parent's origin, so the view zooms around its centre.
        /// </summary>
        private void Zoom(float factor)
        {
            this.nodesContainer.localScale *= factor;
            this.nodesContainer.localPosition *= factor;
        }

        /// <summary>
        /// Refused with a warning in read-only mode.
        /// </summary>
        public void SaveAI()
        {
            if (ReadOnly)
            {
                Debug.LogWarning("AIViewer.SaveAI: READ ONLY!");
                return;
            }
            this.AI.Save();
        }

        #region INPUTS

        public void OnPointerClick(PointerEventData eventData)
        {
            if (ReadOnly)
            {
                return;
            }
            // Only a click that lands directly on the viewer's own background, and is not the end
            // of a drag, clears the selection.
            if (eventData.pointerEnter == gameObject && !eventData.dragging)
            {
                AssertNoNodeViewerIsSelected();
            }
        }
        #endregion

        private void Update()
        {
            if (this.maintainFitToViewport && this.RectTfm.rect != this.previousRect)
            {
                FitToViewport();
                this.previousRect = this.RectTfm.rect;
            }
        }
    }
}
