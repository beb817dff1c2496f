/*
 * Declares no members of its own, so attaching it only adds a component that can be found by type.
 */
using UnityEngine;

namespace GARVINOR.Games.Gladiabots
{
    public class CapacitySlot : MonoBehaviour
    {
    }
}
