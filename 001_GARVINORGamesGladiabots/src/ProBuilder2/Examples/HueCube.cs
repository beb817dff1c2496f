/*
 * Builds a unit cube at start-up and paints each group of shared vertices a fully saturated, fully
 * bright hue, with the hues spread evenly around the colour wheel. HSVtoRGB turns each hue into
 * RGB by choosing one of six 60-degree sectors.
 */
using UnityEngine;

namespace ProBuilder2.Examples
{
	public class HueCube : MonoBehaviour
	{
		pb_Object pb;

		void Start()
		{
			pb = ProBuilder2.Common.pb_ShapeGenerator.CubeGenerator(Vector3.one);

			int smCount = pb.sharedIndices.Length;
			Color[] hue = new Color[smCount];

			for(int i = 0; i < smCount; i++)
				hue[i] = HSVtoRGB( (float)i/smCount * 360f, 1f, 1f );

			Color[] colors = pb.colors;

			// Every vertex index in a shared group gets that group's hue, so all vertices at one
			// corner match.
			for(int i = 0; i < pb.sharedIndices.Length; i++)
				foreach(int j in pb.sharedIndices[i].array)
					colors[j] = hue[i];

			pb.SetColors(colors);
			pb.Refresh();
		}

		static Color HSVtoRGB(float h, float s, float v)
		{
			if (s == 0)
				return new Color(v,v,v,1f);

			// Dividing by 60 puts the hue in sector 0 to 5, and f is the fraction through that
			// sector.
			h /= 60f;
			int i; float r, g, b, f, p, q, t;
			i = (int)Mathf.Floor(h);
			f = h - i;
			p = v * (1-s);
			q = v * (1-s*f);
			t = v * (1-s*(1-f));

			switch(i)
			{
				case 0: r = v; g = t; b = p;
					break;
				case 1: r = q; g = v; b = p;
					break;
				case 2: r = p; g = v; b = t;
					break;
				case 3: r = p; g = q; b = v;
					break;
				case 4: r = t; g = p; b = v;
					break;
				default: r = v; g = p; b = q;
					break;
			}

			return new Color(r,g,b,1f);
		}
	}
}
