/*
 * Base viewer for Gladiabots entities. Init tints the renderers, UI texts, images and line
 * renderers by the owner's player colour and hides any tutorial UI. UpdateViewer drains the
 * entity's pending events in order through ExecuteEvent and then clears the queue. Subclasses such
 * as BotViewer override ExecuteEvent and SetPlayerColor, and an event type nobody handles reaches
 * the base ExecuteEvent, which logs an error.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;
using GARVINOR.Plugins.Color;
using GARVINOR.Plugins.DeterministGame;
using GARVINOR.Plugins.UI;

namespace GARVINOR.Games.Gladiabots
{
    public class GladiabotsEntityViewer : EntityViewer
    {
        #region Inspector Attributes
        [SerializeField] protected Renderer[] colorRenderers;
        [SerializeField] protected Text[] colorUITexts;
        [SerializeField] protected Image[] colorUIImages;
        [SerializeField] protected LineRenderer[] colorLineRnds;
        /// <summary>
        /// Optional per-viewer materials. When empty or unassigned, GameConfig.PlayerMaterials is
        /// used.
        /// </summary>
        [SerializeField] private Material[] playerMaterials;
        [Space]
        [SerializeField] private RectTransform tutorialUI;
        #endregion

        private GladiabotsEntity gbEntity;

        public override void Init(Entity entity)
        {
            base.Init(entity);
            this.gbEntity = entity as GladiabotsEntity;

            SetPlayerColor();
            SetTutorialUIVisibility(false);

        }

        /// <summary>
        /// Player IDs of zero or below get no tint. Otherwise PlayerID - 1 indexes the material and
        /// colour arrays, so player 1 uses element 0.
        /// </summary>
        protected virtual void SetPlayerColor()
        {
            // player color
            if (Entity.PlayerID > 0)
            {
                for (int i = 0; i < colorRenderers.Length; i++)
                {
                    var materials = playerMaterials;
                    if (materials == null || materials.Length < 1)     // too lazy to change config
                        materials = GladiabotsGame.Instance.Config.PlayerMaterials;

                    colorRenderers[i].material = materials[Entity.PlayerID - 1];
                }

                for (int i = 0; i < colorUITexts.Length; i++)
                {
                    colorUITexts[i].color = GladiabotsGame.Instance.Config.PlayerColors[Entity.PlayerID - 1].MixRGBAndA(colorUITexts[i].color);
                }

                for (int i = 0; i < colorUIImages.Length; i++)
                {
                    colorUIImages[i].color = GladiabotsGame.Instance.Config.PlayerColors[Entity.PlayerID - 1].MixRGBAndA(colorUIImages[i].color);
                }

                for (int i = 0; i < colorLineRnds.Length; i++)
                {
                    colorLineRnds[i].SetColors(GladiabotsGame.Instance.Config.PlayerColors[Entity.PlayerID - 1], GladiabotsGame.Instance.Config.PlayerColors[Entity.PlayerID - 1]);
                }
            }
        }

        public override void UpdateViewer()
        {
            base.UpdateViewer();

            // Replays the events in the order they were added, then clears them so the next update
            // starts with an empty queue.
            List<EntityEvent> events = gbEntity.GetPendingEvents();
            for (int i = 0; i < events.Count; i++)
            {
                ExecuteEvent(events[i]);
            }
            gbEntity.ClearEvents();
        }

        /// <summary>
        /// Fallback for event types no subclass handles. It only logs an error.
        /// </summary>
        protected virtual void ExecuteEvent(EntityEvent entityEvent)
        {
            Debug.LogError("BWEntityViewer.ExecuteEvent: invalid event! (" + entityEvent.type + ")");
        }

        /// <summary>
        /// Viewers without tutorial UI assigned simply ignore this call.
        /// </summary>
        public void SetTutorialUIVisibility(bool visibility)
        {
            if (tutorialUI != null)
            {
                tutorialUI.SetVisibility(visibility);
            }
        }
    }
}
