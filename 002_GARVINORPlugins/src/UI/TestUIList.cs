/*
 * Uses UIList with object as its type argument and adds no members.
 */
using UnityEngine;

namespace GARVINOR.Plugins.UI
{
    public class TestUIList : UIList<object>
    {
    }
}
