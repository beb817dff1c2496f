/*
 * Transform helpers: the scene path of an object ("Root/Parent/Child") and a snapshot of its
 * direct children, safe to iterate while destroying or reparenting them.
 */
using System.Collections.Generic;
using UnityEngine;

namespace GARVINOR.Plugins.Transform
{
    public static class TransformExtensions
    {
        public static string GetScenePath(this UnityEngine.Transform tfm)
        {
            string path = tfm.name;
            for (UnityEngine.Transform parent = tfm.parent; parent != null; parent = parent.parent)
            {
                path = parent.name + "/" + path;
            }
            return path;
        }

        public static List<UnityEngine.Transform> GetChildren(this UnityEngine.Transform tfm)
        {
            List<UnityEngine.Transform> children = new List<UnityEngine.Transform>(tfm.childCount);
            for (int i = 0; i < tfm.childCount; i++)
            {
                children.Add(tfm.GetChild(i));
            }
            return children;
        }
    }
}
