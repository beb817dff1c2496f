/*
 * Declares the settings vocabulary for AI nodes as enums, plus serializable structs that pair
 * those enum values with Unity sprites, colors and layout data. Unity stores serialized enum
 * fields by their integer value, so the numbering below matters to saved data.
 */
using System;
using GARVINOR.Plugins.Vector;
using UnityEngine;

namespace GARVINOR.Games.Gladiabots
{
    // Settings enums
    public enum AINodeType
    {
        /// <summary>
        /// Undefined sits at -1, outside the zero-based run, so Root is 0 and Condition, Action and
        /// Neutral follow as 1, 2 and 3.
        /// </summary>
        Undefined = -1,
        Root = 0,
        Condition,
        Action,
        Neutral,
    }

    public enum AINodeAction
    {
        MoveToward = 0,
        FleeFrom,
        Attack,
        /// <summary>
        /// Grab is pinned to 4, so no member has value 3, and ScoreTo through DropBall take 5 to 8.
        /// </summary>
        Grab = 4,
        ScoreTo,
        Idle,
        Capture,
        DropBall,
    }

    public enum AINodeTargetSelector
    {
        Undefined = -1,
        Any = 0,
        Closest,
        Furthest,
        Weakest,
        Strongest,
        WeakestShield,
        StrongestShield,
        CurrentlyTargeted,
    }

    public enum AINodeTargetType
    {
        Self = 0,
        Ally,
        Enemy,
        AllyBase,
        EnemyBase,
        Ball,
        Hotspot,
    }

    public enum AINodeCondition
    {
        /// <summary>
        /// Values run from 0 in order, so IsOnHotspot is 13 and IsAtMediumToLongRange is 19;
        /// inserting a member mid-list would shift the meaning of every later stored number.
        /// </summary>
        IsAtShortRange = 0,
        IsAtMediumRange,
        IsAtLongRange,
        HasBall,
        Health0To25Percents,
        Health25To50Percents,
        Health50To75Percents,
        Health75To100Percents,
        Exists,
        Shield0To25Percents,
        Shield25To50Percents,
        Shield50To75Percents,
        Shield75To100Percents,
        IsOnHotspot,
        IsOutOfRange,
        IsAtShortToLongRange,
        IsAtShortToMediumRange,
        IsAtMediumToOutOfRange,
        IsAtLongToOutOfRange,
        IsAtMediumToLongRange,
    }

    public enum AINodeTargetFilterCategory
    {
        Range = 0,
        Ball,
        Health,
        Shield,
        Hotspot,
    }

    public enum AINodeTargetFilter
    {
        /// <summary>
        /// WithBall is 3 while its opposite WithoutBall is 8, and OutOfRange comes last at 15.
        /// </summary>
        ShortRange = 0,
        MediumRange,
        LongRange,
        WithBall,
        Health0To25Percents,
        Health25To50Percents,
        Health50To75Percents,
        Health75To100Percents,
        WithoutBall,
        Shield0To25Percents,
        Shield25To50Percents,
        Shield50To75Percents,
        Shield75To100Percents,
        OnHotspot,
        NotOnHotspot,
        OutOfRange,
    }

    public enum AINodeStatus
    {
        Unchecked = 0,
        Valid,
        Invalid,
    }

    // Settings classes
    [Serializable]
    public struct AINodeConditionConfig
    {
        /// <summary>
        /// Each of these config structs pairs one enum value with a Sprite and a Disabled flag.
        /// </summary>
        public AINodeCondition Condition;
        public Sprite Sprite;
        public bool Disabled;
    }

    [Serializable]
    public struct AINodeTargetTypeConfig
    {
        public AINodeTargetType TargetType;
        public Sprite Sprite;
        public bool Disabled;
    }

    [Serializable]
    public struct AINodeTargetFilterConfig
    {
        public AINodeTargetFilter TargetFilter;
        public Sprite Sprite;
        public bool Disabled;
    }

    [Serializable]
    public struct AINodeTargetSelectorConfig
    {
        public AINodeTargetSelector TargetSelector;
        public Sprite Sprite;
        public bool Disabled;
    }

    [Serializable]
    public struct AINodeTargetFilterCategoryConfig
    {
        public AINodeTargetFilterCategory Category;
        /// <summary>
        /// Filters holds the filter values grouped under Category.
        /// </summary>
        public AINodeTargetFilter[] Filters;
        public bool AllowMultipleFilters;
        public bool Disabled;
    }

    [Serializable]
    public struct AINodeStatusAppearance
    {
        /// <summary>
        /// Binds one node status to the Color shown for it.
        /// </summary>
        public AINodeStatus Status;
        public Color Color;
    }

    [Serializable]
    public struct AINodeTypeViewerConfig
    {
        /// <summary>
        /// Pairs a node type with a background RectTransform and a Vector2 size.
        /// </summary>
        public AINodeType Type;
        public RectTransform BackgroundRectTfm;
        public Vector2 Size;
    }
}
