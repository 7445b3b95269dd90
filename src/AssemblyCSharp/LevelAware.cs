/*
 * Abstract MonoBehaviour base; each subclass must implement OnLevelStart.
 */
using UnityEngine;

namespace AssemblyCSharp
{
	public abstract class LevelAware : MonoBehaviour {
		public abstract void OnLevelStart();
	}
}
