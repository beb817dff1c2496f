/*
 * Each frame, moves Tfm along local z by the mouse wheel axis scaled by zSpeed, keeping z between
 * minZ and maxZ.
 */
using GARVINOR.Plugins.Transform;
using UnityEngine;

namespace GARVINOR.Plugins.Camera
{
    /// <summary>
    /// Camera zoom by moving along the local z axis with the mouse wheel.
    /// </summary>
    public class CameraZoom : AdvancedMonoBehaviour
    {
        [SerializeField]
        private float zSpeed; // The sign of this will control the inversion
        [SerializeField]
        private float minZ; // The min value z value after inversion
        [SerializeField]
        private float maxZ; // The max value of the z after inversion
        // Update is called once per frame
        private void Update()
        {
            // Initial Z value
            float zValue = Tfm.localPosition.z;

            // The input
            float mouseWheelValue = Input.GetAxis("Mouse ScrollWheel");

            zValue += zSpeed * mouseWheelValue;
            // Max is applied after Min, so if minZ exceeds maxZ the result is always minZ.
            // Example: z -10, zSpeed 5 and wheel 0.1 give -9.5, which stays within limits of -20
            // and -5.
            zValue = Mathf.Min(maxZ, zValue);
            zValue = Mathf.Max(minZ, zValue);
            // Set back the z value changes
            Tfm.localPosition += (zValue - Tfm.localPosition.z) * Vector3.forward;
        }
    }
}
