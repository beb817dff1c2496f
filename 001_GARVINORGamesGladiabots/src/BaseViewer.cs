/*
 * Shows a team base: besides the shared coloring it picks a VFX material by player ID, and a score
 * event triggers the Score animation and that team's sound. Other events go to the shared viewer.
 */
using UnityEngine;
using GARVINOR.Plugins.Audio;
using GARVINOR.Games.Gladiabots;

namespace GARVINOR.Games.Gladiabots
{
	[SelectionBase]
	public class BaseViewer : GladiabotsEntityViewer
	{
		#region INSPECTOR
		[SerializeField] private MeshRenderer vfxRenderer;
		[SerializeField] private Material[] vfxMaterials;
		
		[SerializeField] private Animator vfxAnimator;
		#endregion
		//==================================================//
		
		protected override void SetPlayerColor()
		{
			base.SetPlayerColor();
			
			// Player IDs start at 1, so player 1 uses vfxMaterials[0].
			vfxRenderer.material = vfxMaterials[Entity.PlayerID-1];
		}
		protected override void ExecuteEvent(EntityEvent entityEvent)
		{
			switch(entityEvent.type)
			{
				case EntityEventType.Base_Score :
					vfxAnimator.SetTrigger("Score");
					AudioManager.Instance.PlaySFX((Entity.PlayerID == Constants.PLAYER_ID) ? "Player1Score" : "Player2Score");
					break;
				
				default :
					base.ExecuteEvent(entityEvent);
					break;
			}
		}
	}
}
