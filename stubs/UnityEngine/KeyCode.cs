// Stand-in for the game engine: keyboard keys (the engine's numbers), for Input.GetKeyDown and typed `key` input.
namespace UnityEngine
{
    public enum KeyCode
    {
        None = 0,
        Return = 13,
        Escape = 27,
        Space = 32,
    }
}
