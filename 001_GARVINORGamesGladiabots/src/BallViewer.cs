/*
 * Ball display adding nothing to the shared entity viewer.
 */
using UnityEngine;

namespace GARVINOR.Games.Gladiabots
{
	[SelectionBase]
	public class BallViewer : GladiabotsEntityViewer
	{
	}
}
