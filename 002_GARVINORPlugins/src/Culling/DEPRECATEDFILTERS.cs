/*
 * Base for retired filter types: constructing any subclass logs an error that names its object.
 */
using UnityEngine;
using GARVINOR.Plugins.Transform;

namespace GARVINOR.Plugins.Culling{
public class DEPRECATEDFILTERS : MonoBehaviour
{

		public DEPRECATEDFILTERS()
		{
				Debug.LogErrorFormat("DEPRECATEDFILTERS @ {0}", this.gameObject, transform.GetScenePath());
		}
}
}
