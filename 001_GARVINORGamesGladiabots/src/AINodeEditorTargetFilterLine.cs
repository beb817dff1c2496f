/*
 * Declares an empty MonoBehaviour component with no fields or methods.
 */
using UnityEngine;

namespace GARVINOR.Games.Gladiabots {

	public class AINodeEditorTargetFilterLine : MonoBehaviour {
	}

}
