/*
 * Declares no members, so attaching it only adds a component that can be found by type.
 */
using UnityEngine;

namespace GARVINOR.Games.Gladiabots
{
    public class WeaponSlot : MonoBehaviour
    {
    }
}
