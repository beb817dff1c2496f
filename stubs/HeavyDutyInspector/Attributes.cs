// Stand-in for the HeavyDutyInspector editor attributes: inspector hints only, no effect at run time.
using UnityEngine;

namespace HeavyDutyInspector
{
    public class ButtonAttribute : PropertyAttribute
    {
        public ButtonAttribute(string buttonText, string buttonFunction, bool hideVariable)
        {
        }
    }

    public class DictionaryAttribute : PropertyAttribute
    {
        public DictionaryAttribute(string valuesListName)
        {
        }
    }

    public class HideConditionalAttribute : PropertyAttribute
    {
        public HideConditionalAttribute(string conditionBooleanName, bool visibleState)
        {
        }
    }

    public class ReorderableArrayAttribute : PropertyAttribute
    {
    }
}
