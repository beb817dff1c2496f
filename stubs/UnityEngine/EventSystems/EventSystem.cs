// Stand-in for the game engine: UI behaviour base and the event system (pointer-over-UI state of the stand-in input).
namespace UnityEngine.EventSystems
{
    public abstract class UIBehaviour : MonoBehaviour
    {
        public virtual bool IsActive()
        {
            return isActiveAndEnabled;
        }
    }

    public class EventSystem : UIBehaviour
    {
        private static EventSystem s_Current;

        public static EventSystem current { get { return s_Current; } set { s_Current = value; } }

        private void OnEnable()
        {
            if (s_Current == null)
            {
                s_Current = this;
            }
        }

        private void OnDisable()
        {
            if (s_Current == this)
            {
                s_Current = null;
            }
        }

        // True while the stand-in pointer (the last click, drag or hover) is over a UI object.
        public bool IsPointerOverGameObject()
        {
            return Input.pointerOverUI;
        }

        public bool IsPointerOverGameObject(int pointerId)
        {
            return Input.pointerOverUI;
        }
    }
}
