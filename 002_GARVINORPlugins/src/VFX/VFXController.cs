/*
 * Plays a configured set of ParticleSystems together. When the component is added, Reset fills an
 * empty list with this object's own ParticleSystem, if it has one.
 */
using UnityEngine;

namespace GARVINOR.Plugins.VFX
{
	public class VFXController : MonoBehaviour 
	{
		[SerializeField]
		private ParticleSystem[] vfxs;
		
		private void Reset() 
		{
			if (vfxs == null
			|| vfxs.Length == 0)
			{
				ParticleSystem vfx = GetComponent<ParticleSystem>();

				if (vfx != null)
				{
					vfxs = new ParticleSystem[]{vfx};
				}
			}
		}

		public void PlayVFX()
		{
			if (vfxs != null 
			&&  vfxs.Length > 0)
			{
				for (int i = 0; i < vfxs.Length; i++)
				{
					ParticleSystem vfx = vfxs[i];
					vfx.Play();
				}
			}
		}
	}
}
