/*
 * Holds one node of a behaviour graph: whether it is a condition or an action, which one, how it
 * picks a target, and the IDs of the nodes it links to. The copy constructors build on Copy, and
 * the positioned variant drops the child links and takes a new ID and position. The GetValid
 * methods read the enabled entries from the game config singleton, then remove the ones that don't
 * fit this node's current Type, TargetType or Action, so those fields must be set before the
 * editor asks for choices. GetValidTargetFilterCategories is built on GetValidTargetFilters, and
 * ToString turns the node's settings into a short sentence.
 */
#pragma warning disable 162

using System;
using System.Collections.Generic;
using UnityEngine;
using GARVINOR.Plugins.Collection;

namespace GARVINOR.Games.Gladiabots
{
    //  simple graph structure
    //  each node of the AI
    [Serializable]
    public class AINode : IDisposable
    {
        /// <summary>
        /// The value that LinkTo stores in another node's OutputIDs and that Unlink removes again.
        /// </summary>
        public int ID;
        public Vector2 Position;
        /// <summary>
        /// Decides which of Condition or Action is read, and whether the node carries targeting at
        /// all; a Root node is never accepted as a link target.
        /// </summary>
        public AINodeType Type;
        public AINodeCondition Condition;
        /// <summary>
        /// Shown as "Not" in ToString, and together with the Exists condition it makes
        /// RequireTarget return false.
        /// </summary>
        public bool NegativeCondition;
        public AINodeAction Action;
        public AINodeTargetType TargetType;
        /// <summary>
        /// Copy fills this through CollectionTools.Init from the original's list. ToString walks it
        /// whenever the target type is not Self.
        /// </summary>
        public List<AINodeTargetFilter> TargetFilters;
        public AINodeTargetSelector TargetSelector;

        //  Optimization only, to avoid re-creating those every time there is a call in the PopUp GUI
        //  Each of these list fields is assigned only by its matching GetValid method, which then
        //  returns it to the caller.
        List<AINodeAction> validActions;
        List<AINodeCondition> validConditions;
        List<AINodeTargetType> validTypes;
        List<AINodeTargetFilter> validFilters;
        List<AINodeTargetFilterCategory> validFilterCategories;
        List<AINodeTargetSelector> validSelectors;
        /// <summary>
        /// Child node IDs, ordered by the children's x position each time the AI is saved. The field
        /// initializer runs before every constructor body, so a node that skips copying links still
        /// starts with an empty list.
        /// </summary>
        public List<int> OutputIDs = new List<int>();

        //  Constructor
        public AINode()
        { }

        /// <summary>
        /// Full duplicate, including the same ID and the same output links.
        /// </summary>
        public AINode(AINode originalNode)
        {
            Copy(originalNode);
        }

        /// <summary>
        /// Duplicates the settings for a new node: OutputIDs is not copied and keeps its empty
        /// initial list, while the copied ID and position are overwritten right after.
        /// </summary>
        public AINode(AINode originalNode, int id, Vector2 position)
        {
            Copy(originalNode, false);

            ID = id;
            Position = position;
        }

        /// <summary>
        /// Only Type and Position are set; every other enum keeps its default value, and
        /// TargetFilters stays null until something assigns it.
        /// </summary>
        public AINode(AINodeType type, Vector2 position)
        {
            Type = type;
            Position = position;
        }

        /// <summary>
        /// Enum and Vector2 fields are assigned directly. When copyOutputIDs is false, this node's
        /// existing OutputIDs are left untouched.
        /// </summary>
        public void Copy(AINode originalNode, bool copyOutputIDs = true)
        {
            ID = originalNode.ID;
            Position = originalNode.Position;
            Type = originalNode.Type;
            Condition = originalNode.Condition;
            NegativeCondition = originalNode.NegativeCondition;
            Action = originalNode.Action;
            TargetType = originalNode.TargetType;
            CollectionTools.Init(ref TargetFilters, originalNode.TargetFilters);
            TargetSelector = originalNode.TargetSelector;

            if (copyOutputIDs)
            {
                CollectionTools.Init(ref OutputIDs, originalNode.OutputIDs);
            }
        }

        /// <summary>
        /// Action can still hold a value on a condition node, so Type is checked first. Attack,
        /// Idle, DropBall and any other action return false.
        /// </summary>
        public bool IsMoveAction()
        {
            if (Type != AINodeType.Action)
            {
                return false;
            }

            switch (Action)
            {
                case AINodeAction.MoveToward:
                case AINodeAction.FleeFrom:
                case AINodeAction.Grab:
                case AINodeAction.ScoreTo:
                case AINodeAction.Capture:
                    return true;
            }

            return false;
        }


        /// <summary>
        /// Non-action nodes get 0. Grab, ScoreTo and Capture read their own config distances, and
        /// every other action, including ones for which IsMoveAction is false, falls through to
        /// DefaultApproachDistance.
        /// </summary>
        public long GetMoveApproachDistance()
        {
            if (Type != AINodeType.Action)
            {
                return 0;
            }

            switch (Action)
            {
                case AINodeAction.Grab:
                    return GladiabotsGame.Instance.Config.BallGrabDistance;

                case AINodeAction.ScoreTo:
                    return GladiabotsGame.Instance.Config.BaseScoringDistance;

                case AINodeAction.Capture:
                    return GladiabotsGame.Instance.Config.HotspotCaptureDistance;
            }

            return GladiabotsGame.Instance.Config.DefaultApproachDistance;
        }

        /// <summary>
        /// Only Condition and Action nodes carry a target; every other node type renders without
        /// target text and without the target checks.
        /// </summary>
        public bool HasTargeting()
        {
            switch (Type)
            {
                case AINodeType.Condition:
                case AINodeType.Action:
                    return true;
            }

            return false;
        }

        // some action don't need a target
        public bool RequireTarget()
        {
            // Two cases need no target: an Idle action and a negated Exists condition. Every other
            // combination returns true, including node types that have no targeting.
            if ((Type == AINodeType.Action && Action == AINodeAction.Idle) ||
                (Type == AINodeType.Condition && Condition == AINodeCondition.Exists && NegativeCondition))
            {
                return false;
            }

            return true;
        }

        public void LinkTo(AINode node)
        {
            // Links into a Root node are ignored silently, so no node can list the root as a
            // child.
            if (node.Type == AINodeType.Root)
            {
                return;
            }

            // There is no check for an existing or self link, so the same ID can be added twice.
            OutputIDs.Add(node.ID);
        }

        public void Unlink(int linkedNodeID)
        {
            // List.Remove drops only the first matching entry; an ID that isn't listed leaves the
            // list unchanged.
            OutputIDs.Remove(linkedNodeID);
        }

        public override string ToString()
        {
            // The target phrase is the selector, then each filter, then the target type, each
            // followed by a space. A Self target skips the selector and filters, so the phrase is
            // just "Self".
            string filtersString = string.Empty;
            if (HasTargeting())
            {
                if (TargetType != AINodeTargetType.Self)
                {
                    filtersString += TargetSelector.ToString() + " ";
                    for (int tf = 0; tf < TargetFilters.Count; tf++)
                    {
                        filtersString += TargetFilters[tf].ToString() + " ";
                    }
                }

                filtersString += TargetType.ToString();
            }


            string nodeString = string.Empty;
            // A condition becomes "If <target phrase> <condition>", with "Not " before the
            // condition when negated. An action becomes "<action> <target phrase>". Any other node
            // type returns an empty string.
            switch (Type)
            {
                case AINodeType.Condition:
                    string cond = Condition.ToString();
                    if (NegativeCondition)
                    {
                        cond = string.Format("Not {0}", cond);
                    }
                    nodeString = string.Format("If {0} {1}", filtersString, cond);
                    break;

                case AINodeType.Action:
                    nodeString = string.Format("{0} {1}", Action.ToString(), filtersString);
                    break;
            }

            return nodeString;
        }

        public List<AINodeAction> GetValidActions()
        {
            // The result depends only on the config, never on this node's state, and keeps the
            // config's order, skipping Disabled entries.
            CollectionTools.Init(ref validActions, null);

            for (int ac = 0; ac < GladiabotsGame.Instance.Config.ActionConfigs.Length; ac++)
            {
                AINodeActionConfig actionConfig = GladiabotsGame.Instance.Config.ActionConfigs[ac];
                if (actionConfig.Disabled)
                {
                    continue;
                }

                validActions.Add(actionConfig.Action);
            }

            return validActions;
        }

        public List<AINodeCondition> GetValidConditions()
        {
            CollectionTools.Init(ref validConditions, null);

            for (int ac = 0; ac < GladiabotsGame.Instance.Config.ConditionConfigs.Length; ac++)
            {
                AINodeConditionConfig conditionConfig = GladiabotsGame.Instance.Config.ConditionConfigs[ac];
                if (conditionConfig.Disabled)
                {
                    continue;
                }

                validConditions.Add(conditionConfig.Condition);
            }

            // Self drops every range condition and Exists. Bases, ball and hotspot drop the ball,
            // hotspot, health and shield conditions. Removing an entry that is already absent
            // changes nothing, and other target types keep the full enabled list.
            switch (TargetType)
            {
                case AINodeTargetType.Self:
                {
                    validConditions.Remove(AINodeCondition.IsAtShortRange);
                    validConditions.Remove(AINodeCondition.IsAtMediumRange);
                    validConditions.Remove(AINodeCondition.IsAtLongRange);
                    validConditions.Remove(AINodeCondition.IsOutOfRange);
                    validConditions.Remove(AINodeCondition.IsAtShortToMediumRange);
                    validConditions.Remove(AINodeCondition.IsAtShortToLongRange);
                    validConditions.Remove(AINodeCondition.IsAtMediumToLongRange);
                    validConditions.Remove(AINodeCondition.IsAtMediumToOutOfRange);
                    validConditions.Remove(AINodeCondition.IsAtLongToOutOfRange);
                    validConditions.Remove(AINodeCondition.Exists);
                }
                break;

                case AINodeTargetType.AllyBase:
                case AINodeTargetType.EnemyBase:
                case AINodeTargetType.Ball:
                case AINodeTargetType.Hotspot:
                {
                    validConditions.Remove(AINodeCondition.HasBall);
                    validConditions.Remove(AINodeCondition.IsOnHotspot);

                    validConditions.Remove(AINodeCondition.Health0To25Percents);
                    validConditions.Remove(AINodeCondition.Health25To50Percents);
                    validConditions.Remove(AINodeCondition.Health50To75Percents);
                    validConditions.Remove(AINodeCondition.Health75To100Percents);

                    validConditions.Remove(AINodeCondition.Shield0To25Percents);
                    validConditions.Remove(AINodeCondition.Shield25To50Percents);
                    validConditions.Remove(AINodeCondition.Shield50To75Percents);
                    validConditions.Remove(AINodeCondition.Shield75To100Percents);
                }
                break;
            }

            return validConditions;
        }

        public List<AINodeTargetType> GetValidTargetTypes()
        {
            CollectionTools.Init(ref validTypes, null);

            // Condition and Action all have different target types
            if (Type == AINodeType.Condition)
            {
                for (int ac = 0; ac < GladiabotsGame.Instance.Config.TargetTypeConfigs.Length; ac++)
                {
                    AINodeTargetTypeConfig targetTypeConfig = GladiabotsGame.Instance.Config.TargetTypeConfigs[ac];
                    if (targetTypeConfig.Disabled)
                    {
                        continue;
                    }

                    validTypes.Add(targetTypeConfig.TargetType);
                }

                return validTypes;
            }

            // some action may have restricted target type selection
            switch (Action)
            {
                case AINodeAction.Attack:
                {
                    validTypes.Add(AINodeTargetType.Enemy);
                }
                break;

                case AINodeAction.Grab:
                {
                    validTypes.Add(AINodeTargetType.Ball);
                }
                break;

                case AINodeAction.ScoreTo:
                {
                    validTypes.Add(AINodeTargetType.AllyBase);
                }
                break;

                case AINodeAction.Capture:
                {
                    validTypes.Add(AINodeTargetType.Hotspot);
                }
                break;

                case AINodeAction.Idle:
                case AINodeAction.DropBall:
                {
                    return validTypes;
                }
            }

            // A non-empty list here means one of the single-type actions matched above.
            if (validTypes.Count > 0)
            {
                return validTypes;
            }

            // for some action all target types are valid
            for (int ac = 0; ac < GladiabotsGame.Instance.Config.TargetTypeConfigs.Length; ac++)
            {
                AINodeTargetTypeConfig targetTypeConfig = GladiabotsGame.Instance.Config.TargetTypeConfigs[ac];
                if (targetTypeConfig.Disabled)
                {
                    continue;
                }

                validTypes.Add(targetTypeConfig.TargetType);
            }

            // remove some from there
            switch (Action)
            {
                case AINodeAction.MoveToward:
                // MoveToward and FleeFrom then lose Self from that full list.
                case AINodeAction.FleeFrom:
                {
                    validTypes.Remove(AINodeTargetType.Self);
                }
                break;
            }

            return validTypes;
        }

        public List<AINodeTargetFilter> GetValidTargetFilters()
        {
            CollectionTools.Init(ref validFilters, null);

            // A Self target takes no filters, so the list is returned empty.
            if (TargetType == AINodeTargetType.Self)
            {
                return validFilters;
            }

            for (int f = 0; f < GladiabotsGame.Instance.Config.TargetFilterConfigs.Length; f++)
            {
                AINodeTargetFilterConfig filterConfig = GladiabotsGame.Instance.Config.TargetFilterConfigs[f];
                if (filterConfig.Disabled)
                {
                    continue;
                }

                validFilters.Add(filterConfig.TargetFilter);
            }

            // Bases, ball and hotspot lose the ball, hotspot, health and shield filters, so only
            // filters that fit those targets remain.
            switch (TargetType)
            {
                case AINodeTargetType.AllyBase:
                case AINodeTargetType.EnemyBase:
                case AINodeTargetType.Ball:
                case AINodeTargetType.Hotspot:
                {
                    validFilters.Remove(AINodeTargetFilter.WithBall);
                    validFilters.Remove(AINodeTargetFilter.WithoutBall);
                    validFilters.Remove(AINodeTargetFilter.OnHotspot);
                    validFilters.Remove(AINodeTargetFilter.NotOnHotspot);

                    validFilters.Remove(AINodeTargetFilter.Health0To25Percents);
                    validFilters.Remove(AINodeTargetFilter.Health25To50Percents);
                    validFilters.Remove(AINodeTargetFilter.Health50To75Percents);
                    validFilters.Remove(AINodeTargetFilter.Health75To100Percents);

                    validFilters.Remove(AINodeTargetFilter.Shield0To25Percents);
                    validFilters.Remove(AINodeTargetFilter.Shield25To50Percents);
                    validFilters.Remove(AINodeTargetFilter.Shield50To75Percents);
                    validFilters.Remove(AINodeTargetFilter.Shield75To100Percents);
                }
                break;
            }

            return validFilters;
        }

        public List<AINodeTargetFilterCategory> GetValidTargetFilterCategories()
        {
            // This local hides the field of the same name and holds the filters already narrowed
            // for this node's target type.
            List<AINodeTargetFilter> validFilters = GetValidTargetFilters();

            CollectionTools.Init(ref validFilterCategories, null);

            AINodeTargetFilterCategoryConfig[] categoryConfigs = GladiabotsGame.Instance.Config.TargetFilterCategoryConfigs;

            // Categories keep the config's order. A category is added when any one of its filters
            // is valid, and the break stops the scan at the first match, so each category appears
            // at most once.
            for (int c = 0; c < categoryConfigs.Length; c++)
            {
                AINodeTargetFilterCategoryConfig categoryConfig = categoryConfigs[c];

                for (int f = 0; f < categoryConfig.Filters.Length; f++)
                {
                    AINodeTargetFilter categoryFilter = categoryConfig.Filters[f];

                    if (validFilters != null && validFilters.Contains(categoryFilter))
                    {
                        validFilterCategories.Add(categoryConfig.Category);
                        break;
                    }
                }
            }

            return validFilterCategories;
        }

        public List<AINodeTargetSelector> GetValidTargetSelectors()
        {
            CollectionTools.Init(ref validSelectors, null);

            // A Self target takes no selector, so the list is returned empty.
            if (TargetType == AINodeTargetType.Self)
            {
                return validSelectors;
            }

            for (int ts = 0; ts < GladiabotsGame.Instance.Config.TargetSelectorConfigs.Length; ts++)
            {
                AINodeTargetSelectorConfig selectorConfig = GladiabotsGame.Instance.Config.TargetSelectorConfigs[ts];
                if (selectorConfig.Disabled)
                {
                    continue;
                }

                validSelectors.Add(selectorConfig.TargetSelector);
            }

            // Any is kept for condition nodes but removed for action nodes.
            if (Type == AINodeType.Action)
            {
                validSelectors.Remove(AINodeTargetSelector.Any);
            }

            // Bases, ball and hotspot lose the health and shield based selectors.
            switch (TargetType)
            {
                case AINodeTargetType.AllyBase:
                case AINodeTargetType.EnemyBase:
                case AINodeTargetType.Ball:
                case AINodeTargetType.Hotspot:
                {
                    validSelectors.Remove(AINodeTargetSelector.Weakest);
                    validSelectors.Remove(AINodeTargetSelector.Strongest);
                    validSelectors.Remove(AINodeTargetSelector.WeakestShield);
                    validSelectors.Remove(AINodeTargetSelector.StrongestShield);
                }
                break;
            }

            return validSelectors;
        }

        //  this IDisposable implementation is to avoid a memory leak happening in the Editor
        //  for some reason if we don't declare a destructor, AINode will grow uncontrollably in memory when Unity Editor starts playing
        protected virtual void Dispose(bool disposing)
        {
        }

        /// <summary>
        /// Suppressing finalization after an explicit Dispose keeps the finalizer from running for
        /// this node afterwards.
        /// </summary>
        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        /// <summary>
        /// Runs only when Dispose was never called, and passes false to Dispose.
        /// </summary>
        ~AINode()
        {
            Dispose(false);
        }
    }
}
