/*
 * Sets each configured animator float parameter to a random value within its own Min–Max range
 * whenever the component is enabled, in edit mode too, or from its context menu.
 */
using UnityEngine;

// sets anim params at start to randomize things a bit
[ExecuteInEditMode]
public class AnimParamRandomizer : MonoBehaviour
{
	[SerializeField]
	Animator animator;

	[SerializeField]
	ParamConfig[] animParams;

	[System.Serializable]
	struct ParamConfig
	{
		public string Name;
		public float Min;
		public float Max;
	}

	private void Reset()
	{
		// Runs when the component is added or reset, picking up an Animator on the same
		// GameObject.
		animator = GetComponent<Animator>();
	}

	void OnEnable()
	{
		RandomizeParams();
	}

	[ContextMenu("RandomizeParams")]
	void RandomizeParams()
	{
		for(int i = 0;i < animParams.Length; i++)
		{
			var conf = animParams[i];
			// The float overload of Random.Range can return Min or Max itself.
			animator.SetFloat(conf.Name, Random.Range(conf.Min, conf.Max));
		}
	}
}
