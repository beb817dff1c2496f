// Stand-in for the mesh tool: an editable mesh (corner groups of its vertices, colours); headless, nothing is drawn.
using System.Collections.Generic;
using UnityEngine;

public class pb_IntArray
{
    public int[] array;

    public pb_IntArray(int[] array)
    {
        this.array = array;
    }
}

public class pb_Object : MonoBehaviour
{
    public pb_IntArray[] sharedIndices { get; private set; }
    public Color[] colors { get; private set; }

    // Groups the indices of the vertices at the same position.
    public void SetVertices(Vector3[] positions)
    {
        colors = new Color[positions.Length];
        for (int i = 0; i < colors.Length; i++)
            colors[i] = Color.white;
        List<Vector3> corners = new List<Vector3>();
        List<List<int>> groups = new List<List<int>>();
        for (int i = 0; i < positions.Length; i++)
        {
            int g = corners.IndexOf(positions[i]);
            if (g < 0)
            {
                g = corners.Count;
                corners.Add(positions[i]);
                groups.Add(new List<int>());
            }
            groups[g].Add(i);
        }
        sharedIndices = groups.ConvertAll(g => new pb_IntArray(g.ToArray())).ToArray();
    }

    public void SetColors(Color[] newColors)
    {
        colors = (Color[])newColors.Clone();
    }

    // No mesh to rebuild in the headless stand-in: the data above is the mesh.
    public void Refresh()
    {
    }
}

namespace ProBuilder2.Common
{
    public static class pb_ShapeGenerator
    {
        // A cube of the given size centred on the origin: 6 faces of 4 vertices.
        public static pb_Object CubeGenerator(Vector3 size)
        {
            Vector3 h = size * 0.5f;
            int[][] faces = { new[] { 0, 1, 3, 2 }, new[] { 4, 6, 7, 5 }, new[] { 0, 4, 5, 1 }, new[] { 2, 3, 7, 6 }, new[] { 0, 2, 6, 4 }, new[] { 1, 5, 7, 3 } };
            List<Vector3> vertices = new List<Vector3>();
            foreach (int[] face in faces)
                foreach (int c in face)
                    vertices.Add(new Vector3((c & 4) != 0 ? h.x : -h.x, (c & 2) != 0 ? h.y : -h.y, (c & 1) != 0 ? h.z : -h.z));
            pb_Object pb = new GameObject("Cube").AddComponent<pb_Object>();
            pb.SetVertices(vertices.ToArray());
            return pb;
        }
    }
}
