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
            System.Collections.Generic.List<AI> ais = GladiabotsGame.Instance.GetAIs();
            aiList.SetData(ais);
        }
    }
}
