/*
 * Shakes a camera by moving its local position each frame to a random point in a sphere around the
 * position captured in Awake, with a radius that shrinks linearly to zero over the given duration.
 */
using UnityEngine;

namespace GARVINOR.Plugins.Camera{
public class ScreenShake : MonoBehaviour {

    public static ScreenShake Instance{get; private set;}


    public ScreenShake()
        {
            Instance = this;
        }



	[SerializeField] UnityEngine.Transform camTfm;

	Vector3 initCamLocalPosition;
	float shakeAmount;
	float shakeDecreaseSpeed;

	void Awake () {
		initCamLocalPosition = camTfm.localPosition;
	}

	public void Shake (float shakeAmount, float shakeDuration)
    {
		this.shakeAmount = shakeAmount;
        // The rate is set so that the amount reaches zero after the duration: an amount of 0.5
        // over 0.25 s drops by 2 per second.
        shakeDecreaseSpeed = shakeAmount / shakeDuration;
	}

	void Update () {
		if (shakeAmount != 0) {

			camTfm.localPosition = initCamLocalPosition + Random.insideUnitSphere * shakeAmount;
            shakeAmount -= Time.deltaTime * shakeDecreaseSpeed;

            if (shakeAmount <= 0.0f)
            {
				camTfm.localPosition = initCamLocalPosition;
				// Zeroing the amount stops the shake, because Update acts only while the amount is
				// nonzero.
				shakeAmount = 0.0f;
            }
		}
	}
}}
