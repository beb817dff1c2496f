using GARVINOR.Plugins.Transform;
using GARVINOR.Plugins.Vector;
using UnityEngine;

namespace GARVINOR.Plugins.DeterministGame
{
	// View of one Entity, instantiated and kept up to date by its DeterministGame.
	public class EntityViewer : AdvancedMonoBehaviour
	{
		[SerializeField] protected UnityEngine.Transform modelTfm;

		public Entity Entity { get; private set; }

		public virtual void Init(Entity entity)
		{
			Entity = entity;
			// Entity positions are relative to the viewers' parent.
			Tfm.localPosition = entity.Position.ToVector3();
		}

		public virtual void UpdateViewer()
		{
			UpdateTransformFromEntity();
		}

		protected virtual void UpdateTransformFromEntity()
		{
			Tfm.localPosition = Entity.Position.ToVector3();

			if (modelTfm != null)
			{
				Vector3 forward = Entity.GetForwardDirection().ToVector3();
				if (forward != Vector3.zero)
				{
					modelTfm.forward = forward;
				}
			}
		}

		public virtual void RemoveFromGame()
		{
			gameObject.SetActive(false);
			Destroy(gameObject);
		}
	}
}
