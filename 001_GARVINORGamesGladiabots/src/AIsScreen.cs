/*
 * Fills the AI list from the game's stored AIs once the screen starts; callers use UpdateAIList to
 * repeat that fill when the data changes.
 */
using UnityEngine;

namespace GARVINOR.Games.Gladiabots
{
    public class AIsScreen : GladiabotsUIScreen
    {
        [SerializeField] private AIUIList aiList;



        /*
        * MonoBehaviour Methods
        */
        protected override void Start()
        {
            base.Start();

            UpdateAIList();
        }



        /*
        * Public methods
        */
        public void UpdateAIList()
        {
            aiList.SetData(GladiabotsGame.Instance.GetAIs());
        }
    }
}
