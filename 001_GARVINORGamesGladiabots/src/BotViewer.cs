/*
 * Unity view of one bot. Init sizes the range rings and hit-chance labels from the bot's
 * BotConfig. Each UpdateViewer call refreshes the bars, the AI name, the action icons and the
 * target line, then replays events queued by the simulation through ExecuteEvent. Selection lives
 * in a single SelectedBotViewer reference on GladiabotsGame, so at most one viewer counts as
 * selected. A tap toggles it, and only the local player's bots can be selected outside debug mode.
 * Hit feedback stores a body offset that LateUpdate applies and lets decay.
 */
using UnityEngine;
using UnityEngine.Serialization;
using UnityEngine.UI;
using GARVINOR.Plugins.Application;
using GARVINOR.Plugins.Camera;
using GARVINOR.Plugins.DeterministGame;
using GARVINOR.Plugins.Pooling;
using GARVINOR.Plugins.UI;

namespace GARVINOR.Games.Gladiabots
{
    [SelectionBase]
    public class BotViewer : GladiabotsEntityViewer
    {
        #region Inspector Attributes
        [SerializeField] private Animator modelAnimator;
        [SerializeField] private Animator[] muzzleFlashAnimators;
        [Space]
        [SerializeField] private GameObject impactVFXPfb;
        [SerializeField] private GameObject explosionVFXPfb;
        [Space]
        [SerializeField] private Renderer ballRnd;
        [SerializeField] private RectTransform rangesContainerRectTfm;
        [SerializeField, FormerlySerializedAs("closeRangeRectTfm")] private RectTransform shortRangeRectTfm;
        [SerializeField] private RectTransform mediumRangeRectTfm;
        [SerializeField] private RectTransform longRangeRectTfm;
        [SerializeField] private Text shortRangeHitChancesLabel;
        [SerializeField] private Text mediumRangeHitChancesLabel;
        [SerializeField] private Text longRangeHitChancesLabel;
        [Space]
        [SerializeField] private Text aiNameLabel;
        [SerializeField] private RectTransform selectionMarkerRT;
        [SerializeField] private RectTransform actionIconsContainer;
        [SerializeField] private Image actionIcon;
        [SerializeField] private Image actionTargetIcon;
        [SerializeField] private RectTransform healthBarRT;
        [SerializeField] private RectTransform healthBarGroup;
        [SerializeField] private RectTransform shieldBarRT;
        [SerializeField] private RectTransform shieldBarGroup;
        [Space]
        [SerializeField] private float modelMoveSpeedFactor;
        [SerializeField] private LineRenderer targetLine;
        [SerializeField] private Vector3 targetLineOffset;
        [Space]
        [SerializeField] private Transform shieldTfm;
        [SerializeField] private Transform shieldImpactTfm;
        [SerializeField] private MeshRenderer shieldRenderer;
        [SerializeField] private Animator shieldAnimator;
        [SerializeField] private Light shieldLight;
        [SerializeField] private ParticleSystem[] shieldImpactVFXs;
        [SerializeField] private Material[] shieldMaterials;        // One per player
        [SerializeField] private Color[] shieldLightColors;         // One per player
        [SerializeField] private Transform bodyTfm;
        /// <summary>
        /// Hit push: a fixed backward distance plus a random sideways amount, which decays at
        /// hitBodyRecoverySpeed.
        /// </summary>
        [SerializeField] private float hitBodyBackwardOffsetAmount;
        [SerializeField] private float hitBodyRightOffsetAmount;
        [SerializeField] private float hitBodyRecoverySpeed;

        #endregion

        /// <summary>
        /// Current hit displacement of bodyTfm. Bot_Impact replaces it rather than adding to it,
        /// and LateUpdate shrinks it toward zero.
        /// </summary>
        private Vector3 hitBodyOffset;
        private Collider selectCollider;

        public Bot Bot { get; private set; }

        protected override void Awake()
        {
            base.Awake();
            selectCollider = GetComponent<Collider>();
        }

        /// <summary>
        /// Set-up runs once per bound entity. The Bot cast relies on the entity really being a Bot,
        /// since Bot is used with no null check.
        /// </summary>
        public override void Init(Entity entity)
        {
            base.Init(entity);
            Bot = Entity as Bot;

            // Visual
            actionIcon.enabled          = (Bot.PlayerID == Constants.PLAYER_ID);
            // Action icons are only meaningful for the local player's bots, so other players' bots
            // never show them.
            actionTargetIcon.enabled    = (Bot.PlayerID == Constants.PLAYER_ID);
            // Range values are long units at 1000 per scene unit, used as radii, so the ring is
            // twice as wide. For example, a ShortRange of 2500 gives a 5x5 rect.
            shortRangeRectTfm.sizeDelta = Bot.Config.ShortRange * 2f / 1000f * Vector2.one;
            mediumRangeRectTfm.sizeDelta = Bot.Config.MediumRange * 2f / 1000f * Vector2.one;
            longRangeRectTfm.sizeDelta  = Bot.Config.LongRange * 2f / 1000f * Vector2.one;

            shortRangeHitChancesLabel.text  = string.Format("{0} %", Bot.Config.ShortRangeAttackPrecision);
            mediumRangeHitChancesLabel.text = string.Format("{0} %", Bot.Config.MediumRangeAttackPrecision);
            longRangeHitChancesLabel.text   = string.Format("{0} %", Bot.Config.LongRangeAttackPrecision);

            // Faces the model along the entity's heading at spawn. Later updates go through the
            // base viewer.
            modelTfm.forward = Bot.GetForwardDirection().ToVector3();
            // A fresh bot starts unselected: no marker, icons or range rings, but it can still be
            // clicked.
            selectionMarkerRT.Hide(false);
            actionIconsContainer.Hide(false);
            SetRangesVisibility(false);

            SetSelectability(true);
            selectCollider.enabled = true;
        }

        /// <summary>
        /// Shows health and shield bars while a match runs, after it ends, or when the mission
        /// hides AI names. Otherwise the local player's bots show their AI name in place of the
        /// bars.
        /// </summary>
        public void UpdateAINameLabel()
        {
            bool showIndicators = GladiabotsGame.Instance.IsRunning ||
                                  GladiabotsGame.Instance.IsGameOver ||
                                  (GladiabotsGame.Instance.Mission != null && GladiabotsGame.Instance.Mission.HidePlayerBotAINames);
            healthBarGroup.SetVisibility(showIndicators);
            // Bots with zero ShieldArmor have no shield, so their shield bar stays hidden even
            // when the other bars show.
            shieldBarGroup.SetVisibility(showIndicators && Bot.Config.ShieldArmor > 0);

            bool showNameLabel = (!showIndicators && Bot.PlayerID == Constants.PLAYER_ID);
            aiNameLabel.rectTransform.SetVisibility(showNameLabel);
            if (showNameLabel)
            {
                aiNameLabel.text = Bot.AI.Name;
            }
        }

        /// <summary>
        /// Per-player shield assets use PlayerID - 1 as the index, so player 2 gets element 1. Of
        /// the impact VFX, only the one at that index stays active.
        /// </summary>
        protected override void SetPlayerColor()
        {
            base.SetPlayerColor();

            shieldRenderer.material = shieldMaterials[this.Entity.PlayerID - 1];
            shieldLight.color       = shieldLightColors[this.Entity.PlayerID - 1];
            for (int i = 0; i < shieldImpactVFXs.Length; i++)
            {
                GameObject vfx = shieldImpactVFXs[i].gameObject;
                vfx.SetActive(i == (this.Entity.PlayerID - 1));
            }
        }

        /// <summary>
        /// The base call runs first and replays the queued events. The AI label and icons are then
        /// refreshed from the bot's current state.
        /// </summary>
        public override void UpdateViewer()
        {
            base.UpdateViewer();
            UpdateAINameLabel();

            if (Bot.PlayerID == Constants.PLAYER_ID)
            {
                actionIcon.enabled          = (Bot.ActionNode != null);
                actionTargetIcon.enabled    = (Bot.ActionNode != null);
                if (Bot.ActionNode != null)
                {
                    actionIcon.sprite = GladiabotsGame.Instance.GetActionSprite(Bot.ActionNode.Action);
                    actionTargetIcon.sprite = GladiabotsGame.Instance.GetTargetTypeSprite(Bot.ActionNode.TargetType);
                }
            }


            // Bars
            float healthPercentage = (float) Bot.Health / Bot.Config.MaxHealth;
            // Adding the difference sets the x scale exactly to the health fraction and keeps y
            // and z. For example, 30 of 120 health gives 0.25.
            healthBarRT.localScale += (healthPercentage - healthBarRT.localScale.x) * Vector3.right;
            // The guard skips the shield fraction when ShieldArmor is zero, which would otherwise
            // divide by zero.
            if (Bot.Config.ShieldArmor > 0)
            {
                float shieldPercentage = (float) Bot.Shield / Bot.Config.ShieldArmor;
                shieldBarRT.localScale += (shieldPercentage - shieldBarRT.localScale.x) * Vector3.right;
            }

            // Ball
            ballRnd.enabled = Bot.HasBall();

            // Target line
            EntityViewer targetViewer = null;
            // The line needs every condition at once: this bot is selected, its action targets
            // something, the action node is Valid, and a target exists.
            if (IsSelected() && Bot.ActionNode != null && Bot.ActionNode.HasTargeting()
                            && Bot.NodeStatusesByID[Bot.ActionNode.ID] == AINodeStatus.Valid && Bot.ActionTarget != null)
            {
                targetViewer = GladiabotsGame.Instance.GetEntityViewer(Bot.ActionTarget.ID);
            }

            if (targetViewer != null)
            {
                targetLine.SetPosition(0, targetViewer.Tfm.position + targetLineOffset);
                targetLine.SetPosition(1, Tfm.position + targetLineOffset);
                Vector3 dist = targetViewer.Tfm.position - Tfm.position;
                // Tiles the line texture once per scene unit of length. The negative x mirrors it
                // along the line.
                targetLine.material.mainTextureScale = new Vector2(-dist.magnitude, 1f);

                targetLine.gameObject.SetActive(true);
            }
            else
            {
                targetLine.gameObject.SetActive(false);
            }
        }

        /// <summary>
        /// Runs after the base transform update so the animator reflects the bot's speed this
        /// frame.
        /// </summary>
        protected override void UpdateTransformFromEntity()
        {
            base.UpdateTransformFromEntity();

            // Move animation
            float moveAnimSpeed = Bot.GetCurrentSignedMoveSpeed() / 1000f;
            // Divides the signed speed by 1000 to get scene units, then by the model factor. For
            // example, 3000 with a factor of 1.5 gives 2, and a negative speed plays the move
            // backward.
            moveAnimSpeed /= modelMoveSpeedFactor;
            modelAnimator.SetFloat("MoveSpeed", moveAnimSpeed);
            modelAnimator.SetBool("IsAiming", Bot.ActionNode != null && Bot.ActionNode.Action == AINodeAction.Attack);
        }

        /// <summary>
        /// Handles the bot-specific event types. Any other type goes to the base, which logs it as
        /// invalid.
        /// </summary>
        protected override void ExecuteEvent(EntityEvent entityEvent)
        {
            switch (entityEvent.type)
            {
                case EntityEventType.Bot_Fire:
                    // toogle muzzle flash on the cannons
                    for (int i = 0; i < muzzleFlashAnimators.Length; i++)
                    {
                        muzzleFlashAnimators[i].SetTrigger("Fire");
                    }

                    // recul on the model
                    modelAnimator.SetTrigger("Attack");
                    break;

                case EntityEventType.Bot_ShieldImpact:
                    {
                        // Shield visual
                        Vector3 impactDirection = entityEvent.forward.ToVector3();

                        // Orienting the shield regarding the impact position, but only when it appears,
                        // and only if the angle is great enough to not “spin” the shield back and forth due to float imprecisions
                        if (!shieldRenderer.enabled || Vector3.Angle(shieldTfm.forward, impactDirection) > 30f)
                        {
                            shieldTfm.forward    = impactDirection;
                        }

                        // The impact marker always follows the latest hit, even when the shield
                        // itself keeps its orientation.
                        shieldImpactTfm.forward = impactDirection;

                        shieldAnimator.SetTrigger("Impact");
                    }
                    break;

                case EntityEventType.Bot_Impact:
                    // instantiate impact VFX
                    GameObject vfx = GameObjectPoolManager.Instance.Instantiate(
                        impactVFXPfb, 
                        GladiabotsGame.Instance.EntityViewersParentTfm.position + entityEvent.position.ToVector3(), 
                        Quaternion.identity);

                    // orient the impact VFX toward the shot direction
                    Transform vfxTfm = vfx.GetComponent<Transform>();
                    // Event positions are relative to the viewers' parent, so the VFX is placed at
                    // parent position plus the offset and then parented there.
                    vfxTfm.forward = entityEvent.forward.ToVector3();
                    vfxTfm.SetParent(GladiabotsGame.Instance.EntityViewersParentTfm);

                    // Feedback: moving the model
                    hitBodyOffset = hitBodyBackwardOffsetAmount * -vfxTfm.forward;
                    // Pushes the body away from the shot and adds a random sideways jolt within
                    // plus or minus hitBodyRightOffsetAmount.
                    hitBodyOffset += Random.Range(-hitBodyRightOffsetAmount, hitBodyRightOffsetAmount) * vfxTfm.right;
                    break;

                default:
                    base.ExecuteEvent(entityEvent);
                    break;
            }
        }

        /// <summary>
        /// Clears the selection, which drops the game's reference and hides the marker and ranges,
        /// before spawning the pooled explosion one unit above the bot.
        /// </summary>
        public override void RemoveFromGame()
        {
            base.RemoveFromGame();
            Unselect();

            // Explosion VFX  
            GameObjectPoolManager.Instance.Instantiate(explosionVFXPfb, Tfm.position + 1f * Vector3.up, Quaternion.identity);
        }

        #region Tap actions

        /// <summary>
        /// Unity calls this on release over the bot's collider. Drags, clicks that began or end
        /// over UI, and multi-touch on mobile are ignored.
        /// </summary>
        private void OnMouseUp()
        {
            if (CameraController.Instance.WasDraggingOnPreviousFrame) return;
            if (UIManager.Instance.IsPointerOverUIElement() || UIManager.Instance.WasPointerDownOverUIElement) return;
            if (ApplicationTools.IsMobilePlatform() && Input.touchCount != 1) return;

            ToggleSelection();
        }
        #endregion

        #region Selection
        public void ToggleSelection()
        {
            if (IsSelected())
            {
                Unselect();
            }
            else
            {
                Select();
            }
        }

        /// <summary>
        /// Does nothing if already selected. Other players' bots are refused unless DebugMode is
        /// on.
        /// </summary>
        public void Select()
        {
            if (IsSelected()) return;

            // Only player bots can be user-selected
            if (Bot.PlayerID != Constants.PLAYER_ID && GladiabotsGame.Instance.DebugMode == false)
            {
                return;
            }

            GladiabotsGame.Instance.SelectBotViewer(this);
            selectionMarkerRT.Show(false);
            actionIconsContainer.Show(false);
            SetRangesVisibility(true);
        }

        /// <summary>
        /// Mirror of Select: it unregisters from the game and hides the marker, icons and range
        /// rings.
        /// </summary>
        public void Unselect()
        {
            if (!IsSelected()) return;

            GladiabotsGame.Instance.UnselectBotViewer(this);
            selectionMarkerRT.Hide(false);
            actionIconsContainer.Hide(false);
            SetRangesVisibility(false);
        }

        /// <summary>
        /// Compares by reference, so only the viewer the game currently holds counts as selected.
        /// </summary>
        public bool IsSelected()
        {
            return GladiabotsGame.Instance.SelectedBotViewer == this;
        }
        #endregion

        #region Generic Actions
        public void SetRangesVisibility(bool visibility)
        {
            rangesContainerRectTfm.SetVisibility(visibility);
        }

        /// <summary>
        /// Disabling the collider stops OnMouseUp from reaching this viewer.
        /// </summary>
        public void SetSelectability(bool selectability)
        {
            selectCollider.enabled = selectability;
        }
        #endregion

        /// <summary>
        /// Adds the remaining offset to the body every frame, then lerps it toward zero by
        /// deltaTime * speed. At speed 10 and 60 fps about a sixth goes each frame. A factor of 1
        /// or more clears it at once.
        /// </summary>
        private void LateUpdate()
        {
            bodyTfm.position += hitBodyOffset;
            hitBodyOffset = Vector3.Lerp(hitBodyOffset, Vector3.zero, Time.deltaTime * hitBodyRecoverySpeed);
        }
    }
}
